namespace Protocols
{
    partial class frmCriticalBraking
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lblSpeedChange = new System.Windows.Forms.Label();
            this.lblTimeChange = new System.Windows.Forms.Label();
            this.nudSpeedChange = new System.Windows.Forms.NumericUpDown();
            this.txtTimeChange = new System.Windows.Forms.TextBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nudSpeedChange)).BeginInit();
            this.SuspendLayout();
            // 
            // lblSpeedChange
            // 
            this.lblSpeedChange.AutoSize = true;
            this.lblSpeedChange.Location = new System.Drawing.Point(12, 15);
            this.lblSpeedChange.Name = "lblSpeedChange";
            this.lblSpeedChange.TabIndex = 0;
            this.lblSpeedChange.Text = "zmena rychlosti [km/h]";
            // 
            // nudSpeedChange
            // 
            this.nudSpeedChange.Location = new System.Drawing.Point(150, 13);
            this.nudSpeedChange.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.nudSpeedChange.Name = "nudSpeedChange";
            this.nudSpeedChange.Size = new System.Drawing.Size(60, 20);
            this.nudSpeedChange.TabIndex = 1;
            // 
            // lblTimeChange
            // 
            this.lblTimeChange.AutoSize = true;
            this.lblTimeChange.Location = new System.Drawing.Point(12, 41);
            this.lblTimeChange.Name = "lblTimeChange";
            this.lblTimeChange.TabIndex = 2;
            this.lblTimeChange.Text = "za cas [s]";
            // 
            // txtTimeChange
            // 
            this.txtTimeChange.Location = new System.Drawing.Point(150, 39);
            this.txtTimeChange.Name = "txtTimeChange";
            this.txtTimeChange.Size = new System.Drawing.Size(60, 20);
            this.txtTimeChange.TabIndex = 3;
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(54, 72);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 4;
            this.btnOk.Text = "ok";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(135, 72);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "storno";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // frmCriticalBraking
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(222, 105);
            this.Controls.Add(this.lblSpeedChange);
            this.Controls.Add(this.nudSpeedChange);
            this.Controls.Add(this.lblTimeChange);
            this.Controls.Add(this.txtTimeChange);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmCriticalBraking";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "kriticke brzdeni";
            this.Load += new System.EventHandler(this.frmCriticalBraking_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmCriticalBraking_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.nudSpeedChange)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblSpeedChange;
        private System.Windows.Forms.Label lblTimeChange;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        public System.Windows.Forms.NumericUpDown nudSpeedChange;
        public System.Windows.Forms.TextBox txtTimeChange;
    }
}

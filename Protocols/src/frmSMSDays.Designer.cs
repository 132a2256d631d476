namespace Protocols
{
    partial class frmSMSDays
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
            this.chbDay1 = new System.Windows.Forms.CheckBox();
            this.chbDay2 = new System.Windows.Forms.CheckBox();
            this.chbDay3 = new System.Windows.Forms.CheckBox();
            this.chbDay4 = new System.Windows.Forms.CheckBox();
            this.chbDay5 = new System.Windows.Forms.CheckBox();
            this.chbDay6 = new System.Windows.Forms.CheckBox();
            this.chbDay7 = new System.Windows.Forms.CheckBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // chbDay1
            // 
            this.chbDay1.AutoSize = true;
            this.chbDay1.Location = new System.Drawing.Point(12, 12);
            this.chbDay1.Name = "chbDay1";
            this.chbDay1.TabIndex = 0;
            this.chbDay1.UseVisualStyleBackColor = true;
            // 
            // chbDay2
            // 
            this.chbDay2.AutoSize = true;
            this.chbDay2.Location = new System.Drawing.Point(12, 35);
            this.chbDay2.Name = "chbDay2";
            this.chbDay2.TabIndex = 1;
            this.chbDay2.UseVisualStyleBackColor = true;
            // 
            // chbDay3
            // 
            this.chbDay3.AutoSize = true;
            this.chbDay3.Location = new System.Drawing.Point(12, 58);
            this.chbDay3.Name = "chbDay3";
            this.chbDay3.TabIndex = 2;
            this.chbDay3.UseVisualStyleBackColor = true;
            // 
            // chbDay4
            // 
            this.chbDay4.AutoSize = true;
            this.chbDay4.Location = new System.Drawing.Point(12, 81);
            this.chbDay4.Name = "chbDay4";
            this.chbDay4.TabIndex = 3;
            this.chbDay4.UseVisualStyleBackColor = true;
            // 
            // chbDay5
            // 
            this.chbDay5.AutoSize = true;
            this.chbDay5.Location = new System.Drawing.Point(12, 104);
            this.chbDay5.Name = "chbDay5";
            this.chbDay5.TabIndex = 4;
            this.chbDay5.UseVisualStyleBackColor = true;
            // 
            // chbDay6
            // 
            this.chbDay6.AutoSize = true;
            this.chbDay6.Location = new System.Drawing.Point(12, 127);
            this.chbDay6.Name = "chbDay6";
            this.chbDay6.TabIndex = 5;
            this.chbDay6.UseVisualStyleBackColor = true;
            // 
            // chbDay7
            // 
            this.chbDay7.AutoSize = true;
            this.chbDay7.Location = new System.Drawing.Point(12, 150);
            this.chbDay7.Name = "chbDay7";
            this.chbDay7.TabIndex = 6;
            this.chbDay7.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(12, 177);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 7;
            this.btnOk.Text = "ok";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(93, 177);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "storno";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // frmSMSDays
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(180, 210);
            this.Controls.Add(this.chbDay1);
            this.Controls.Add(this.chbDay2);
            this.Controls.Add(this.chbDay3);
            this.Controls.Add(this.chbDay4);
            this.Controls.Add(this.chbDay5);
            this.Controls.Add(this.chbDay6);
            this.Controls.Add(this.chbDay7);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSMSDays";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "dny";
            this.Load += new System.EventHandler(this.frmSMSDays_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox chbDay1;
        private System.Windows.Forms.CheckBox chbDay2;
        private System.Windows.Forms.CheckBox chbDay3;
        private System.Windows.Forms.CheckBox chbDay4;
        private System.Windows.Forms.CheckBox chbDay5;
        private System.Windows.Forms.CheckBox chbDay6;
        private System.Windows.Forms.CheckBox chbDay7;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
    }
}

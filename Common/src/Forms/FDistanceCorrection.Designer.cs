namespace Common.Forms
{
    partial class FDistanceCorrection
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FDistanceCorrection));
            this.LV_Corrections = new System.Windows.Forms.ListView();
            this.B_Cancel = new System.Windows.Forms.Button();
            this.B_Add = new System.Windows.Forms.Button();
            this.B_Edit = new System.Windows.Forms.Button();
            this.B_Delete = new System.Windows.Forms.Button();
            this.L_LastData = new System.Windows.Forms.Label();
            this.T_LastData = new System.Windows.Forms.TextBox();
            this.TM_Refresh = new System.Windows.Forms.Timer(this.components);
            this.W_Refresh = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // LV_Corrections
            // 
            this.LV_Corrections.FullRowSelect = true;
            this.LV_Corrections.Location = new System.Drawing.Point(12, 32);
            this.LV_Corrections.MultiSelect = false;
            this.LV_Corrections.Name = "LV_Corrections";
            this.LV_Corrections.Size = new System.Drawing.Size(393, 263);
            this.LV_Corrections.TabIndex = 3;
            this.LV_Corrections.UseCompatibleStateImageBehavior = false;
            this.LV_Corrections.View = System.Windows.Forms.View.Details;
            this.LV_Corrections.SelectedIndexChanged += new System.EventHandler(this.LV_Corrections_SelectedIndexChanged);
            // 
            // B_Cancel
            // 
            this.B_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.B_Cancel.Location = new System.Drawing.Point(411, 272);
            this.B_Cancel.Name = "B_Cancel";
            this.B_Cancel.Size = new System.Drawing.Size(75, 23);
            this.B_Cancel.TabIndex = 8;
            this.B_Cancel.Text = "close";
            this.B_Cancel.UseVisualStyleBackColor = true;
            // 
            // B_Add
            // 
            this.B_Add.Location = new System.Drawing.Point(411, 32);
            this.B_Add.Name = "B_Add";
            this.B_Add.Size = new System.Drawing.Size(75, 23);
            this.B_Add.TabIndex = 4;
            this.B_Add.Text = "pridat";
            this.B_Add.UseVisualStyleBackColor = true;
            this.B_Add.Click += new System.EventHandler(this.B_Add_Click);
            // 
            // B_Edit
            // 
            this.B_Edit.Enabled = false;
            this.B_Edit.Location = new System.Drawing.Point(411, 61);
            this.B_Edit.Name = "B_Edit";
            this.B_Edit.Size = new System.Drawing.Size(75, 23);
            this.B_Edit.TabIndex = 5;
            this.B_Edit.Text = "upravit";
            this.B_Edit.UseVisualStyleBackColor = true;
            this.B_Edit.Click += new System.EventHandler(this.B_Edit_Click);
            // 
            // B_Delete
            // 
            this.B_Delete.Enabled = false;
            this.B_Delete.Location = new System.Drawing.Point(411, 90);
            this.B_Delete.Name = "B_Delete";
            this.B_Delete.Size = new System.Drawing.Size(75, 23);
            this.B_Delete.TabIndex = 6;
            this.B_Delete.Text = "smazat";
            this.B_Delete.UseVisualStyleBackColor = true;
            this.B_Delete.Click += new System.EventHandler(this.B_Delete_Click);
            // 
            // L_LastData
            // 
            this.L_LastData.AutoSize = true;
            this.L_LastData.Location = new System.Drawing.Point(12, 9);
            this.L_LastData.Name = "L_LastData";
            this.L_LastData.Size = new System.Drawing.Size(127, 13);
            this.L_LastData.TabIndex = 1;
            this.L_LastData.Text = "posledni prepoctena data";
            // 
            // T_LastData
            // 
            this.T_LastData.Location = new System.Drawing.Point(285, 6);
            this.T_LastData.Name = "T_LastData";
            this.T_LastData.ReadOnly = true;
            this.T_LastData.Size = new System.Drawing.Size(120, 20);
            this.T_LastData.TabIndex = 2;
            // 
            // TM_Refresh
            // 
            this.TM_Refresh.Enabled = true;
            this.TM_Refresh.Interval = 30000;
            this.TM_Refresh.Tick += new System.EventHandler(this.TM_Refresh_Tick);
            // 
            // W_Refresh
            // 
            this.W_Refresh.DoWork += new System.ComponentModel.DoWorkEventHandler(this.W_Refresh_DoWork);
            this.W_Refresh.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.W_Refresh_RunWorkerCompleted);
            // 
            // FDistanceCorrection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.B_Cancel;
            this.ClientSize = new System.Drawing.Size(498, 307);
            this.Controls.Add(this.T_LastData);
            this.Controls.Add(this.L_LastData);
            this.Controls.Add(this.B_Delete);
            this.Controls.Add(this.B_Edit);
            this.Controls.Add(this.B_Add);
            this.Controls.Add(this.B_Cancel);
            this.Controls.Add(this.LV_Corrections);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "FDistanceCorrection";
            this.ShowInTaskbar = false;
            this.Text = "DistanceCorrection";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ListView LV_Corrections;
        private System.Windows.Forms.Button B_Cancel;
        private System.Windows.Forms.Button B_Add;
        private System.Windows.Forms.Button B_Edit;
        private System.Windows.Forms.Button B_Delete;
        private System.Windows.Forms.Label L_LastData;
        private System.Windows.Forms.TextBox T_LastData;
        private System.Windows.Forms.Timer TM_Refresh;
        private System.ComponentModel.BackgroundWorker W_Refresh;
    }
}

namespace Common.Forms
{
    partial class FDistanceCorrectionItem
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
            this.L_Date = new System.Windows.Forms.Label();
            this.DTP_Date = new System.Windows.Forms.DateTimePicker();
            this.L_Distance = new System.Windows.Forms.Label();
            this.T_Distance = new System.Windows.Forms.TextBox();
            this.L_NewDistance = new System.Windows.Forms.Label();
            this.T_NewDistance = new System.Windows.Forms.TextBox();
            this.GB_Type = new System.Windows.Forms.GroupBox();
            this.RB_Standard = new System.Windows.Forms.RadioButton();
            this.RB_Backward = new System.Windows.Forms.RadioButton();
            this.B_OK = new System.Windows.Forms.Button();
            this.B_Cancel = new System.Windows.Forms.Button();
            this.GB_Type.SuspendLayout();
            this.SuspendLayout();
            // 
            // L_Date
            // 
            this.L_Date.AutoSize = true;
            this.L_Date.Location = new System.Drawing.Point(12, 15);
            this.L_Date.Name = "L_Date";
            this.L_Date.Size = new System.Drawing.Size(30, 13);
            this.L_Date.TabIndex = 0;
            this.L_Date.Text = "datum";
            // 
            // DTP_Date
            // 
            this.DTP_Date.CustomFormat = "dd.MM.yyyy HH:mm:ss";
            this.DTP_Date.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.DTP_Date.Location = new System.Drawing.Point(120, 12);
            this.DTP_Date.Name = "DTP_Date";
            this.DTP_Date.Size = new System.Drawing.Size(150, 20);
            this.DTP_Date.TabIndex = 1;
            // 
            // L_Distance
            // 
            this.L_Distance.AutoSize = true;
            this.L_Distance.Location = new System.Drawing.Point(12, 41);
            this.L_Distance.Name = "L_Distance";
            this.L_Distance.Size = new System.Drawing.Size(56, 13);
            this.L_Distance.TabIndex = 2;
            this.L_Distance.Text = "vzdalenost";
            // 
            // T_Distance
            // 
            this.T_Distance.Location = new System.Drawing.Point(120, 38);
            this.T_Distance.Name = "T_Distance";
            this.T_Distance.ReadOnly = true;
            this.T_Distance.Size = new System.Drawing.Size(150, 20);
            this.T_Distance.TabIndex = 3;
            this.T_Distance.TabStop = false;
            // 
            // L_NewDistance
            // 
            this.L_NewDistance.AutoSize = true;
            this.L_NewDistance.Location = new System.Drawing.Point(12, 67);
            this.L_NewDistance.Name = "L_NewDistance";
            this.L_NewDistance.Size = new System.Drawing.Size(46, 13);
            this.L_NewDistance.TabIndex = 4;
            this.L_NewDistance.Text = "korekce";
            // 
            // T_NewDistance
            // 
            this.T_NewDistance.Location = new System.Drawing.Point(120, 64);
            this.T_NewDistance.Name = "T_NewDistance";
            this.T_NewDistance.Size = new System.Drawing.Size(150, 20);
            this.T_NewDistance.TabIndex = 5;
            // 
            // GB_Type
            // 
            this.GB_Type.Controls.Add(this.RB_Standard);
            this.GB_Type.Controls.Add(this.RB_Backward);
            this.GB_Type.Location = new System.Drawing.Point(12, 90);
            this.GB_Type.Name = "GB_Type";
            this.GB_Type.Size = new System.Drawing.Size(258, 45);
            this.GB_Type.TabIndex = 6;
            this.GB_Type.TabStop = false;
            this.GB_Type.Text = "typ";
            // 
            // RB_Standard
            // 
            this.RB_Standard.AutoSize = true;
            this.RB_Standard.Location = new System.Drawing.Point(6, 19);
            this.RB_Standard.Name = "RB_Standard";
            this.RB_Standard.Size = new System.Drawing.Size(76, 17);
            this.RB_Standard.TabIndex = 0;
            this.RB_Standard.Text = "standardni";
            this.RB_Standard.UseVisualStyleBackColor = true;
            // 
            // RB_Backward
            // 
            this.RB_Backward.AutoSize = true;
            this.RB_Backward.Location = new System.Drawing.Point(130, 19);
            this.RB_Backward.Name = "RB_Backward";
            this.RB_Backward.Size = new System.Drawing.Size(58, 17);
            this.RB_Backward.TabIndex = 1;
            this.RB_Backward.Text = "zpetna";
            this.RB_Backward.UseVisualStyleBackColor = true;
            // 
            // B_OK
            // 
            this.B_OK.Location = new System.Drawing.Point(114, 145);
            this.B_OK.Name = "B_OK";
            this.B_OK.Size = new System.Drawing.Size(75, 23);
            this.B_OK.TabIndex = 7;
            this.B_OK.Text = "OK";
            this.B_OK.UseVisualStyleBackColor = true;
            this.B_OK.Click += new System.EventHandler(this.B_OK_Click);
            // 
            // B_Cancel
            // 
            this.B_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.B_Cancel.Location = new System.Drawing.Point(195, 145);
            this.B_Cancel.Name = "B_Cancel";
            this.B_Cancel.Size = new System.Drawing.Size(75, 23);
            this.B_Cancel.TabIndex = 8;
            this.B_Cancel.Text = "storno";
            this.B_Cancel.UseVisualStyleBackColor = true;
            // 
            // FDistanceCorrectionItem
            // 
            this.AcceptButton = this.B_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.B_Cancel;
            this.ClientSize = new System.Drawing.Size(282, 180);
            this.Controls.Add(this.B_Cancel);
            this.Controls.Add(this.B_OK);
            this.Controls.Add(this.GB_Type);
            this.Controls.Add(this.T_NewDistance);
            this.Controls.Add(this.L_NewDistance);
            this.Controls.Add(this.T_Distance);
            this.Controls.Add(this.L_Distance);
            this.Controls.Add(this.DTP_Date);
            this.Controls.Add(this.L_Date);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FDistanceCorrectionItem";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "korekce";
            this.GB_Type.ResumeLayout(false);
            this.GB_Type.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label L_Date;
        private System.Windows.Forms.DateTimePicker DTP_Date;
        private System.Windows.Forms.Label L_Distance;
        private System.Windows.Forms.TextBox T_Distance;
        private System.Windows.Forms.Label L_NewDistance;
        private System.Windows.Forms.TextBox T_NewDistance;
        private System.Windows.Forms.GroupBox GB_Type;
        private System.Windows.Forms.RadioButton RB_Standard;
        private System.Windows.Forms.RadioButton RB_Backward;
        private System.Windows.Forms.Button B_OK;
        private System.Windows.Forms.Button B_Cancel;
    }
}

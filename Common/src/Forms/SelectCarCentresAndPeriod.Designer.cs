namespace Common.Forms
{
    partial class SelectCarCentresAndPeriod
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.UC_FromTo = new UC_FromTo();
            this.UC_CentreList = new UC_CarCentreList();
            this.B_OK = new System.Windows.Forms.Button();
            this.B_Cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // UC_FromTo
            // 
            this.UC_FromTo.Location = new System.Drawing.Point(12, 12);
            this.UC_FromTo.Name = "UC_FromTo";
            this.UC_FromTo.Size = new System.Drawing.Size(486, 24);
            this.UC_FromTo.TabIndex = 0;
            // 
            // UC_CentreList
            // 
            this.UC_CentreList.Location = new System.Drawing.Point(12, 42);
            this.UC_CentreList.Name = "UC_CentreList";
            this.UC_CentreList.Size = new System.Drawing.Size(486, 261);
            this.UC_CentreList.TabIndex = 7;
            // 
            // B_OK
            // 
            this.B_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.B_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.B_OK.Location = new System.Drawing.Point(342, 280);
            this.B_OK.Name = "B_OK";
            this.B_OK.Size = new System.Drawing.Size(75, 23);
            this.B_OK.TabIndex = 8;
            this.B_OK.Text = "ok";
            this.B_OK.UseVisualStyleBackColor = true;
            // 
            // B_Cancel
            // 
            this.B_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.B_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.B_Cancel.Location = new System.Drawing.Point(423, 280);
            this.B_Cancel.Name = "B_Cancel";
            this.B_Cancel.Size = new System.Drawing.Size(75, 23);
            this.B_Cancel.TabIndex = 9;
            this.B_Cancel.Text = "storno";
            this.B_Cancel.UseVisualStyleBackColor = true;
            // 
            // SelectCarCentresAndPeriod
            // 
            this.AcceptButton = this.B_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.B_Cancel;
            this.ClientSize = new System.Drawing.Size(510, 315);
            this.Controls.Add(this.B_OK);
            this.Controls.Add(this.B_Cancel);
            this.Controls.Add(this.UC_CentreList);
            this.Controls.Add(this.UC_FromTo);
            this.Name = "SelectCarCentresAndPeriod";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "SelectCarsAndPeriod";
            this.Load += new System.EventHandler(this.SelectCarCentresAndPeriod_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private UC_FromTo UC_FromTo;
        private UC_CarCentreList UC_CentreList;
        private System.Windows.Forms.Button B_OK;
        private System.Windows.Forms.Button B_Cancel;
    }
}

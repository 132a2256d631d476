namespace Common.Forms
{
    partial class SqlQuery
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
            this.T_Sql = new System.Windows.Forms.TextBox();
            this.B_Run = new System.Windows.Forms.Button();
            this.DGV_Result = new System.Windows.Forms.DataGridView();
            this.L_Status = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.DGV_Result)).BeginInit();
            this.SuspendLayout();
            // 
            // T_Sql
            // 
            this.T_Sql.AcceptsReturn = true;
            this.T_Sql.AcceptsTab = true;
            this.T_Sql.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.T_Sql.Font = new System.Drawing.Font("Courier New", 9F);
            this.T_Sql.Location = new System.Drawing.Point(12, 12);
            this.T_Sql.Multiline = true;
            this.T_Sql.Name = "T_Sql";
            this.T_Sql.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.T_Sql.Size = new System.Drawing.Size(579, 120);
            this.T_Sql.TabIndex = 0;
            this.T_Sql.WordWrap = false;
            // 
            // B_Run
            // 
            this.B_Run.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.B_Run.Location = new System.Drawing.Point(597, 12);
            this.B_Run.Name = "B_Run";
            this.B_Run.Size = new System.Drawing.Size(75, 23);
            this.B_Run.TabIndex = 1;
            this.B_Run.Text = "spustit (F5)";
            this.B_Run.UseVisualStyleBackColor = true;
            this.B_Run.Click += new System.EventHandler(this.B_Run_Click);
            // 
            // DGV_Result
            // 
            this.DGV_Result.AllowUserToAddRows = false;
            this.DGV_Result.AllowUserToDeleteRows = false;
            this.DGV_Result.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DGV_Result.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGV_Result.Location = new System.Drawing.Point(12, 138);
            this.DGV_Result.Name = "DGV_Result";
            this.DGV_Result.ReadOnly = true;
            this.DGV_Result.Size = new System.Drawing.Size(660, 290);
            this.DGV_Result.TabIndex = 2;
            // 
            // L_Status
            // 
            this.L_Status.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.L_Status.AutoEllipsis = true;
            this.L_Status.Location = new System.Drawing.Point(12, 434);
            this.L_Status.Name = "L_Status";
            this.L_Status.Size = new System.Drawing.Size(660, 18);
            this.L_Status.TabIndex = 3;
            // 
            // SqlQuery
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(684, 461);
            this.Controls.Add(this.L_Status);
            this.Controls.Add(this.DGV_Result);
            this.Controls.Add(this.B_Run);
            this.Controls.Add(this.T_Sql);
            this.KeyPreview = true;
            this.Name = "SqlQuery";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SQL";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SqlQuery_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.DGV_Result)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox T_Sql;
        private System.Windows.Forms.Button B_Run;
        private System.Windows.Forms.DataGridView DGV_Result;
        private System.Windows.Forms.Label L_Status;
    }
}

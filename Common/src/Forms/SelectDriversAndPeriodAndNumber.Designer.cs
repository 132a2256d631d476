namespace Common.Forms
{
  partial class SelectDriversAndPeriodAndNumber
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
      this.B_OK = new System.Windows.Forms.Button();
      this.B_Cancel = new System.Windows.Forms.Button();
      this.UC_FromTo = new UC_FromTo();
      this.UC_DriverList = new UC_DriverList();
      this.L_Number = new System.Windows.Forms.Label();
      this.T_Number = new System.Windows.Forms.TextBox();
      this.SuspendLayout();
      // 
      // B_OK
      // 
      this.B_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.B_OK.Location = new System.Drawing.Point(342, 280);
      this.B_OK.Name = "B_OK";
      this.B_OK.Size = new System.Drawing.Size(75, 23);
      this.B_OK.TabIndex = 4;
      this.B_OK.Text = "ok";
      this.B_OK.UseVisualStyleBackColor = true;
      this.B_OK.Click += new System.EventHandler(this.B_OK_Click);
      // 
      // B_Cancel
      // 
      this.B_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.B_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.B_Cancel.Location = new System.Drawing.Point(423, 280);
      this.B_Cancel.Name = "B_Cancel";
      this.B_Cancel.Size = new System.Drawing.Size(75, 23);
      this.B_Cancel.TabIndex = 5;
      this.B_Cancel.Text = "storno";
      this.B_Cancel.UseVisualStyleBackColor = true;
      // 
      // UC_FromTo
      // 
      this.UC_FromTo.Location = new System.Drawing.Point(12, 12);
      this.UC_FromTo.Name = "UC_FromTo";
      this.UC_FromTo.Size = new System.Drawing.Size(486, 24);
      this.UC_FromTo.TabIndex = 0;
      // 
      // UC_DriverList
      // 
      this.UC_DriverList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.UC_DriverList.Location = new System.Drawing.Point(12, 62);
      this.UC_DriverList.Name = "UC_DriverList";
      this.UC_DriverList.Size = new System.Drawing.Size(486, 241);
      this.UC_DriverList.TabIndex = 3;
      // 
      // L_Number
      // 
      this.L_Number.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.L_Number.Location = new System.Drawing.Point(12, 39);
      this.L_Number.Name = "L_Number";
      this.L_Number.Size = new System.Drawing.Size(380, 18);
      this.L_Number.TabIndex = 1;
      this.L_Number.Text = "bud kilometry nebo hodiny nebo cokoliv jineho";
      this.L_Number.TextAlign = System.Drawing.ContentAlignment.TopRight;
      // 
      // T_Number
      // 
      this.T_Number.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.T_Number.Location = new System.Drawing.Point(398, 36);
      this.T_Number.Name = "T_Number";
      this.T_Number.Size = new System.Drawing.Size(100, 20);
      this.T_Number.TabIndex = 2;
      // 
      // SelectDriversAndPeriodAndNumber
      // 
      this.AcceptButton = this.B_OK;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.B_Cancel;
      this.ClientSize = new System.Drawing.Size(510, 315);
      this.Controls.Add(this.L_Number);
      this.Controls.Add(this.T_Number);
      this.Controls.Add(this.UC_FromTo);
      this.Controls.Add(this.B_OK);
      this.Controls.Add(this.B_Cancel);
      this.Controls.Add(this.UC_DriverList);
      this.Name = "SelectDriversAndPeriodAndNumber";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.Text = "SelectDriversAndPeriod";
      this.Load += new System.EventHandler(this.SelectDriversAndPeriod_Load);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.Button B_OK;
    private System.Windows.Forms.Button B_Cancel;
    private UC_FromTo UC_FromTo;
    private UC_DriverList UC_DriverList;
    private System.Windows.Forms.Label L_Number;
    private System.Windows.Forms.TextBox T_Number;
  }
}

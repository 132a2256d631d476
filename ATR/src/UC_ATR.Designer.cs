namespace ATR
{
  partial class UC_ATR
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    private Common.Forms.DataGridViewFilter LV_Cars;
    private System.Windows.Forms.Button B_Close;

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

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support
    /// </summary>
    private void InitializeComponent()
    {
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
      this.LV_Cars = new Common.Forms.DataGridViewFilter();
      this.B_Close = new System.Windows.Forms.Button();
      ((System.ComponentModel.ISupportInitialize)(this.LV_Cars)).BeginInit();
      this.SuspendLayout();
      // 
      // LV_Cars
      // 
      this.LV_Cars.AllowUserToAddRows = false;
      this.LV_Cars.AllowUserToDeleteRows = false;
      dataGridViewCellStyle1.BackColor = System.Drawing.Color.Linen;
      this.LV_Cars.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
      this.LV_Cars.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.LV_Cars.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.LV_Cars.Location = new System.Drawing.Point(0, 0);
      this.LV_Cars.MultiSelect = false;
      this.LV_Cars.Name = "LV_Cars";
      this.LV_Cars.ReadOnly = true;
      this.LV_Cars.RowHeadersWidth = 20;
      this.LV_Cars.RowTemplate.Height = 18;
      this.LV_Cars.Size = new System.Drawing.Size(1213, 540);
      this.LV_Cars.SortedColumns = "v2.0";
      this.LV_Cars.TabIndex = 33;
      this.LV_Cars.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.LV_Cars_CellMouseClick);
      this.LV_Cars.RowHeightChanged += new System.Windows.Forms.DataGridViewRowEventHandler(this.LV_Cars_RowHeightChanged);
      // 
      // B_Close
      // 
      this.B_Close.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.B_Close.Image = global::ATR.Properties.Resources.Close;
      this.B_Close.Location = new System.Drawing.Point(1191, 0);
      this.B_Close.Name = "B_Close";
      this.B_Close.Size = new System.Drawing.Size(22, 23);
      this.B_Close.TabIndex = 34;
      this.B_Close.UseVisualStyleBackColor = true;
      this.B_Close.Visible = false;
      this.B_Close.Click += new System.EventHandler(this.B_Close_Click);
      // 
      // UC_ATR
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.B_Close);
      this.Controls.Add(this.LV_Cars);
      this.Name = "UC_ATR";
      this.Size = new System.Drawing.Size(1213, 540);
      this.Load += new System.EventHandler(this.UC_ATR_Load);
      ((System.ComponentModel.ISupportInitialize)(this.LV_Cars)).EndInit();
      this.ResumeLayout(false);
    }

    #endregion
  }
}

namespace Common.Forms {
  public partial class SelectZpvndPeriod {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    private void InitializeComponent() {
      this.btnCancel = new System.Windows.Forms.Button();
      this.btnOk = new System.Windows.Forms.Button();
      this.gbDate = new System.Windows.Forms.GroupBox();
      this.lblCriterium = new System.Windows.Forms.Label();
      this.cmbType = new System.Windows.Forms.ComboBox();
      this.btnPresets = new System.Windows.Forms.Button();
      this.lblDateTo = new System.Windows.Forms.Label();
      this.lblDateFrom = new System.Windows.Forms.Label();
      this.dtpDateEnd = new System.Windows.Forms.DateTimePicker();
      this.dtpDateBegin = new System.Windows.Forms.DateTimePicker();
      this.gbDate.SuspendLayout();
      this.SuspendLayout();
      // 
      // btnCancel
      // 
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Location = new System.Drawing.Point(302, 91);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(75, 23);
      this.btnCancel.TabIndex = 1;
      this.btnCancel.Text = "storno";
      this.btnCancel.UseVisualStyleBackColor = true;
      // 
      // btnOk
      // 
      this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnOk.Location = new System.Drawing.Point(221, 91);
      this.btnOk.Name = "btnOk";
      this.btnOk.Size = new System.Drawing.Size(75, 23);
      this.btnOk.TabIndex = 2;
      this.btnOk.Text = "ok";
      this.btnOk.UseVisualStyleBackColor = true;
      // 
      // gbDate
      // 
      this.gbDate.Controls.Add(this.lblCriterium);
      this.gbDate.Controls.Add(this.cmbType);
      this.gbDate.Controls.Add(this.btnPresets);
      this.gbDate.Controls.Add(this.lblDateTo);
      this.gbDate.Controls.Add(this.lblDateFrom);
      this.gbDate.Controls.Add(this.dtpDateEnd);
      this.gbDate.Controls.Add(this.dtpDateBegin);
      this.gbDate.Location = new System.Drawing.Point(7, 4);
      this.gbDate.Name = "gbDate";
      this.gbDate.Size = new System.Drawing.Size(370, 78);
      this.gbDate.TabIndex = 14;
      this.gbDate.TabStop = false;
      // 
      // lblCriterium
      // 
      this.lblCriterium.AutoSize = true;
      this.lblCriterium.Location = new System.Drawing.Point(5, 50);
      this.lblCriterium.Name = "lblCriterium";
      this.lblCriterium.Size = new System.Drawing.Size(46, 13);
      this.lblCriterium.TabIndex = 20;
      this.lblCriterium.Text = "kriterium";
      // 
      // cmbType
      // 
      this.cmbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbType.FormattingEnabled = true;
      this.cmbType.Location = new System.Drawing.Point(72, 47);
      this.cmbType.Name = "cmbType";
      this.cmbType.Size = new System.Drawing.Size(111, 21);
      this.cmbType.TabIndex = 19;
      // 
      // btnPresets
      // 
      this.btnPresets.Location = new System.Drawing.Point(278, 45);
      this.btnPresets.Name = "btnPresets";
      this.btnPresets.Size = new System.Drawing.Size(83, 23);
      this.btnPresets.TabIndex = 18;
      this.btnPresets.Text = "Předvolby";
      this.btnPresets.UseVisualStyleBackColor = true;
      this.btnPresets.Click += new System.EventHandler(this.btnPresets_Click);
      // 
      // lblDateTo
      // 
      this.lblDateTo.AutoSize = true;
      this.lblDateTo.Location = new System.Drawing.Point(189, 25);
      this.lblDateTo.Name = "lblDateTo";
      this.lblDateTo.Size = new System.Drawing.Size(21, 13);
      this.lblDateTo.TabIndex = 16;
      this.lblDateTo.Text = "Do";
      // 
      // lblDateFrom
      // 
      this.lblDateFrom.AutoSize = true;
      this.lblDateFrom.Location = new System.Drawing.Point(5, 23);
      this.lblDateFrom.Name = "lblDateFrom";
      this.lblDateFrom.Size = new System.Drawing.Size(21, 13);
      this.lblDateFrom.TabIndex = 14;
      this.lblDateFrom.Text = "Od";
      // 
      // dtpDateEnd
      // 
      this.dtpDateEnd.CustomFormat = "dd.MM.yyyy HH:mm:ss";
      this.dtpDateEnd.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
      this.dtpDateEnd.Location = new System.Drawing.Point(225, 19);
      this.dtpDateEnd.Name = "dtpDateEnd";
      this.dtpDateEnd.Size = new System.Drawing.Size(136, 20);
      this.dtpDateEnd.TabIndex = 17;
      // 
      // dtpDateBegin
      // 
      this.dtpDateBegin.CustomFormat = "dd.MM.yyyy HH:mm:ss";
      this.dtpDateBegin.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
      this.dtpDateBegin.Location = new System.Drawing.Point(42, 19);
      this.dtpDateBegin.Name = "dtpDateBegin";
      this.dtpDateBegin.Size = new System.Drawing.Size(141, 20);
      this.dtpDateBegin.TabIndex = 15;
      // 
      // SelectZpvndPeriod
      // 
      this.AcceptButton = this.btnOk;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.btnCancel;
      this.ClientSize = new System.Drawing.Size(384, 119);
      this.Controls.Add(this.gbDate);
      this.Controls.Add(this.btnOk);
      this.Controls.Add(this.btnCancel);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "SelectZpvndPeriod";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "SelectOrderPeriod";
      this.Load += new System.EventHandler(this.SelectOrderPeriod_Load);
      this.gbDate.ResumeLayout(false);
      this.gbDate.PerformLayout();
      this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.Button btnOk;
    private System.Windows.Forms.GroupBox gbDate;
    private System.Windows.Forms.Label lblCriterium;
    private System.Windows.Forms.ComboBox cmbType;
    private System.Windows.Forms.Button btnPresets;
    private System.Windows.Forms.Label lblDateTo;
    private System.Windows.Forms.Label lblDateFrom;
    public System.Windows.Forms.DateTimePicker dtpDateEnd;
    public System.Windows.Forms.DateTimePicker dtpDateBegin;
  }
}

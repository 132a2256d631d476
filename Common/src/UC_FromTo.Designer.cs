namespace Common {
  partial class UC_FromTo {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing) {
      if(disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.DT_From = new System.Windows.Forms.DateTimePicker();
      this.DT_To = new System.Windows.Forms.DateTimePicker();
      this.L_From = new System.Windows.Forms.Label();
      this.L_To = new System.Windows.Forms.Label();
      this.B_Presets = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // DT_From
      // 
      this.DT_From.CustomFormat = "dd.MM.yyyy HH:mm:ss";
      this.DT_From.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
      this.DT_From.Location = new System.Drawing.Point(64, 3);
      this.DT_From.Name = "DT_From";
      this.DT_From.Size = new System.Drawing.Size(136, 20);
      this.DT_From.TabIndex = 1;
      // 
      // DT_To
      // 
      this.DT_To.CustomFormat = "dd.MM.yyyy HH:mm:ss";
      this.DT_To.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
      this.DT_To.Location = new System.Drawing.Point(259, 3);
      this.DT_To.Name = "DT_To";
      this.DT_To.Size = new System.Drawing.Size(136, 20);
      this.DT_To.TabIndex = 3;
      // 
      // L_From
      // 
      this.L_From.AutoSize = true;
      this.L_From.Location = new System.Drawing.Point(1, 7);
      this.L_From.Name = "L_From";
      this.L_From.Size = new System.Drawing.Size(24, 13);
      this.L_From.TabIndex = 0;
      this.L_From.Text = "Od:";
      // 
      // L_To
      // 
      this.L_To.AutoSize = true;
      this.L_To.Location = new System.Drawing.Point(202, 7);
      this.L_To.Name = "L_To";
      this.L_To.Size = new System.Drawing.Size(24, 13);
      this.L_To.TabIndex = 2;
      this.L_To.Text = "Do:";
      // 
      // B_Presets
      // 
      this.B_Presets.Location = new System.Drawing.Point(401, 0);
      this.B_Presets.Name = "B_Presets";
      this.B_Presets.Size = new System.Drawing.Size(85, 23);
      this.B_Presets.TabIndex = 4;
      this.B_Presets.Text = "Předvolby";
      this.B_Presets.UseVisualStyleBackColor = true;
      this.B_Presets.Click += new System.EventHandler(this.B_Presets_Click);
      // 
      // UC_FromTo
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.B_Presets);
      this.Controls.Add(this.L_To);
      this.Controls.Add(this.L_From);
      this.Controls.Add(this.DT_To);
      this.Controls.Add(this.DT_From);
      this.Name = "UC_FromTo";
      this.Size = new System.Drawing.Size(486, 24);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.Label L_From;
    private System.Windows.Forms.Label L_To;
    private System.Windows.Forms.Button B_Presets;
    public System.Windows.Forms.DateTimePicker DT_From;
    public System.Windows.Forms.DateTimePicker DT_To;
  }
}

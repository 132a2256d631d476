namespace Common {
  partial class TextBoxVerticalAlign {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing) {
      if(disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    private void InitializeComponent() {
      this.T = new System.Windows.Forms.TextBox();
      this.SuspendLayout();
      // 
      // T
      // 
      this.T.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.T.Location = new System.Drawing.Point(23, 17);
      this.T.Name = "T";
      this.T.Size = new System.Drawing.Size(101, 13);
      this.T.TabIndex = 0;
      // 
      // TextBoxVerticalAlign
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.SystemColors.Window;
      this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.Controls.Add(this.T);
      this.Name = "TextBoxVerticalAlign";
      this.Size = new System.Drawing.Size(141, 44);
      this.Resize += new System.EventHandler(this.TextBoxVerticalAlign_Resize);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.TextBox T;
  }
}

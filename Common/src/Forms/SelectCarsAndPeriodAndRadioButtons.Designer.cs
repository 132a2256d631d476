namespace Common.Forms
  {
  partial class SelectCarsAndPeriodAndRadioButtons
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
      this.L_Select = new System.Windows.Forms.Label();
      this.UC_CarList = new UC_CarList();
      this.UC_FromTo = new UC_FromTo();
      this.RB_1 = new System.Windows.Forms.RadioButton();
      this.RB_2 = new System.Windows.Forms.RadioButton();
      this.SuspendLayout();
      // 
      // B_OK
      // 
      this.B_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.B_OK.Location = new System.Drawing.Point(342, 305);
      this.B_OK.Name = "B_OK";
      this.B_OK.Size = new System.Drawing.Size(75, 23);
      this.B_OK.TabIndex = 5;
      this.B_OK.Text = "ok";
      this.B_OK.UseVisualStyleBackColor = true;
      this.B_OK.Click += new System.EventHandler(this.B_OK_Click);
      // 
      // B_Cancel
      // 
      this.B_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.B_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.B_Cancel.Location = new System.Drawing.Point(423, 305);
      this.B_Cancel.Name = "B_Cancel";
      this.B_Cancel.Size = new System.Drawing.Size(75, 23);
      this.B_Cancel.TabIndex = 6;
      this.B_Cancel.Text = "storno";
      this.B_Cancel.UseVisualStyleBackColor = true;
      // 
      // L_Select
      // 
      this.L_Select.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.L_Select.Location = new System.Drawing.Point(12, 45);
      this.L_Select.Name = "L_Select";
      this.L_Select.Size = new System.Drawing.Size(162, 18);
      this.L_Select.TabIndex = 1;
      this.L_Select.Text = "pro vypocet pouzit:";
      this.L_Select.TextAlign = System.Drawing.ContentAlignment.TopRight;
      // 
      // UC_CarList
      // 
      this.UC_CarList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.UC_CarList.Location = new System.Drawing.Point(12, 92);
      this.UC_CarList.Name = "UC_CarList";
      this.UC_CarList.Size = new System.Drawing.Size(486, 236);
      this.UC_CarList.TabIndex = 4;
      // 
      // UC_FromTo
      // 
      this.UC_FromTo.Location = new System.Drawing.Point(12, 12);
      this.UC_FromTo.Name = "UC_FromTo";
      this.UC_FromTo.Size = new System.Drawing.Size(486, 24);
      this.UC_FromTo.TabIndex = 0;
      // 
      // RB_1
      // 
      this.RB_1.AutoSize = true;
      this.RB_1.Checked = true;
      this.RB_1.ForeColor = System.Drawing.Color.Green;
      this.RB_1.Location = new System.Drawing.Point(180, 43);
      this.RB_1.Name = "RB_1";
      this.RB_1.Size = new System.Drawing.Size(98, 17);
      this.RB_1.TabIndex = 2;
      this.RB_1.TabStop = true;
      this.RB_1.Text = "data ze statistik";
      this.RB_1.UseVisualStyleBackColor = true;
      // 
      // RB_2
      // 
      this.RB_2.AutoSize = true;
      this.RB_2.ForeColor = System.Drawing.Color.Blue;
      this.RB_2.Location = new System.Drawing.Point(180, 66);
      this.RB_2.Name = "RB_2";
      this.RB_2.Size = new System.Drawing.Size(80, 17);
      this.RB_2.TabIndex = 3;
      this.RB_2.Text = "data z pultu";
      this.RB_2.UseVisualStyleBackColor = true;
      // 
      // SelectCarsAndPeriodAndRadioButtons
      // 
      this.AcceptButton = this.B_OK;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.B_Cancel;
      this.ClientSize = new System.Drawing.Size(510, 340);
      this.Controls.Add(this.RB_2);
      this.Controls.Add(this.RB_1);
      this.Controls.Add(this.L_Select);
      this.Controls.Add(this.B_OK);
      this.Controls.Add(this.B_Cancel);
      this.Controls.Add(this.UC_CarList);
      this.Controls.Add(this.UC_FromTo);
      this.Name = "SelectCarsAndPeriodAndRadioButtons";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.Text = "SelectCarsAndPeriod";
      this.Load += new System.EventHandler(this.SelectCarsAndPeriodAndRadioButtons_Load);
      this.ResumeLayout(false);
      this.PerformLayout();
      }

    #endregion

    private UC_FromTo UC_FromTo;
    private System.Windows.Forms.Button B_OK;
    private System.Windows.Forms.Button B_Cancel;
    private UC_CarList UC_CarList;
    private System.Windows.Forms.Label L_Select;
    private System.Windows.Forms.RadioButton RB_1;
    private System.Windows.Forms.RadioButton RB_2;
    }
  }

namespace Protocols
{
    partial class GPRSRoamingSettings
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GPRSRoamingSettings));
            this.gbGPRSRoaming = new System.Windows.Forms.GroupBox();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.dgGPRS = new System.Windows.Forms.DataGridView();
            this.country = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.roaming = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.code = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel3 = new System.Windows.Forms.Panel();
            this.lblNote = new System.Windows.Forms.Label();
            this.lblChangeLimit = new System.Windows.Forms.Label();
            this.lblOtherCountries = new System.Windows.Forms.Label();
            this.lblZoneEU = new System.Windows.Forms.Label();
            this.lblChangeLimitTitle = new System.Windows.Forms.Label();
            this.lblOtherCountriesColor = new System.Windows.Forms.Label();
            this.lblZoneEUColor = new System.Windows.Forms.Label();
            this.lblLegend = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.rbOtherCountries = new System.Windows.Forms.RadioButton();
            this.rbZoneEU = new System.Windows.Forms.RadioButton();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnDefault = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.gbGPRSRoaming.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgGPRS)).BeginInit();
            this.panel3.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbGPRSRoaming
            // 
            this.gbGPRSRoaming.Controls.Add(this.splitContainer1);
            this.gbGPRSRoaming.Controls.Add(this.panel3);
            this.gbGPRSRoaming.Controls.Add(this.panel1);
            this.gbGPRSRoaming.Location = new System.Drawing.Point(12, 12);
            this.gbGPRSRoaming.Name = "gbGPRSRoaming";
            this.gbGPRSRoaming.Size = new System.Drawing.Size(355, 445);
            this.gbGPRSRoaming.TabIndex = 0;
            this.gbGPRSRoaming.TabStop = false;
            this.gbGPRSRoaming.Text = "Nastavení GPRS komunikace v roamingu";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(3, 81);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.dgGPRS);
            this.splitContainer1.Size = new System.Drawing.Size(349, 255);
            this.splitContainer1.SplitterDistance = 39;
            this.splitContainer1.TabIndex = 2;
            // 
            // dgGPRS
            // 
            this.dgGPRS.AllowUserToAddRows = false;
            this.dgGPRS.AllowUserToDeleteRows = false;
            this.dgGPRS.AllowUserToOrderColumns = true;
            this.dgGPRS.AllowUserToResizeRows = false;
            this.dgGPRS.BackgroundColor = System.Drawing.SystemColors.ButtonFace;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgGPRS.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgGPRS.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgGPRS.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.country,
            this.roaming,
            this.code,
            this.Column1});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgGPRS.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgGPRS.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgGPRS.Location = new System.Drawing.Point(0, 0);
            this.dgGPRS.Name = "dgGPRS";
            this.dgGPRS.ReadOnly = true;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgGPRS.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgGPRS.RowHeadersVisible = false;
            this.dgGPRS.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgGPRS.Size = new System.Drawing.Size(306, 255);
            this.dgGPRS.TabIndex = 0;
            this.dgGPRS.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgGPRS_CellContentClick);
            // 
            // country
            // 
            this.country.HeaderText = "Název státu";
            this.country.MinimumWidth = 10;
            this.country.Name = "country";
            this.country.ReadOnly = true;
            this.country.Width = 150;
            // 
            // roaming
            // 
            this.roaming.FillWeight = 200F;
            this.roaming.HeaderText = "Povolen roaming";
            this.roaming.MinimumWidth = 10;
            this.roaming.Name = "roaming";
            this.roaming.ReadOnly = true;
            this.roaming.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.roaming.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.roaming.Width = 120;
            // 
            // code
            // 
            this.code.HeaderText = "Kód státu";
            this.code.Name = "code";
            this.code.ReadOnly = true;
            this.code.Visible = false;
            // 
            // Column1
            // 
            this.Column1.HeaderText = "Column1";
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            this.Column1.Visible = false;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.lblNote);
            this.panel3.Controls.Add(this.lblChangeLimit);
            this.panel3.Controls.Add(this.lblOtherCountries);
            this.panel3.Controls.Add(this.lblZoneEU);
            this.panel3.Controls.Add(this.lblChangeLimitTitle);
            this.panel3.Controls.Add(this.lblOtherCountriesColor);
            this.panel3.Controls.Add(this.lblZoneEUColor);
            this.panel3.Controls.Add(this.lblLegend);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel3.Location = new System.Drawing.Point(3, 336);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(349, 106);
            this.panel3.TabIndex = 1;
            // 
            // lblNote
            // 
            this.lblNote.Location = new System.Drawing.Point(6, 72);
            this.lblNote.Name = "lblNote";
            this.lblNote.Size = new System.Drawing.Size(340, 28);
            this.lblNote.TabIndex = 7;
            this.lblNote.Text = "Při vlastním nastavení roamingu lze oproti zóně EU přidat či odebrat max. 17 států";
            // 
            // lblChangeLimit
            // 
            this.lblChangeLimit.AutoSize = true;
            this.lblChangeLimit.Location = new System.Drawing.Point(304, 31);
            this.lblChangeLimit.Name = "lblChangeLimit";
            this.lblChangeLimit.Size = new System.Drawing.Size(14, 13);
            this.lblChangeLimit.TabIndex = 6;
            this.lblChangeLimit.Text = "X";
            // 
            // lblOtherCountries
            // 
            this.lblOtherCountries.AutoSize = true;
            this.lblOtherCountries.Location = new System.Drawing.Point(83, 47);
            this.lblOtherCountries.Name = "lblOtherCountries";
            this.lblOtherCountries.Size = new System.Drawing.Size(65, 13);
            this.lblOtherCountries.TabIndex = 5;
            this.lblOtherCountries.Text = "ostatní státy";
            // 
            // lblZoneEU
            // 
            this.lblZoneEU.AutoSize = true;
            this.lblZoneEU.Location = new System.Drawing.Point(83, 30);
            this.lblZoneEU.Name = "lblZoneEU";
            this.lblZoneEU.Size = new System.Drawing.Size(72, 13);
            this.lblZoneEU.TabIndex = 4;
            this.lblZoneEU.Text = "státy zóny EU";
            // 
            // lblChangeLimitTitle
            // 
            this.lblChangeLimitTitle.AutoSize = true;
            this.lblChangeLimitTitle.Location = new System.Drawing.Point(217, 31);
            this.lblChangeLimitTitle.Name = "lblChangeLimitTitle";
            this.lblChangeLimitTitle.Size = new System.Drawing.Size(81, 13);
            this.lblChangeLimitTitle.TabIndex = 2;
            this.lblChangeLimitTitle.Text = "Možných změn:";
            // 
            // lblOtherCountriesColor
            // 
            this.lblOtherCountriesColor.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblOtherCountriesColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblOtherCountriesColor.Location = new System.Drawing.Point(43, 47);
            this.lblOtherCountriesColor.Name = "lblOtherCountriesColor";
            this.lblOtherCountriesColor.Size = new System.Drawing.Size(34, 13);
            this.lblOtherCountriesColor.TabIndex = 3;
            // 
            // lblZoneEUColor
            // 
            this.lblZoneEUColor.BackColor = System.Drawing.Color.PeachPuff;
            this.lblZoneEUColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblZoneEUColor.Location = new System.Drawing.Point(43, 30);
            this.lblZoneEUColor.Name = "lblZoneEUColor";
            this.lblZoneEUColor.Size = new System.Drawing.Size(34, 13);
            this.lblZoneEUColor.TabIndex = 1;
            // 
            // lblLegend
            // 
            this.lblLegend.AutoSize = true;
            this.lblLegend.Location = new System.Drawing.Point(17, 11);
            this.lblLegend.Name = "lblLegend";
            this.lblLegend.Size = new System.Drawing.Size(49, 13);
            this.lblLegend.TabIndex = 0;
            this.lblLegend.Text = "Legenda";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.rbOtherCountries);
            this.panel1.Controls.Add(this.rbZoneEU);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(3, 16);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(349, 65);
            this.panel1.TabIndex = 0;
            // 
            // rbOtherCountries
            // 
            this.rbOtherCountries.AutoSize = true;
            this.rbOtherCountries.Location = new System.Drawing.Point(20, 36);
            this.rbOtherCountries.Name = "rbOtherCountries";
            this.rbOtherCountries.Size = new System.Drawing.Size(108, 17);
            this.rbOtherCountries.TabIndex = 1;
            this.rbOtherCountries.Text = "vlastní nastavení";
            this.rbOtherCountries.UseVisualStyleBackColor = true;
            this.rbOtherCountries.CheckedChanged += new System.EventHandler(this.radioButton2_CheckedChanged);
            // 
            // rbZoneEU
            // 
            this.rbZoneEU.AutoSize = true;
            this.rbZoneEU.Checked = true;
            this.rbZoneEU.Location = new System.Drawing.Point(20, 13);
            this.rbZoneEU.Name = "rbZoneEU";
            this.rbZoneEU.Size = new System.Drawing.Size(188, 17);
            this.rbZoneEU.TabIndex = 0;
            this.rbZoneEU.TabStop = true;
            this.rbZoneEU.Text = "komunikace omezena na zónu EU";
            this.rbZoneEU.UseVisualStyleBackColor = true;
            this.rbZoneEU.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(208, 466);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "Ok";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnDefault
            // 
            this.btnDefault.Location = new System.Drawing.Point(12, 466);
            this.btnDefault.Name = "btnDefault";
            this.btnDefault.Size = new System.Drawing.Size(75, 23);
            this.btnDefault.TabIndex = 2;
            this.btnDefault.Text = "Default";
            this.btnDefault.UseVisualStyleBackColor = true;
            this.btnDefault.Click += new System.EventHandler(this.btnDefault_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(289, 466);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Storno";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // GPRSRoamingSettings
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(378, 497);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnDefault);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.gbGPRSRoaming);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GPRSRoamingSettings";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "GPRS Roaming";
            this.gbGPRSRoaming.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgGPRS)).EndInit();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox gbGPRSRoaming;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblChangeLimitTitle;
        private System.Windows.Forms.Label lblOtherCountriesColor;
        private System.Windows.Forms.Label lblZoneEUColor;
        private System.Windows.Forms.Label lblLegend;
        private System.Windows.Forms.RadioButton rbOtherCountries;
        private System.Windows.Forms.RadioButton rbZoneEU;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Label lblOtherCountries;
        private System.Windows.Forms.Label lblZoneEU;
        private System.Windows.Forms.DataGridView dgGPRS;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnDefault;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.DataGridViewTextBoxColumn country;
        private System.Windows.Forms.DataGridViewCheckBoxColumn roaming;
        private System.Windows.Forms.Label lblChangeLimit;
        private System.Windows.Forms.Label lblNote;
        private System.Windows.Forms.DataGridViewTextBoxColumn code;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
    }
}

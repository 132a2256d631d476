namespace Common.Forms
{
    partial class UC_TrailerList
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.LV_Info = new GridFilter();
            this.B_Nothing = new System.Windows.Forms.Button();
            this.B_All = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.LV_Info)).BeginInit();
            this.SuspendLayout();
            // 
            // LV_Info
            // 
            this.LV_Info.AllowUserToAddRows = false;
            this.LV_Info.AllowUserToDeleteRows = false;
            this.LV_Info.AllowUserToResizeRows = false;
            this.LV_Info.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LV_Info.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.LV_Info.Location = new System.Drawing.Point(0, 0);
            this.LV_Info.MultiSelect = false;
            this.LV_Info.Name = "LV_Info";
            this.LV_Info.ReadOnly = true;
            this.LV_Info.RowHeadersVisible = false;
            this.LV_Info.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.LV_Info.Size = new System.Drawing.Size(470, 220);
            this.LV_Info.TabIndex = 1;
            this.LV_Info.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.LV_Info_CellDoubleClick);
            this.LV_Info.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.LV_Info_CellClick);
            this.LV_Info.SelectionChanged += new System.EventHandler(this.LV_Info_SelectionChanged);
            // 
            // B_Nothing
            // 
            this.B_Nothing.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.B_Nothing.Location = new System.Drawing.Point(84, 226);
            this.B_Nothing.Name = "B_Nothing";
            this.B_Nothing.Size = new System.Drawing.Size(75, 23);
            this.B_Nothing.TabIndex = 4;
            this.B_Nothing.Text = "zadne";
            this.B_Nothing.UseVisualStyleBackColor = true;
            this.B_Nothing.Click += new System.EventHandler(this.B_Nothing_Click);
            // 
            // B_All
            // 
            this.B_All.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.B_All.Location = new System.Drawing.Point(3, 226);
            this.B_All.Name = "B_All";
            this.B_All.Size = new System.Drawing.Size(75, 23);
            this.B_All.TabIndex = 3;
            this.B_All.Text = "vsechny";
            this.B_All.UseVisualStyleBackColor = true;
            this.B_All.Click += new System.EventHandler(this.B_All_Click);
            // 
            // UC_TrailerList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.B_Nothing);
            this.Controls.Add(this.B_All);
            this.Controls.Add(this.LV_Info);
            this.Name = "UC_TrailerList";
            this.Size = new System.Drawing.Size(470, 252);
            ((System.ComponentModel.ISupportInitialize)(this.LV_Info)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        public GridFilter LV_Info;
        private System.Windows.Forms.Button B_Nothing;
        private System.Windows.Forms.Button B_All;

        public ParentFunctionDelegate ParentFunction;

    }
}

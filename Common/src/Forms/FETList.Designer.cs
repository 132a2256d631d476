namespace Common.Forms
{
    partial class FETList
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
            this.B_Cancel = new System.Windows.Forms.Button();
            this.B_Remove = new System.Windows.Forms.Button();
            this.B_Edit = new System.Windows.Forms.Button();
            this.B_Add = new System.Windows.Forms.Button();
            this.LV = new GridFilter();
            this.B_OK = new System.Windows.Forms.Button();
            this.L_Input = new System.Windows.Forms.Label();
            this.T_Input = new System.Windows.Forms.TextBox();
            this.L_Status = new System.Windows.Forms.Label();
            this.B_Preview = new System.Windows.Forms.Button();
            this.B_Custom = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.LV)).BeginInit();
            this.SuspendLayout();
            // 
            // B_Cancel
            // 
            this.B_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.B_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.B_Cancel.Location = new System.Drawing.Point(873, 552);
            this.B_Cancel.Name = "B_Cancel";
            this.B_Cancel.Size = new System.Drawing.Size(75, 23);
            this.B_Cancel.TabIndex = 5;
            this.B_Cancel.Text = "storno";
            this.B_Cancel.UseVisualStyleBackColor = true;
            // 
            // B_Remove
            // 
            this.B_Remove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.B_Remove.Location = new System.Drawing.Point(873, 98);
            this.B_Remove.Name = "B_Remove";
            this.B_Remove.Size = new System.Drawing.Size(75, 37);
            this.B_Remove.TabIndex = 3;
            this.B_Remove.Text = "smazat";
            this.B_Remove.UseVisualStyleBackColor = true;
            this.B_Remove.Click += new System.EventHandler(this.B_Remove_Click);
            // 
            // B_Edit
            // 
            this.B_Edit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.B_Edit.Location = new System.Drawing.Point(873, 55);
            this.B_Edit.Name = "B_Edit";
            this.B_Edit.Size = new System.Drawing.Size(75, 37);
            this.B_Edit.TabIndex = 2;
            this.B_Edit.Text = "upravit";
            this.B_Edit.UseVisualStyleBackColor = true;
            this.B_Edit.Click += new System.EventHandler(this.B_Edit_Click);
            // 
            // B_Add
            // 
            this.B_Add.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.B_Add.Location = new System.Drawing.Point(873, 12);
            this.B_Add.Name = "B_Add";
            this.B_Add.Size = new System.Drawing.Size(75, 37);
            this.B_Add.TabIndex = 1;
            this.B_Add.Text = "pridat";
            this.B_Add.UseVisualStyleBackColor = true;
            this.B_Add.Click += new System.EventHandler(this.B_Add_Click);
            // 
            // LV
            // 
            this.LV.AllowUserToAddRows = false;
            this.LV.AllowUserToDeleteRows = false;
            this.LV.AllowUserToOrderColumns = true;
            this.LV.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LV.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.LV.Location = new System.Drawing.Point(12, 12);
            this.LV.MultiSelect = false;
            this.LV.Name = "LV";
            this.LV.ReadOnly = true;
            this.LV.RowHeadersVisible = false;
            this.LV.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.LV.Size = new System.Drawing.Size(855, 563);
            this.LV.TabIndex = 0;
            this.LV.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.LV_CellMouseClick);
            this.LV.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.LV_CellDoubleClick);
            this.LV.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.LV_RowsAdded);
            this.LV.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.LV_CellMouseEnter);
            this.LV.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.LV_RowsRemoved);
            this.LV.SelectionChanged += new System.EventHandler(this.LV_SelectionChanged);
            // 
            // B_OK
            // 
            this.B_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.B_OK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.B_OK.Location = new System.Drawing.Point(873, 523);
            this.B_OK.Name = "B_OK";
            this.B_OK.Size = new System.Drawing.Size(75, 23);
            this.B_OK.TabIndex = 4;
            this.B_OK.Text = "ok";
            this.B_OK.UseVisualStyleBackColor = true;
            this.B_OK.Click += new System.EventHandler(this.B_OK_Click);
            // 
            // L_Input
            // 
            this.L_Input.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.L_Input.AutoSize = true;
            this.L_Input.Location = new System.Drawing.Point(870, 240);
            this.L_Input.Name = "L_Input";
            this.L_Input.Size = new System.Drawing.Size(43, 13);
            this.L_Input.TabIndex = 6;
            this.L_Input.Text = "L_Input";
            this.L_Input.Visible = false;
            // 
            // T_Input
            // 
            this.T_Input.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.T_Input.Location = new System.Drawing.Point(873, 256);
            this.T_Input.Name = "T_Input";
            this.T_Input.Size = new System.Drawing.Size(75, 20);
            this.T_Input.TabIndex = 7;
            this.T_Input.Visible = false;
            // 
            // L_Status
            // 
            this.L_Status.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.L_Status.AutoSize = true;
            this.L_Status.Location = new System.Drawing.Point(11, 578);
            this.L_Status.Name = "L_Status";
            this.L_Status.Size = new System.Drawing.Size(49, 13);
            this.L_Status.TabIndex = 8;
            this.L_Status.Text = "L_Status";
            // 
            // B_Preview
            // 
            this.B_Preview.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.B_Preview.Location = new System.Drawing.Point(873, 141);
            this.B_Preview.Name = "B_Preview";
            this.B_Preview.Size = new System.Drawing.Size(75, 37);
            this.B_Preview.TabIndex = 9;
            this.B_Preview.Text = "nahled";
            this.B_Preview.UseVisualStyleBackColor = true;
            this.B_Preview.Visible = false;
            this.B_Preview.Click += new System.EventHandler(this.B_Preview_Click);
            // 
            // B_Custom
            // 
            this.B_Custom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.B_Custom.Location = new System.Drawing.Point(873, 184);
            this.B_Custom.Name = "B_Custom";
            this.B_Custom.Size = new System.Drawing.Size(75, 37);
            this.B_Custom.TabIndex = 10;
            this.B_Custom.Text = "volitelny";
            this.B_Custom.UseVisualStyleBackColor = true;
            this.B_Custom.Visible = false;
            this.B_Custom.Click += new System.EventHandler(this.B_Custom_Click);
            // 
            // FETList
            // 
            this.AcceptButton = this.B_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.B_Cancel;
            this.ClientSize = new System.Drawing.Size(960, 596);
            this.Controls.Add(this.B_Custom);
            this.Controls.Add(this.B_Preview);
            this.Controls.Add(this.L_Status);
            this.Controls.Add(this.T_Input);
            this.Controls.Add(this.L_Input);
            this.Controls.Add(this.B_OK);
            this.Controls.Add(this.B_Cancel);
            this.Controls.Add(this.B_Remove);
            this.Controls.Add(this.B_Edit);
            this.Controls.Add(this.B_Add);
            this.Controls.Add(this.LV);
            this.MinimizeBox = false;
            this.Name = "FETList";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "SpedList";
            this.Load += new System.EventHandler(this.FSpedList_Load);
            ((System.ComponentModel.ISupportInitialize)(this.LV)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button B_Cancel;
        private System.Windows.Forms.Button B_Remove;
        private System.Windows.Forms.Button B_Edit;
        private System.Windows.Forms.Button B_Add;
        public GridFilter LV;
        private System.Windows.Forms.Button B_OK;
        public System.Windows.Forms.TextBox T_Input;
        public System.Windows.Forms.Label L_Input;
        public System.Windows.Forms.Label L_Status;
        private System.Windows.Forms.Button B_Preview;
        private System.Windows.Forms.Button B_Custom;
    }
}

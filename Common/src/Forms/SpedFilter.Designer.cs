namespace Common.Forms {
    using System;

    public partial class SpedFilter : System.Windows.Forms.Form {        
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.LB_Group = new System.Windows.Forms.ListBox();
            this.L_Group = new System.Windows.Forms.Label();
            this.B_GroupAdd = new System.Windows.Forms.Button();
            this.B_GroupDelete = new System.Windows.Forms.Button();
            this.B_GroupSave = new System.Windows.Forms.Button();
            this.B_ItemAll = new System.Windows.Forms.Button();
            this.B_ItemNone = new System.Windows.Forms.Button();
            this.B_Cancel = new System.Windows.Forms.Button();
            this.B_OK = new System.Windows.Forms.Button();
            this.LB_Item = new System.Windows.Forms.CheckedListBox();
            this.L_Item = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // LB_Group
            // 
            this.LB_Group.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.LB_Group.FormattingEnabled = true;
            this.LB_Group.Location = new System.Drawing.Point(12, 25);
            this.LB_Group.Name = "LB_Group";
            this.LB_Group.Size = new System.Drawing.Size(179, 238);
            this.LB_Group.TabIndex = 0;
            this.LB_Group.SelectedIndexChanged += new System.EventHandler(this.LB_Group_SelectedIndexChanged);
            this.LB_Group.DoubleClick += new System.EventHandler(this.LB_Group_DoubleClick);
            // 
            // L_Group
            // 
            this.L_Group.AutoSize = true;
            this.L_Group.Location = new System.Drawing.Point(9, 9);
            this.L_Group.Name = "L_Group";
            this.L_Group.Size = new System.Drawing.Size(43, 13);
            this.L_Group.TabIndex = 1;
            this.L_Group.Text = "skupiny";
            // 
            // B_GroupAdd
            // 
            this.B_GroupAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.B_GroupAdd.Location = new System.Drawing.Point(12, 270);
            this.B_GroupAdd.Name = "B_GroupAdd";
            this.B_GroupAdd.Size = new System.Drawing.Size(179, 23);
            this.B_GroupAdd.TabIndex = 2;
            this.B_GroupAdd.Text = "pridat";
            this.B_GroupAdd.UseVisualStyleBackColor = true;
            this.B_GroupAdd.Click += new System.EventHandler(this.B_GroupAdd_Click);
            // 
            // B_GroupDelete
            // 
            this.B_GroupDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.B_GroupDelete.Location = new System.Drawing.Point(12, 299);
            this.B_GroupDelete.Name = "B_GroupDelete";
            this.B_GroupDelete.Size = new System.Drawing.Size(179, 23);
            this.B_GroupDelete.TabIndex = 3;
            this.B_GroupDelete.Text = "odebrat";
            this.B_GroupDelete.UseVisualStyleBackColor = true;
            this.B_GroupDelete.Click += new System.EventHandler(this.B_GroupDelete_Click);
            // 
            // B_GroupSave
            // 
            this.B_GroupSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.B_GroupSave.Location = new System.Drawing.Point(12, 328);
            this.B_GroupSave.Name = "B_GroupSave";
            this.B_GroupSave.Size = new System.Drawing.Size(179, 23);
            this.B_GroupSave.TabIndex = 4;
            this.B_GroupSave.Text = "ulozit";
            this.B_GroupSave.UseVisualStyleBackColor = true;
            this.B_GroupSave.Click += new System.EventHandler(this.B_GroupSave_Click);
            // 
            // B_ItemAll
            // 
            this.B_ItemAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.B_ItemAll.Location = new System.Drawing.Point(12, 378);
            this.B_ItemAll.Name = "B_ItemAll";
            this.B_ItemAll.Size = new System.Drawing.Size(83, 23);
            this.B_ItemAll.TabIndex = 5;
            this.B_ItemAll.Text = "vsechny";
            this.B_ItemAll.UseVisualStyleBackColor = true;
            this.B_ItemAll.Click += new System.EventHandler(this.B_ItemAll_Click);
            // 
            // B_ItemNone
            // 
            this.B_ItemNone.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.B_ItemNone.Location = new System.Drawing.Point(108, 378);
            this.B_ItemNone.Name = "B_ItemNone";
            this.B_ItemNone.Size = new System.Drawing.Size(83, 23);
            this.B_ItemNone.TabIndex = 6;
            this.B_ItemNone.Text = "zadne";
            this.B_ItemNone.UseVisualStyleBackColor = true;
            this.B_ItemNone.Click += new System.EventHandler(this.B_ItemNone_Click);
            // 
            // B_Cancel
            // 
            this.B_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.B_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.B_Cancel.Location = new System.Drawing.Point(108, 502);
            this.B_Cancel.Name = "B_Cancel";
            this.B_Cancel.Size = new System.Drawing.Size(83, 23);
            this.B_Cancel.TabIndex = 8;
            this.B_Cancel.Text = "storno";
            this.B_Cancel.UseVisualStyleBackColor = true;
            // 
            // B_OK
            // 
            this.B_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.B_OK.Location = new System.Drawing.Point(12, 502);
            this.B_OK.Name = "B_OK";
            this.B_OK.Size = new System.Drawing.Size(83, 23);
            this.B_OK.TabIndex = 7;
            this.B_OK.Text = "ok";
            this.B_OK.UseVisualStyleBackColor = true;
            this.B_OK.Click += new System.EventHandler(this.B_OK_Click);
            // 
            // LB_Item
            // 
            this.LB_Item.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LB_Item.CheckOnClick = true;
            this.LB_Item.FormattingEnabled = true;
            this.LB_Item.Location = new System.Drawing.Point(197, 25);
            this.LB_Item.Name = "LB_Item";
            this.LB_Item.Size = new System.Drawing.Size(250, 499);
            this.LB_Item.TabIndex = 9;
            this.LB_Item.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.LB_Item_ItemCheck);
            // 
            // L_Item
            // 
            this.L_Item.AutoSize = true;
            this.L_Item.Location = new System.Drawing.Point(194, 9);
            this.L_Item.Name = "L_Item";
            this.L_Item.Size = new System.Drawing.Size(43, 13);
            this.L_Item.TabIndex = 10;
            this.L_Item.Text = "polozky";
            // 
            // SpedFilter
            // 
            this.AcceptButton = this.B_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.B_Cancel;
            this.ClientSize = new System.Drawing.Size(459, 541);
            this.Controls.Add(this.L_Item);
            this.Controls.Add(this.LB_Item);
            this.Controls.Add(this.B_Cancel);
            this.Controls.Add(this.B_OK);
            this.Controls.Add(this.B_ItemNone);
            this.Controls.Add(this.B_ItemAll);
            this.Controls.Add(this.B_GroupSave);
            this.Controls.Add(this.B_GroupDelete);
            this.Controls.Add(this.B_GroupAdd);
            this.Controls.Add(this.L_Group);
            this.Controls.Add(this.LB_Group);
            this.Name = "SpedFilter";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "SpedFilter";
            this.Load += new System.EventHandler(this.SpedFilter_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ListBox LB_Group;
        private System.Windows.Forms.Label L_Group;
        private System.Windows.Forms.Button B_GroupAdd;
        private System.Windows.Forms.Button B_GroupDelete;
        private System.Windows.Forms.Button B_GroupSave;
        private System.Windows.Forms.Button B_ItemAll;
        private System.Windows.Forms.Button B_ItemNone;
        private System.Windows.Forms.Button B_Cancel;
        private System.Windows.Forms.Button B_OK;
        private System.Windows.Forms.CheckedListBox LB_Item;
        private System.Windows.Forms.Label L_Item;
    }
}

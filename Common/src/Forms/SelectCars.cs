/*
 * Dialog that hosts a UC_CarList for picking one car or, in multi-select mode, several. On Load it
 * hands the connection, localizer, multi-select flag and preselection to the list and registers
 * ParentFunction. When the list invokes that callback, the dialog closes with OK. Results are read
 * from the list itself after the dialog closes. In single mode, OK requires exactly one selected
 * car.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using static Common.CommonObjects;

namespace Common.Forms
{
    /// <summary>
    /// Dialog for choosing one car or, in multi-select mode, several; the caller reads CarInfo or
    /// SelectedCars after OK.
    /// </summary>
    public class SelectCars : Form
    {
        private DB_CP m_DBCP;
        private Localizer m_L;
        /// <summary>
        /// Preselection passed to the list; it is null when the two-argument constructor is used.
        /// </summary>
        private Dictionary<int, object> m_SelectedCars;
        private bool m_boMultiSelect;

        private System.ComponentModel.IContainer components;
        private UC_CarList UC_CarList;
        private Button B_OK;
        private Button B_Cancel;

        public Dictionary<int, object> SelectedCars
        {
            // Reads the list's current selection, not m_SelectedCars, so it reflects what the user
            // chose.
            get { return UC_CarList.LV_Info.SelectedItems; }
        }

        public CarInfo CarInfo
        {
            get { return UC_CarList.SelectedFirst; }
        }

        /// <summary>
        /// Single-select with nothing preselected.
        /// </summary>
        public SelectCars(DB_CP DBCP, Localizer L) : this(DBCP, L, null, false)
        {
        }

        public SelectCars(DB_CP DBCP, Localizer L, Dictionary<int, object> SelectedCars, bool boMultiSelect)
        {
            InitializeComponent();
            m_DBCP = DBCP;
            m_L = L;
            m_SelectedCars = SelectedCars;
            m_boMultiSelect = boMultiSelect;
        }

        private void SelectCars_Load(object sender, EventArgs e)
        {
            // The list is initialized in Load, after InitializeComponent has created it in the
            // constructor.
            UC_CarList.Init(m_DBCP, m_L, m_boMultiSelect, m_SelectedCars, null, 0);
            UC_CarList.ParentFunction = new UC_CarList.ParentFunctionDelegate(ParentFunction);
            Text = m_L.GetString(40536, Text);
            B_OK.Text = m_L.GetString(10000, B_OK.Text);
            B_Cancel.Text = m_L.GetString(10002, B_Cancel.Text);
        }

        /// <summary>
        /// Callback for the list; it closes the dialog with OK and ignores its arguments.
        /// </summary>
        private Object ParentFunction(params Object[] pars)
        {
            DialogResult = DialogResult.OK;
            return null;
        }

        private void B_OK_Click(object sender, EventArgs e)
        {
            // Multi-select accepts any selection, even an empty one; single mode shows a message
            // unless exactly one car is selected.
            if (m_boMultiSelect || UC_CarList.SelectedCount == 1)
                DialogResult = DialogResult.OK;
            else
                MessageBox.Show(m_L.GetString(10280, "neni vybrano vozidlo"));
        }

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.UC_CarList = new UC_CarList();
            this.B_OK = new System.Windows.Forms.Button();
            this.B_Cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // UC_CarList
            // 
            this.UC_CarList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.UC_CarList.Location = new System.Drawing.Point(12, 12);
            this.UC_CarList.Name = "UC_CarList";
            this.UC_CarList.Size = new System.Drawing.Size(486, 261);
            this.UC_CarList.TabIndex = 0;
            // 
            // B_OK
            // 
            this.B_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.B_OK.Location = new System.Drawing.Point(342, 250);
            this.B_OK.Name = "B_OK";
            this.B_OK.Size = new System.Drawing.Size(75, 23);
            this.B_OK.TabIndex = 1;
            this.B_OK.Text = "ok";
            this.B_OK.UseVisualStyleBackColor = true;
            this.B_OK.Click += new System.EventHandler(this.B_OK_Click);
            // 
            // B_Cancel
            // 
            this.B_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.B_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.B_Cancel.Location = new System.Drawing.Point(423, 250);
            this.B_Cancel.Name = "B_Cancel";
            this.B_Cancel.Size = new System.Drawing.Size(75, 23);
            this.B_Cancel.TabIndex = 2;
            this.B_Cancel.Text = "storno";
            this.B_Cancel.UseVisualStyleBackColor = true;
            // 
            // SelectCars
            // 
            this.AcceptButton = this.B_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.B_Cancel;
            this.ClientSize = new System.Drawing.Size(510, 285);
            this.Controls.Add(this.B_OK);
            this.Controls.Add(this.B_Cancel);
            this.Controls.Add(this.UC_CarList);
            this.Name = "SelectCars";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "vyber vozidel";
            this.Load += new System.EventHandler(this.SelectCars_Load);
            this.ResumeLayout(false);

        }

        #endregion
    }
}

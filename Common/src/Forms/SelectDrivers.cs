/*
 * Dialog that hosts a UC_DriverList for picking drivers, optionally several. Load passes the
 * connection, localizer, multi-select flag and preselection to the list and registers
 * ParentFunction, which closes the dialog with OK when the list calls it. B_OK has no click
 * handler; its DialogResult is set to OK in InitializeComponent, so it closes the dialog without
 * checking how many drivers are selected.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using static Common.CommonObjects;

namespace Common.Forms
{
    /// <summary>
    /// Dialog for choosing drivers; the caller reads SelectedDrivers after OK.
    /// </summary>
    public class SelectDrivers : Form
    {
        private DB_CP m_DBCP;
        private Localizer m_L;
        /// <summary>
        /// Preselection handed to the list on Load.
        /// </summary>
        private Dictionary<int, object> m_SelectedDrivers;
        private bool m_boMultiSelect;

        private System.ComponentModel.IContainer components;
        private UC_DriverList UC_DriverList;
        private Button B_OK;
        private Button B_Cancel;

        public Dictionary<int, object> SelectedDrivers
        {
            // Returns the list's live selection rather than the dictionary given to the
            // constructor.
            get { return UC_DriverList.LV_Info.SelectedItems; }
        }

        public SelectDrivers(DB_CP DBCP, Localizer L, Dictionary<int, object> SelectedDrivers, bool boMultiSelect)
        {
            InitializeComponent();
            m_DBCP = DBCP;
            m_L = L;
            m_SelectedDrivers = SelectedDrivers;
            m_boMultiSelect = boMultiSelect;
        }

        private void SelectDrivers_Load(object sender, EventArgs e)
        {
            UC_DriverList.Init(m_DBCP, m_L, m_boMultiSelect, m_SelectedDrivers, null, 0);
            UC_DriverList.ParentFunction = new UC_DriverList.ParentFunctionDelegate(ParentFunction);
            Text = m_L.GetString(40393, Text);
            B_OK.Text = m_L.GetString(10000, B_OK.Text);
            B_Cancel.Text = m_L.GetString(10002, B_Cancel.Text);
        }

        /// <summary>
        /// Called by the list; it accepts the current selection and ignores its arguments.
        /// </summary>
        private Object ParentFunction(params Object[] pars)
        {
            DialogResult = DialogResult.OK;
            return null;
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
            this.UC_DriverList = new UC_DriverList();
            this.B_OK = new System.Windows.Forms.Button();
            this.B_Cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // UC_DriverList
            // 
            this.UC_DriverList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.UC_DriverList.Location = new System.Drawing.Point(12, 12);
            this.UC_DriverList.Name = "UC_DriverList";
            this.UC_DriverList.Size = new System.Drawing.Size(486, 261);
            this.UC_DriverList.TabIndex = 0;
            // 
            // B_OK
            // 
            this.B_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.B_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.B_OK.Location = new System.Drawing.Point(342, 250);
            this.B_OK.Name = "B_OK";
            this.B_OK.Size = new System.Drawing.Size(75, 23);
            this.B_OK.TabIndex = 1;
            this.B_OK.Text = "ok";
            this.B_OK.UseVisualStyleBackColor = true;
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
            // SelectDrivers
            // 
            this.AcceptButton = this.B_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.B_Cancel;
            this.ClientSize = new System.Drawing.Size(510, 285);
            this.Controls.Add(this.B_OK);
            this.Controls.Add(this.B_Cancel);
            this.Controls.Add(this.UC_DriverList);
            this.Name = "SelectDrivers";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "vyber ridicu";
            this.Load += new System.EventHandler(this.SelectDrivers_Load);
            this.ResumeLayout(false);

        }

        #endregion
    }
}

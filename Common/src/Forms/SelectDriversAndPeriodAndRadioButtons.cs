/*
 * Lets the user choose a date range, one or more drivers and one of two data sources, then exposes
 * those choices as properties. The constructor stores the database handle, localizer, preselection
 * and selection mode, and localizes the static labels. Load localizes the title and buttons, fills
 * the pickers with the previous month and initializes the driver list from the stored values. OK
 * and Cancel close through their designer DialogResult, and the driver list can also close the
 * form with OK through ParentFunction. The properties read the child controls directly rather than
 * any stored copy.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using static Common.CommonObjects;

namespace Common.Forms
{
    /// <summary>
    /// Dialog for picking drivers, a period and a data source. After ShowDialog returns OK, the
    /// caller reads From, To, the driver selection and SelectedRadioButton.
    /// </summary>
    public class SelectDriversAndPeriodAndRadioButtons : Form
    {
        private DB_CP m_DBCP;
        private Localizer m_L;
        /// <summary>
        /// Only the preselection handed to UC_DriverList.Init in Load; the user's final choice is
        /// read from the list, not from here.
        /// </summary>
        Dictionary<int, object> m_SelectedDrivers;
        private bool m_boMultiSelect;

        #region Dispose - InitializeComponent

        private System.ComponentModel.IContainer components;
        private UC_DriverList UC_DriverList;
        private System.Windows.Forms.Button B_OK;
        private System.Windows.Forms.Button B_Cancel;
        private UC_FromTo UC_FromTo;
        private System.Windows.Forms.RadioButton RB_2;
        private System.Windows.Forms.RadioButton RB_1;
        private System.Windows.Forms.Label L_Select;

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
            B_OK = new System.Windows.Forms.Button();
            B_Cancel = new System.Windows.Forms.Button();
            UC_FromTo = new UC_FromTo();
            UC_DriverList = new UC_DriverList();
            RB_2 = new System.Windows.Forms.RadioButton();
            RB_1 = new System.Windows.Forms.RadioButton();
            L_Select = new System.Windows.Forms.Label();
            SuspendLayout();
            //
            // B_OK
            //
            B_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            B_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            B_OK.Location = new System.Drawing.Point(342, 305);
            B_OK.Name = "B_OK";
            B_OK.Size = new System.Drawing.Size(75, 23);
            B_OK.TabIndex = 2;
            B_OK.Text = "ok";
            B_OK.UseVisualStyleBackColor = true;
            //
            // B_Cancel
            //
            B_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            B_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            B_Cancel.Location = new System.Drawing.Point(423, 305);
            B_Cancel.Name = "B_Cancel";
            B_Cancel.Size = new System.Drawing.Size(75, 23);
            B_Cancel.TabIndex = 3;
            B_Cancel.Text = "storno";
            B_Cancel.UseVisualStyleBackColor = true;
            //
            // UC_FromTo
            //
            UC_FromTo.Location = new System.Drawing.Point(12, 12);
            UC_FromTo.Name = "UC_FromTo";
            UC_FromTo.Size = new System.Drawing.Size(486, 24);
            UC_FromTo.TabIndex = 0;
            //
            // UC_DriverList
            //
            UC_DriverList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            UC_DriverList.Location = new System.Drawing.Point(12, 83);
            UC_DriverList.Name = "UC_DriverList";
            UC_DriverList.Size = new System.Drawing.Size(486, 245);
            UC_DriverList.TabIndex = 1;
            //
            // RB_2
            //
            RB_2.AutoSize = true;
            RB_2.ForeColor = System.Drawing.Color.Blue;
            RB_2.Location = new System.Drawing.Point(180, 60);
            RB_2.Name = "RB_2";
            RB_2.Size = new System.Drawing.Size(80, 17);
            RB_2.TabIndex = 6;
            RB_2.Text = "data z pultu";
            RB_2.UseVisualStyleBackColor = true;
            //
            // RB_1
            //
            RB_1.AutoSize = true;
            RB_1.Checked = true;
            RB_1.ForeColor = System.Drawing.Color.Green;
            RB_1.Location = new System.Drawing.Point(180, 37);
            RB_1.Name = "RB_1";
            RB_1.Size = new System.Drawing.Size(98, 17);
            RB_1.TabIndex = 5;
            RB_1.TabStop = true;
            RB_1.Text = "data ze statistik";
            RB_1.UseVisualStyleBackColor = true;
            //
            // L_Select
            //
            L_Select.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            L_Select.Location = new System.Drawing.Point(12, 39);
            L_Select.Name = "L_Select";
            L_Select.Size = new System.Drawing.Size(162, 18);
            L_Select.TabIndex = 4;
            L_Select.Text = "pro vypocet pouzit:";
            L_Select.TextAlign = System.Drawing.ContentAlignment.TopRight;
            //
            // SelectDriversAndPeriodAndRadioButtons
            //
            AcceptButton = B_OK;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = B_Cancel;
            ClientSize = new System.Drawing.Size(510, 340);
            Controls.Add(RB_2);
            Controls.Add(RB_1);
            Controls.Add(L_Select);
            Controls.Add(UC_FromTo);
            Controls.Add(B_OK);
            Controls.Add(B_Cancel);
            Controls.Add(UC_DriverList);
            Name = "SelectDriversAndPeriodAndRadioButtons";
            ShowIcon = false;
            ShowInTaskbar = false;
            Text = "SelectDriversAndPeriod";
            Load += new System.EventHandler(SelectDriversAndPeriod_Load);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        /// <summary>
        /// This is read live from the list, so it reflects the user's choices and not the
        /// dictionary passed to the constructor.
        /// </summary>
        public Dictionary<int, object> SelectedDrivers
        {
            get
            {
                return UC_DriverList.LV_Info.SelectedItems;
            }
        }

        /// <summary>
        /// m_L is used at once, so it must not be null; the driver list is not filled until Load
        /// runs.
        /// </summary>
        public SelectDriversAndPeriodAndRadioButtons(DB_CP DBCP,
                                                     Localizer L,
                                                     Dictionary<int, object> SelectedDrivers,
                                                     bool boMultiSelect)
        {
            InitializeComponent();

            m_DBCP = DBCP;
            m_L = L;
            m_SelectedDrivers = SelectedDrivers;
            m_boMultiSelect = boMultiSelect;
            //static text
            L_Select.Text = m_L.GetString(43096, L_Select.Text);
            RB_1.Text = m_L.GetString(43097, RB_1.Text);
            RB_2.Text = m_L.GetString(43098, RB_2.Text);
        }

        private void SelectDriversAndPeriod_Load(object sender, EventArgs e)
        {
            this.Text = m_L.GetString(40393, this.Text);

            B_OK.Text = m_L.GetString(10000, B_OK.Text);
            B_Cancel.Text = m_L.GetString(10002, B_Cancel.Text);

            // The default period is the whole previous calendar month. In March it runs from 1
            // February 00:00:00 to the last February day at 23:59:59. In January, AddMonths moves
            // back to December of the prior year.
            DateTime dt = DateTime.Now;
            DateTime dtFrom = dt.AddMonths(-1);
            // Rebuilding from year and month drops the day and time of day, so the range starts at
            // midnight on the 1st.
            dtFrom = new DateTime(dtFrom.Year, dtFrom.Month, 1);
            // Computing the end as the next month's start minus one second avoids counting days,
            // so 28-, 30- and 31-day months all work.
            UC_FromTo.Init(m_L, dtFrom, dtFrom.AddMonths(1).AddSeconds(-1));

            UC_DriverList.Init(m_DBCP, m_L, m_boMultiSelect, m_SelectedDrivers, null, 0);
            // A callback from the list closes the dialog as if OK were pressed.
            UC_DriverList.ParentFunction = new UC_DriverList.ParentFunctionDelegate(ParentFunction);
        }

        private object ParentFunction(params object[] pars)
        {
            // Setting DialogResult closes the modal form; pars is not read and the null return
            // carries nothing.
            DialogResult = DialogResult.OK;
            return null;
        }

        public DateTime From
        {
            get
            {
                // Reads the picker at call time, so any change the user made to the default range
                // is returned.
                return UC_FromTo.DT_From.Value;
            }
        }
        public DateTime To
        {
            get
            {
                return UC_FromTo.DT_To.Value;
            }
        }
        public int Driver
        {
            // The Tag of the first selected row must be a DriverInfo, or the cast throws.
            get
            {
                // At least one row must be selected; with none, SelectedRows[0] throws.
                return ((DriverInfo)UC_DriverList.LV_Info.SelectedRows[0].Tag).ID;
            }
        }

        /// <summary>
        /// RB_1 starts checked in the designer, so a dialog closed without touching the radio
        /// buttons yields "0".
        /// </summary>
        public string SelectedRadioButton
        {
        	get
        	{
                // Returns "0" when RB_1 (statistics data) is checked and "1" otherwise.
                if (RB_1.Checked == false) return "1";
                return "0";
        	}
        }
    }
}

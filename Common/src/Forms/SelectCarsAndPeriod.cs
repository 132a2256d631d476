/*
 * A dialog for picking one or more cars and a from/to period. The constructor only stores its
 * inputs. The load handler then initializes the period control and the car list with them, fills
 * in unset dates, and gives the car list a callback that closes the dialog with OK. Once the
 * dialog closes, the caller reads From, To and either SelectedCars or Car, all taken live from the
 * child controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using static Common.CommonObjects;

namespace Common.Forms
{
    public class SelectCarsAndPeriod : Form
    {
        private DB_CP m_DBCP;
        private Localizer m_L;
        private Dictionary<int, object> m_SelectedCars;
        private bool m_boMultiSelect;
        /// <summary>
        /// DateTime.MinValue in either date means no value was given, and the load handler
        /// substitutes a default.
        /// </summary>
        private DateTime m_dtFrom;
        private DateTime m_dtTo;

        private System.ComponentModel.IContainer components;
        private UC_FromTo UC_FromTo;
        private UC_CarList UC_CarList;
        private Button B_OK;
        private Button B_Cancel;

        /// <summary>
        /// Returns the car list's current selection, not the dictionary passed to the constructor.
        /// </summary>
        public Dictionary<int, object> SelectedCars
        {
            get { return UC_CarList.LV_Info.SelectedItems; }
        }

        public SelectCarsAndPeriod(DB_CP DBCP, Localizer L, Dictionary<int, object> SelectedCars, bool boMultiSelect, DateTime dtFrom, DateTime dtTo)
        {
            InitializeComponent();
            m_DBCP = DBCP;
            m_L = L;
            m_SelectedCars = SelectedCars;
            m_boMultiSelect = boMultiSelect;
            m_dtFrom = dtFrom;
            m_dtTo = dtTo;
        }

        private void SelectCarsAndPeriod_Load(object sender, EventArgs e)
        {
            // Unset dates default to yesterday at midnight and the current time. Opened at 14:30,
            // the period runs from yesterday 00:00 to today 14:30.
            UC_FromTo.Init(m_L, m_dtFrom == DateTime.MinValue ? DateTime.Now.Date.AddDays(-1) : m_dtFrom, m_dtTo == DateTime.MinValue ? DateTime.Now : m_dtTo);
            UC_CarList.Init(m_DBCP, m_L, m_boMultiSelect, m_SelectedCars, null, 0);
            UC_CarList.ParentFunction = new UC_CarList.ParentFunctionDelegate(ParentFunction);
            Text = m_L.GetString(40536, Text);
            B_OK.Text = m_L.GetString(10000, B_OK.Text);
            B_Cancel.Text = m_L.GetString(10002, B_Cancel.Text);
        }

        /// <summary>
        /// Callback handed to the car list. Any arguments passed are ignored, and setting
        /// DialogResult closes the modal dialog with OK without the single-selection check that
        /// B_OK_Click makes.
        /// </summary>
        private Object ParentFunction(params Object[] pars)
        {
            DialogResult = DialogResult.OK;
            return null;
        }

        public DateTime From { get { return UC_FromTo.DT_From.Value; } }

        public DateTime To { get { return UC_FromTo.DT_To.Value; } }

        /// <summary>
        /// Reads the ID from the tag of the first selected row, so at least one row must be
        /// selected; with none, the index throws.
        /// </summary>
        public int Car
        {
            get
            {
                CarInfo Ci = ((CarInfo)UC_CarList.LV_Info.SelectedRows[0].Tag);
                return Ci.Id;
            }
        }

        private void B_OK_Click(object sender, EventArgs e)
        {
            // Multi-select mode accepts any selection, even an empty one. Single-select mode needs
            // exactly one selected row; otherwise a localized message appears and the dialog stays
            // open.
            if (m_boMultiSelect || UC_CarList.LV_Info.SelectedRows.Count == 1)
            {
                this.DialogResult = DialogResult.OK;
                return;
            }
            else
            {
                MessageBox.Show(m_L.GetString(10280, "neni vybrano vozidlo"));
            }
        }

        #region Windows Form Designer generated code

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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.UC_FromTo = new UC_FromTo();
            this.UC_CarList = new UC_CarList();
            this.B_OK = new System.Windows.Forms.Button();
            this.B_Cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // UC_FromTo
            // 
            this.UC_FromTo.Location = new System.Drawing.Point(12, 12);
            this.UC_FromTo.Name = "UC_FromTo";
            this.UC_FromTo.Size = new System.Drawing.Size(486, 24);
            this.UC_FromTo.TabIndex = 0;
            // 
            // UC_CarList
            // 
            this.UC_CarList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.UC_CarList.Location = new System.Drawing.Point(12, 42);
            this.UC_CarList.Name = "UC_CarList";
            this.UC_CarList.Size = new System.Drawing.Size(486, 261);
            this.UC_CarList.TabIndex = 4;
            // 
            // B_OK
            // 
            this.B_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.B_OK.Location = new System.Drawing.Point(342, 280);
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
            this.B_Cancel.Location = new System.Drawing.Point(423, 280);
            this.B_Cancel.Name = "B_Cancel";
            this.B_Cancel.Size = new System.Drawing.Size(75, 23);
            this.B_Cancel.TabIndex = 6;
            this.B_Cancel.Text = "storno";
            this.B_Cancel.UseVisualStyleBackColor = true;
            // 
            // SelectCarsAndPeriod
            // 
            this.AcceptButton = this.B_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.B_Cancel;
            this.ClientSize = new System.Drawing.Size(510, 315);
            this.Controls.Add(this.B_OK);
            this.Controls.Add(this.B_Cancel);
            this.Controls.Add(this.UC_CarList);
            this.Controls.Add(this.UC_FromTo);
            this.Name = "SelectCarsAndPeriod";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "SelectCarsAndPeriod";
            this.Load += new System.EventHandler(this.SelectCarsAndPeriod_Load);
            this.ResumeLayout(false);

        }

        #endregion
    }
}

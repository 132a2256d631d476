/*
 * Runs a dialog that combines a date-range control and a trailer list, and sets both up in the
 * Load handler from values the constructor only stores. The Load handler localizes the captions,
 * fills the range (with defaults for DateTime.MinValue) and hands the list the database,
 * localizer, selection mode and preselected trailers. The list also gets ParentFunction, so a
 * confirmation inside it ends the dialog with OK. After the dialog closes, each result property
 * queries the child controls directly rather than stored fields.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Allemex.Utility;
using System.Data;
using static Common.CommonObjects;

namespace Common.Forms
{
    /// <summary>
    /// Dialog for choosing trailers and a date period. The caller reads SelectedTrailers, From, To
    /// or Trailer after it closes.
    /// </summary>
    public class SelectTrailersAndPeriod : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        private UC_FromTo UC_FromTo;
        private UC_TrailerList UC_TrailerList;
        private System.Windows.Forms.Button B_OK;
        private System.Windows.Forms.Button B_Cancel;

        /// <summary>
        /// Disposes the designer container only on an explicit Dispose; InitializeComponent never
        /// assigns components, so here the null check skips it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.UC_FromTo = new UC_FromTo();
            this.UC_TrailerList = new UC_TrailerList();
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
            // UC_TrailerList
            // 
            this.UC_TrailerList.Location = new System.Drawing.Point(12, 42);
            this.UC_TrailerList.Name = "UC_TrailerList";
            this.UC_TrailerList.Size = new System.Drawing.Size(486, 261);
            this.UC_TrailerList.TabIndex = 7;
            // 
            // B_OK
            // 
            this.B_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.B_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.B_OK.Location = new System.Drawing.Point(342, 280);
            this.B_OK.Name = "B_OK";
            this.B_OK.Size = new System.Drawing.Size(75, 23);
            this.B_OK.TabIndex = 8;
            this.B_OK.Text = "ok";
            this.B_OK.UseVisualStyleBackColor = true;
            // 
            // B_Cancel
            // 
            this.B_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.B_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.B_Cancel.Location = new System.Drawing.Point(423, 280);
            this.B_Cancel.Name = "B_Cancel";
            this.B_Cancel.Size = new System.Drawing.Size(75, 23);
            this.B_Cancel.TabIndex = 9;
            this.B_Cancel.Text = "storno";
            this.B_Cancel.UseVisualStyleBackColor = true;
            // 
            // SelectTrailersAndPeriod
            // 
            this.AcceptButton = this.B_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.B_Cancel;
            this.ClientSize = new System.Drawing.Size(510, 315);
            this.Controls.Add(this.B_OK);
            this.Controls.Add(this.B_Cancel);
            this.Controls.Add(this.UC_TrailerList);
            this.Controls.Add(this.UC_FromTo);
            this.Name = "SelectTrailersAndPeriod";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "SelectCarsAndPeriod";
            this.Load += new System.EventHandler(this.SelectTrailersAndPeriod_Load);
            this.ResumeLayout(false);
        }
        #endregion

        private DB_CP m_DBCP;
        private Localizer m_L;
        private Dictionary<int, object> m_SelectedTrailers;
        private bool m_boMultiSelect; 
        private DateTime m_dtFrom;
        private DateTime m_dtTo;

        /// <summary>
        /// Read from the grid when asked, not from the dictionary passed to the constructor.
        /// </summary>
        public Dictionary<int, object> SelectedTrailers
        {
            get
            {
                return UC_TrailerList.LV_Info.SelectedItems;
            }
        }

        public SelectTrailersAndPeriod(DB_CP DBCP, Localizer L, Dictionary<int, object> SelectedTrailers, bool boMultiSelect, DateTime dtFrom, DateTime dtTo)
        {
            InitializeComponent();
            // The arguments are only stored; nothing reaches the child controls until the Load
            // event fires.
            m_DBCP = DBCP;
            m_L = L;
            m_SelectedTrailers = SelectedTrailers;
            m_boMultiSelect = boMultiSelect;
            m_dtFrom = dtFrom;
            m_dtTo = dtTo;
        }

        private void SelectTrailersAndPeriod_Load(object sender, EventArgs e)
        {
            this.Text = m_L.GetString(40536, this.Text);//"Výběr přípojných vozidel";

            B_OK.Text = m_L.GetString(10000, B_OK.Text);//"OK";
            B_Cancel.Text = m_L.GetString(10002, B_Cancel.Text);//"Zrušit";

            // DateTime.MinValue means "not given". From then defaults to the start of yesterday
            // and To to now; opened at 10:30, the range runs from midnight the day before to 10:30
            // today.
            UC_FromTo.Init(m_L, (m_dtFrom == DateTime.MinValue ? DateTime.Now.Date.AddDays(-1) : m_dtFrom), (m_dtTo == DateTime.MinValue ? DateTime.Now : m_dtTo));
            // m_SelectedTrailers only sets the list's initial marks; the result comes back through
            // SelectedTrailers or Trailer.
            UC_TrailerList.Init(m_DBCP, m_L, m_boMultiSelect, m_SelectedTrailers);
            // The list calls this to confirm a choice, which closes the dialog with OK.
            UC_TrailerList.ParentFunction = ParentFunction;

        }
        /// <summary>
        /// The arguments are ignored and null is returned; only the change to DialogResult matters.
        /// </summary>
        private object ParentFunction(params object[] pars)
        {
            DialogResult = DialogResult.OK;
            return null;
        }

        public DateTime From
        {
            get
            {
                // Reads the picker's current value, so any edit the user made counts rather than
                // m_dtFrom.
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

        /// <summary>
        /// Needs at least one highlighted grid row; with none the index throws.
        /// </summary>
        public int Trailer
        {
            get
            {
                // Takes the Tag of the first highlighted row, which must be a TrailerInfo, and
                // returns its ID.
                return ((TrailerInfo)(UC_TrailerList.LV_Info.SelectedRows[0].Tag)).ID;
            }
        }
    }
}

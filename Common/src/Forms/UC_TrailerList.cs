/*
 * Embeddable trailer list with two modes chosen in Init: in multi-select mode each row's "select"
 * check box marks a choice and the row highlight is suppressed, while in single-select mode the
 * highlighted row is the choice and the All/Nothing buttons are hidden. Init must run before use;
 * it loads the trailers into the filterable grid, sorts them by name and then applies the caller's
 * preselection. In single-select mode a double click notifies the host through ParentFunction.
 */
using System;
using System.Data;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using static Common.CommonObjects;

namespace Common.Forms
{
    public partial class UC_TrailerList : UserControl
    {
        private Localizer m_L;
        private DB_CP m_DBCP;
        private Boolean m_boMultiSelect;

        public UC_TrailerList()
        {
            InitializeComponent();

            ParentFunction = null;
        }

        /// <summary>
        /// Callback signature for the host; the double-click handler invokes it with no arguments
        /// and ignores its return value.
        /// </summary>
        public delegate Object ParentFunctionDelegate(params Object[] pars);

        public void Init(DB_CP DBCP, Localizer L, Boolean boMultiSelect, Dictionary<int, Object> SelectedTrailers )
        {
            Init( DBCP, L, boMultiSelect, SelectedTrailers, null );
        }

        public void Init(DB_CP DBCP, Localizer L, Boolean boMultiSelect, Dictionary<int, Object> SelectedTrailers, Trailers Trailers )
        {
            m_L = L;
            m_DBCP = DBCP;
            m_boMultiSelect = boMultiSelect;

            if (!m_boMultiSelect)
            {
                B_All.Visible = B_Nothing.Visible = false;
            }

            Localize();

            // With no list passed in, trailers are loaded for the current database user: every
            // accessible trailer in multi-select mode, or the list without orphans in
            // single-select mode.
            if ( Trailers == null )
                Trailers = new CommonObjects.Trailers(m_DBCP, m_DBCP.UserID, m_boMultiSelect ? CommonObjects.Trailers.TrailerFilter.TF_ALLACCESS : CommonObjects.Trailers.TrailerFilter.TF_WITHOUTORPHANS);
 
            LV_Info.InitFilters(m_L, Trailers, true, null);

            LV_Info.EnableFilters = true;
            // Sorting comes before SetSelected so the row index it records for scrolling refers to
            // the final row order.
            LV_Info.Sort(LV_Info.Columns["name"], System.ComponentModel.ListSortDirection.Ascending);

            SetSelected( SelectedTrailers );

            this.LV_Info.DefaultCellStyle.BackColor = Color.White;
            this.LV_Info.DefaultCellStyle.ForeColor = Color.Black;
            this.LV_Info.AlternatingRowsDefaultCellStyle.BackColor = Color.Linen;
            this.LV_Info.AlternatingRowsDefaultCellStyle.ForeColor = Color.Black;

            this.LV_Info.CheckAll += new GridFilter.SimpleEventHandler(LV_Info_CheckAll);
        }

        private void Localize()
        {
            B_All.Text = m_L.GetString( 10029, B_All.Text );
            B_Nothing.Text = m_L.GetString( 10030, B_Nothing.Text );
        }

        /// <summary>
        /// Dictionary keys are trailer IDs matched against the TrailerInfo in each row's Tag; the
        /// values are not read. Multi-select checks every match, single-select selects only the
        /// first, and the first match's index is kept for scrolling.
        /// </summary>
        private void SetSelected(Dictionary<int, Object> SelectedTrailers)
        {
            Int32 iSelect = -1;
            if (m_boMultiSelect)
            {
                if (SelectedTrailers != null)
                {
                    // A dictionary holding only the key -1 stands for all trailers; this is passed
                    // as sender because B_All_Click ignores a null sender.
                    if (SelectedTrailers.Count == 1 && SelectedTrailers.ContainsKey(-1))
                    {
                        this.B_All_Click(this, null);
                    }
                    else
                    {
                        foreach (DataGridViewRow dr in this.LV_Info.Rows)
                            if (SelectedTrailers.ContainsKey(((TrailerInfo)dr.Tag).ID))
                            {
                                if (iSelect == -1)
                                    iSelect = dr.Index;
                                dr.Cells["select"].Value = true;
                            }
                    }
                }
                // Any highlighted row is cleared because in multi-select mode only the check boxes
                // carry the choice.
                if (this.LV_Info.SelectedRows.Count > 0)
                    this.LV_Info.SelectedRows[0].Selected = false;
            }
            else if (SelectedTrailers != null)
            {
                foreach (DataGridViewRow dr in this.LV_Info.Rows)
                    if (SelectedTrailers.ContainsKey((dr.Tag as TrailerInfo).ID))
                    {
                        if (iSelect == -1)
                            iSelect = dr.Index;
                        dr.Selected = true;
                        break;
                    }
            }
            if (iSelect != -1)
            {
                // Scrolling the first match into view is best effort; an exception from it is
                // swallowed.
                try { LV_Info.FirstDisplayedScrollingRowIndex = iSelect; }
                catch (Exception) { }
            }

            if (!m_boMultiSelect)
            {
                // Makes sure the matched row ends up selected after the scroll.
                if ((iSelect != -1) && (!LV_Info.Rows[iSelect].Selected))
                    LV_Info.Rows[iSelect].Selected = true;
            }
        }

        private void B_All_Click(object sender, EventArgs e)
        {
            if (sender != null)
            {
                foreach (DataGridViewRow dr in this.LV_Info.Rows)
                    dr.Cells["select"].Value = true;
            }
        }

        private void B_Nothing_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow dr in this.LV_Info.Rows)
                dr.Cells["select"].Value = false;
        }

        private void LV_Info_SelectionChanged( object sender, EventArgs e )
        {
            // Keeps the row highlight off in multi-select mode whenever a click selects a row.
            if( m_boMultiSelect && this.LV_Info.SelectedRows.Count > 0 )
                this.LV_Info.SelectedRows[0].Selected = false;
        }

        private void LV_Info_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if( e.RowIndex < 0 ) return;

            if (m_boMultiSelect)
            {
                // Header clicks were returned from above; in multi-select mode a click on any cell
                // of a row flips that row's check box.
                DataGridViewCell cell = this.LV_Info.Rows[e.RowIndex].Cells["select"];
                cell.Value = !((Boolean)cell.Value);
            }
        }

        private void LV_Info_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if( e.RowIndex < 0 ) return;

            if( this.m_boMultiSelect ) return;

            if( this.ParentFunction != null )
                this.ParentFunction();
        }

        void LV_Info_CheckAll()
        {
            this.B_All_Click(null, null);
        }
    }
}

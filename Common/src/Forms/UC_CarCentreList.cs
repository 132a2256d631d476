/*
 * A pick list of car centres for single or multiple selection. Init must run first: it stores the
 * database and localizer, loads every centre into the LV_Info grid, sorts it by name and then
 * marks the centres passed in. In multi-select mode the choice lives in the "select" checkbox
 * column, and any row highlight the grid makes is cleared again. In single mode the highlighted
 * row is the choice, and a double-click calls ParentFunction.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using static Common.CommonObjects;

namespace Common.Forms
{
    public partial class UC_CarCentreList : UserControl
    {
        private Localizer m_L;
        private DB_CP m_DBCP;
        private Boolean m_boMultiSelect;

        public UC_CarCentreList()
        {
            InitializeComponent();

            ParentFunction = null;
        }

        public delegate Object ParentFunctionDelegate(params Object[] pars);

        public void Init(DB_CP DBCP, Localizer L, Boolean boMultiSelect, Dictionary<int, Object> SelectedCentres)
        {
            m_L = L;
            m_DBCP = DBCP;
            m_boMultiSelect = boMultiSelect;

            // B_All and B_Nothing write the "select" column, which single mode does not ask for.
            if (!m_boMultiSelect)
            {
                B_All.Visible = B_Nothing.Visible = false;
            }

            B_All.Text = m_L.GetString(10029, B_All.Text);
            B_Nothing.Text = m_L.GetString(10030, B_Nothing.Text);

            // Flag bit 0 shows the "select" column.
            CarCentres Centres = new CarCentres(m_DBCP, -1, m_boMultiSelect ? 1 : 0);

            LV_Info.InitFilters(m_L, Centres, true, null);

            LV_Info.EnableFilters = true;
            LV_Info.Sort(LV_Info.Columns["name"], System.ComponentModel.ListSortDirection.Ascending);

            // This runs after the sort, so the row index it keeps for scrolling matches the order
            // on screen.
            SetSelected(SelectedCentres);

            this.LV_Info.DefaultCellStyle.BackColor = Color.White;
            this.LV_Info.DefaultCellStyle.ForeColor = Color.Black;
            this.LV_Info.AlternatingRowsDefaultCellStyle.BackColor = Color.Linen;
            this.LV_Info.AlternatingRowsDefaultCellStyle.ForeColor = Color.Black;

            this.LV_Info.CheckAll += new GridFilter.SimpleEventHandler(LV_Info_CheckAll);
        }

        private void SetSelected(Dictionary<int, Object> SelectedCentres)
        {
            // Index of the first matching row, or -1 when none matches; it picks the row to scroll
            // to.
            Int32 iSelect = -1;
            if (SelectedCentres != null)
            {
                foreach (DataGridViewRow dr in this.LV_Info.Rows)
                    if (SelectedCentres.ContainsKey(((CarCentre)dr.Tag).Id))
                    {
                        if (iSelect == -1)
                            iSelect = dr.Index;
                        // Single mode highlights the first match and stops there; multi mode ticks
                        // every match.
                        if (!m_boMultiSelect)
                        {
                            dr.Selected = true;
                            break;
                        }
                        dr.Cells["select"].Value = true;
                    }
            }
            // The grid highlights a row by itself, and in multi mode the checkboxes must be the
            // only sign of a choice.
            if (m_boMultiSelect && this.LV_Info.SelectedRows.Count > 0)
                this.LV_Info.SelectedRows[0].Selected = false;

            if (iSelect != -1)
            {
                // If the scroll throws, the error is ignored; the marks stay in place and only the
                // scroll position is lost.
                try { LV_Info.FirstDisplayedScrollingRowIndex = iSelect; }
                catch (Exception) { }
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

        /// <summary>
        /// This handler keeps multi mode free of row highlight whenever the grid selects a row.
        /// </summary>
        private void LV_Info_SelectionChanged(object sender, EventArgs e)
        {
            if (m_boMultiSelect && this.LV_Info.SelectedRows.Count > 0)
                this.LV_Info.SelectedRows[0].Selected = false;
        }

        private void LV_Info_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // A header cell reports RowIndex -1 and is not a centre.
            if (e.RowIndex < 0) return;

            if (m_boMultiSelect)
            {
                DataGridViewCell cell = this.LV_Info.Rows[e.RowIndex].Cells["select"];
                // A click anywhere in the row flips its checkbox, for example true to false.
                cell.Value = !((Boolean)cell.Value);
            }
        }

        private void LV_Info_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0) return;

            // A double-click confirms only in single mode; in multi mode each click already
            // toggles the checkbox.
            if (this.m_boMultiSelect) return;

            if (this.ParentFunction != null)
                this.ParentFunction();
        }

        void LV_Info_CheckAll()
        {
            this.B_All_Click(null, null);
        }
    }
}

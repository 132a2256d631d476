/*
 * Lets the user pick customers from a filterable grid in one of two modes: tick the "select" cell
 * of several rows, or highlight a single row. Init must be called before use. It stores the
 * database, localizer and mode, loads the customers unless a list is supplied, sorts them by name,
 * and then marks the preselected ids through SetSelected. In multi-select, clicks toggle check
 * cells, the All and Nothing buttons set every cell, and the SelectionChanged handler keeps any
 * row from staying highlighted. In single-select, a double-click hands control to the host through
 * ParentFunction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Allemex.Utility;
using Common.Forms;
using static Common.SpedUtils;

namespace Common.Forms
{
    /// <summary>
    /// Customer pick-list with the same check-cell and highlight rules as the phone list, but
    /// without groups and without a SelectionChanged event.
    /// </summary>
    public class UC_CustomerList : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button B_Nothing;
        private System.Windows.Forms.Button B_All;
        public GridFilter LV_Info;
        /// <summary>
        /// Set by the host; it is invoked with no arguments on a double-click in single-select
        /// mode, and its return value is discarded.
        /// </summary>
        public ParentFunctionDelegate ParentFunction;
        private Localizer m_L;
        private CommonObjects.DB_CP m_DBCP;
        /// <summary>
        /// Decides whether the choice lives in the "select" check cells (true) or in the grid's one
        /// highlighted row (false); SetSelected and the grid handlers all branch on it.
        /// </summary>
        private bool m_boMultiSelect;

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
        /// The grid is read-only with MultiSelect off, so the user cannot edit check cells directly
        /// and at most one row can be highlighted; the click handlers and buttons change the cells
        /// in code.
        /// </summary>
        private void InitializeComponent()
        {
            this.LV_Info = new Common.Forms.GridFilter();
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

        public UC_CustomerList()
        {
            InitializeComponent();
            // Until a host assigns ParentFunction, a double-click does nothing.
            ParentFunction = null;
        }

        public delegate object ParentFunctionDelegate(params object[] pars);

        public void Init(CommonObjects.DB_CP DBCP, Localizer L, bool boMultiSelect, Dictionary<int, object> SelectedCustomers)
        {
            // Passing null for Customers makes the other overload load the customer list itself.
            Init(DBCP, L, boMultiSelect, SelectedCustomers, null);
        }
        /// <summary>
        /// With no Customers supplied, the list is loaded with -1 as its last argument. The grid's
        /// CheckAll event is routed to LV_Info_CheckAll.
        /// </summary>
        public void Init(CommonObjects.DB_CP DBCP, Localizer L, bool boMultiSelect, Dictionary<int, object> SelectedCustomers, SpedUtils.CCustomers Customers)
        {
            m_L = L;
            m_DBCP = DBCP;
            m_boMultiSelect = boMultiSelect;

            // The All and Nothing buttons only change check cells, which the single-select
            // handlers do not use, so the buttons are hidden in that mode.
            if (!m_boMultiSelect)
            {
                B_All.Visible = B_Nothing.Visible = false;
            }

            Localize();

            if (Customers == null)
            {
                Customers = new SpedUtils.CCustomers(m_DBCP, m_L, -1);
            }
            LV_Info.InitFilters(m_L, Customers, true, null);
            LV_Info.EnableFilters = true;

            // Sorting happens before SetSelected so the recorded row index matches the displayed
            // order.
            LV_Info.Sort(LV_Info.Columns["name"], System.ComponentModel.ListSortDirection.Ascending);
            SetSelected(SelectedCustomers);

            LV_Info.DefaultCellStyle.BackColor = System.Drawing.Color.White;
            LV_Info.DefaultCellStyle.ForeColor = System.Drawing.Color.Black;

            LV_Info.AlternatingRowsDefaultCellStyle.BackColor = System.Drawing.Color.Linen;
            LV_Info.AlternatingRowsDefaultCellStyle.ForeColor = System.Drawing.Color.Black;
            LV_Info.CheckAll += new GridFilter.SimpleEventHandler(LV_Info_CheckAll);
        }

        private void Localize()
        {
            B_All.Text = m_L.GetString(10029, B_All.Text);//"Vše";
            B_Nothing.Text = m_L.GetString(10030, B_Nothing.Text);//"Nic";
        }

        private void SetSelected(Dictionary<int, object> SelectedCustomers)
        {
            // Holds -1 until a row matches, and stays -1 on the select-all path or when nothing
            // matches, which skips the scrolling below. Example: with SelectedCustomers {5, 9} and
            // sorting placing Id 9 at index 2 and Id 5 at index 7, both rows are checked,
            // iFirstSelected becomes 2, and the grid scrolls to row 2.
            int iFirstSelected = -1;
            if (m_boMultiSelect)
            {
                // A null dictionary leaves every check cell as the grid loaded it.
                if (SelectedCustomers != null)
                {
                    // A dictionary holding only the key -1 checks every row through B_All_Click.
                    if ((SelectedCustomers.Count == 1) && (SelectedCustomers.ContainsKey(-1)))
                    {
                        B_All_Click(B_All, EventArgs.Empty);
                    }
                    else
                    {
                        foreach (DataGridViewRow dr in LV_Info.Rows)
                        {
                            // The cast requires every row's Tag to be a CCustomer.
                            if (SelectedCustomers.ContainsKey(((SpedUtils.CCustomer)dr.Tag).Id))
                            {
                                if (iFirstSelected == -1)
                                {
                                    iFirstSelected = dr.Index;
                                }
                                dr.Cells["select"].Value = true;
                            }
                        }
                    }
                }

                // Removes the grid's own highlight; in multi-select only the check cells carry the
                // choice.
                if (LV_Info.SelectedRows.Count > 0)
                {
                    LV_Info.SelectedRows[0].Selected = false;
                }
            }
            else
            {
                // With a null dictionary no row is highlighted by this method.
                if (SelectedCustomers != null)
                {
                    foreach (DataGridViewRow dr in LV_Info.Rows)
                    {
                        if (SelectedCustomers.ContainsKey(((SpedUtils.CCustomer)dr.Tag).Id))
                        {
                            if (iFirstSelected == -1)
                            {
                                iFirstSelected = dr.Index;
                            }
                            dr.Selected = true;
                            // Only the first match is highlighted, since the grid allows one
                            // selected row.
                            break;
                        }
                    }
                }
            }

            if (iFirstSelected != -1)
            {
                // A failed scroll is ignored; the selection already set still stands.
                try
                {
                    // Makes the first matched row the top visible row of the grid.
                    LV_Info.FirstDisplayedScrollingRowIndex = iFirstSelected;
                }
                catch (Exception ex)
                {

                }
            }
            // Re-applies the single highlight if it is no longer on the matched row after
            // scrolling.
            if ((!m_boMultiSelect) && (iFirstSelected != -1) && (!LV_Info.Rows[iFirstSelected].Selected))
            {
                LV_Info.Rows[iFirstSelected].Selected = true;
            }
        }

        /// <summary>
        /// Rows are checked only when the sender is non-null; calls with a null sender leave every
        /// row as it is.
        /// </summary>
        private void B_All_Click(object sender, EventArgs e)
        {
            if (sender != null)
            {
                foreach (DataGridViewRow dr in LV_Info.Rows)
                {
                    dr.Cells["select"].Value = true;
                }
            }
        }

        /// <summary>
        /// Only the button calls this, so it runs only in multi-select, where the button is
        /// visible.
        /// </summary>
        private void B_Nothing_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow dr in LV_Info.Rows)
            {
                dr.Cells["select"].Value = false;
            }
        }

        /// <summary>
        /// In multi-select any row highlight is removed at once.
        /// </summary>
        private void LV_Info_SelectionChanged(object sender, EventArgs e)
        {
            if (m_boMultiSelect && (LV_Info.SelectedRows.Count > 0))
            {
                LV_Info.SelectedRows[0].Selected = false;
            }
        }

        /// <summary>
        /// In multi-select a click toggles the row's "select" cell, which must hold a bool or the
        /// cast throws.
        /// </summary>
        private void LV_Info_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
            {
                return;
            }
            // In single-select a click does nothing here; the grid's own highlight marks the
            // choice.
            if (m_boMultiSelect)
            {
                DataGridViewCell dgvc = LV_Info.Rows[e.RowIndex].Cells["select"];
                // Because the grid is read-only, the value is flipped in code; clicking a checked
                // row unchecks it.
                dgvc.Value = !(bool)dgvc.Value;
            }
        }

        /// <summary>
        /// A double-click confirms through ParentFunction only in single-select mode.
        /// </summary>
        private void LV_Info_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A negative RowIndex means the header was double-clicked, which is not a choice.
            if (e.RowIndex < 0)
            {
                return;
            }

            if (m_boMultiSelect)
            {
                return;
            }

            if (ParentFunction != null)
            {
                // Called with no arguments; whatever it returns is ignored.
                ParentFunction();
            }
        }

        private void LV_Info_CheckAll()
        {
            B_All_Click(null, null);
        }

    }
}

/*
 * A user control that wraps a filterable order grid and must get Init before use. Init sets single
 * or multi-select mode, loads the default order set when no data is supplied, sorts by name and
 * restores a prior selection from a dictionary keyed by order ID. A "select" column mirrors the
 * row selection, kept in step by the SelectionChanged handler, which also writes a selected/total
 * count into the parent form's caption. IsChanged records selection edits for the host. In
 * single-select mode a double-click calls the host's ParentFunction. Reload refetches the orders
 * and keeps the current sort.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using static Common.CommonObjects;
using static Common.SpedUtils;

namespace Common.Forms
{
    public class UC_OrderList : UserControl
    {
        public delegate Object ParentFunctionDelegate(params Object[] pars);

        /// <summary>
        /// Set by the host after construction. While it is null, a double-click does nothing.
        /// </summary>
        public ParentFunctionDelegate ParentFunction;

        private Localizer m_L;
        private DB_CP m_DBCP;
        private bool m_boMultiSelect;
        /// <summary>
        /// Set true by the all/none buttons and by any selection change that leaves rows selected.
        /// Nothing in this control resets it after construction.
        /// </summary>
        public bool IsChanged;

        private Form m_ParentForm;
        /// <summary>
        /// Caption captured once in Init, so the count suffix is always appended to the original
        /// text instead of piling up.
        /// </summary>
        private String m_FormText;

        private System.ComponentModel.IContainer components;
        private Button B_Nothing;
        private Button B_All;
        public GridFilter LV_Info;
  
        public UC_OrderList()
        {
            InitializeComponent();
            ParentFunction = null;
            IsChanged = false;
        }

        /// <summary>
        /// ParentForm must not be null, because its Text is read here. Localization runs before the
        /// grid is filled, the default selection is then cleared, and the requested orders are
        /// reselected last.
        /// </summary>
        public void Init(DB_CP DBCP, Localizer L, GridFilter.IColumnDefinition Data, Dictionary<int, object> SelectedOrders, bool boMultiSelect, Form ParentForm)
        {
            m_L = L;
            m_DBCP = DBCP;
            m_boMultiSelect = boMultiSelect;
            m_ParentForm = ParentForm;
            m_FormText = ParentForm.Text;

            if (!m_boMultiSelect)
            {
                B_All.Visible = B_Nothing.Visible = false;
            }
            LV_Info.MultiSelect = boMultiSelect;
            Localize();
            if (Data == null)
            {
                // With no data source given, the default order set is loaded with both numeric
                // arguments at -1, the same call Reload uses.
                Data = new Orders(m_DBCP, m_L, -1, -1);
            }
            LV_Info.InitFilters(m_L, Data, true, null);
            LV_Info.EnableFilters = true;
            
            // Relies on InitFilters having created a column named "name".
            LV_Info.Sort(LV_Info.Columns["name"], System.ComponentModel.ListSortDirection.Ascending);
  
            LV_Info.DefaultCellStyle.BackColor = Color.White;
            LV_Info.DefaultCellStyle.ForeColor = Color.Black;
            LV_Info.AlternatingRowsDefaultCellStyle.BackColor = Color.Linen;
            LV_Info.AlternatingRowsDefaultCellStyle.ForeColor = Color.Black;
            LV_Info.CheckAll += new GridFilter.SimpleEventHandler(LV_Info_CheckAll);
            // Clears the row the grid selects on its own after filling, so only the restored
            // orders end up selected.
            if (LV_Info.SelectedRows.Count > 0)
            {
                LV_Info.SelectedRows[0].Selected = false;
            }
            SetSelected(SelectedOrders);
        }

        private void Localize()
        {
            B_All.Text = m_L.GetString(43126, B_All.Text);
            B_Nothing.Text = m_L.GetString(43127, B_Nothing.Text);
        }

        /// <summary>
        /// Dictionary keys are order IDs and values are ignored. In multi-select mode, null
        /// restores nothing and a lone key -1 selects every row. Any other dictionary selects each
        /// matching row. In single-select mode only the first matching row is selected. Example:
        /// keys {5, 9} over rows with IDs 3, 5 and 9 select rows 1 and 2 in multi-select mode, and
        /// only row 1 in single-select mode.
        /// </summary>
        private void SetSelected(Dictionary<int, object> SelectedOrders)
        {
            int FirstSelected = -1;
            if (m_boMultiSelect)
            {
                if (SelectedOrders == null)
                {
                    return;
                }
                else if (SelectedOrders.Count == 1 && SelectedOrders.ContainsKey(-1))
                {
                    // A null sender makes B_All_Click only select the rows. The select cells are
                    // then updated by LV_Info_SelectionChanged.
                    B_All_Click(null, null);
                }
                else
                {
                    foreach (DataGridViewRow Row in LV_Info.Rows)
                    {
                        if (SelectedOrders.ContainsKey(((OrderInfo)Row.Tag).ID))
                        {
                            if (FirstSelected == -1) FirstSelected = Row.Index;
                            Row.Cells["select"].Selected = true;
                        }
                    }
                }
            }
            else if (SelectedOrders != null)
            {
                foreach (DataGridViewRow Row in LV_Info.Rows)
                {
                    if (SelectedOrders.ContainsKey(((OrderInfo)Row.Tag).ID))
                    {
                        if (FirstSelected == -1)
                        {
                            FirstSelected = Row.Index;
                        }
                        Row.Selected = true;
                        break;
                    }
                }
            }
            if (FirstSelected != -1)
            {
                // A failure to scroll the first restored row into view is swallowed, and the
                // selection stays as set.
                try
                {
                    LV_Info.FirstDisplayedScrollingRowIndex = FirstSelected;
                }
                catch (Exception)
                {
                }
            }
            // In single-select mode the restored row is selected again if it is no longer selected
            // after the scroll.
            if (!m_boMultiSelect && FirstSelected != -1 && !LV_Info.Rows[FirstSelected].Selected)
            {
                LV_Info.Rows[FirstSelected].Selected = true;
            }
        }

        /// <summary>
        /// Always fetches a fresh default order set, whatever data Init was given. Sort column and
        /// direction are captured first and reapplied after the selection is restored. Any order
        /// other than Ascending, None included, maps to Descending.
        /// </summary>
        public void Reload(Dictionary<int, object> SelectedOrders)
        {
            DataGridViewColumn SortedColumn = LV_Info.SortedColumn;
            SortOrder SortOrder = LV_Info.SortOrder;
            Orders Orders = new Orders(m_DBCP, m_L, -1, -1);
            LV_Info.InitFilters(m_L, Orders, false, null);
            SetSelected(SelectedOrders);
            LV_Info.Sort(SortedColumn, SortOrder == SortOrder.Ascending ? System.ComponentModel.ListSortDirection.Ascending : System.ComponentModel.ListSortDirection.Descending);
        }

        private void B_All_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow Row in LV_Info.Rows)
            {
                // Only a real button click writes true into the select cells. Calls from code pass
                // null and leave that to the SelectionChanged handler.
                if (sender != null) Row.Cells["select"].Value = true;
                Row.Selected = true;
            }
            IsChanged = true;
        }

        private void B_Nothing_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow Row in LV_Info.Rows)
            {
                Row.Cells["select"].Value = false;
                Row.Selected = false;
            }
            IsChanged = true;
        }

        /// <summary>
        /// Each row's select value is set to whether its select cell is currently selected. The
        /// second pass over selected rows also flags IsChanged. With caption "Orders" and 3 of 40
        /// rows selected, the caption becomes "Orders (3/40)"; with none selected, only a trailing
        /// space is added.
        /// </summary>
        private void LV_Info_SelectionChanged(object sender, EventArgs e)
        {
            DataGridViewCell Cell;
            foreach (DataGridViewRow Row in LV_Info.Rows)
            {
                Cell = Row.Cells["select"];
                Cell.Value = Cell.Selected;
            }
            foreach (DataGridViewRow Row in LV_Info.SelectedRows)
            {
                Cell = Row.Cells["select"];
                Cell.Value = Cell.Selected;
                IsChanged = true;
            }
            // Show count of selected orders in the caption
            m_ParentForm.Text = m_FormText + " " + (LV_Info.SelectedRows.Count > 0 ? "(" + LV_Info.SelectedRows.Count.ToString() + "/" + LV_Info.Rows.Count.ToString() + ")" : "");
        }

        /// <summary>
        /// Clicks on the header row (index -1) and every double-click in multi-select mode are
        /// ignored. Otherwise the host callback is called with no arguments.
        /// </summary>
        private void LV_Info_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0) return;
            if (m_boMultiSelect) return;
            if (ParentFunction != null)
            {
                ParentFunction();
            }
        }

        /// <summary>
        /// The grid's CheckAll event is routed to the select-all logic with a null sender.
        /// </summary>
        private void LV_Info_CheckAll()
        {
            B_All_Click(null, null);
        }

        #region Component Designer generated code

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
            System.Windows.Forms.DataGridViewCellStyle alternatingRowStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle defaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.B_Nothing = new System.Windows.Forms.Button();
            this.B_All = new System.Windows.Forms.Button();
            this.LV_Info = new GridFilter();
            ((System.ComponentModel.ISupportInitialize)(this.LV_Info)).BeginInit();
            this.SuspendLayout();
            // 
            // B_Nothing
            // 
            this.B_Nothing.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.B_Nothing.Location = new System.Drawing.Point(89, 217);
            this.B_Nothing.Name = "B_Nothing";
            this.B_Nothing.Size = new System.Drawing.Size(75, 23);
            this.B_Nothing.TabIndex = 2;
            this.B_Nothing.Text = "zadne";
            this.B_Nothing.UseVisualStyleBackColor = true;
            this.B_Nothing.Click += new System.EventHandler(this.B_Nothing_Click);
            // 
            // B_All
            // 
            this.B_All.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.B_All.Location = new System.Drawing.Point(8, 217);
            this.B_All.Name = "B_All";
            this.B_All.Size = new System.Drawing.Size(75, 23);
            this.B_All.TabIndex = 1;
            this.B_All.Text = "vsechna";
            this.B_All.UseVisualStyleBackColor = true;
            this.B_All.Click += new System.EventHandler(this.B_All_Click);
            // 
            // LV_Info
            // 
            this.LV_Info.AllowUserToAddRows = false;
            this.LV_Info.AllowUserToDeleteRows = false;
            this.LV_Info.AllowUserToOrderColumns = true;
            this.LV_Info.AllowUserToResizeRows = false;
            alternatingRowStyle.BackColor = System.Drawing.Color.Linen;
            alternatingRowStyle.ForeColor = System.Drawing.Color.Black;
            this.LV_Info.AlternatingRowsDefaultCellStyle = alternatingRowStyle;
            this.LV_Info.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.LV_Info.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            defaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = System.Drawing.Color.White;
            defaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            defaultCellStyle.ForeColor = System.Drawing.Color.Black;
            defaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            defaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            defaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.LV_Info.DefaultCellStyle = defaultCellStyle;
            this.LV_Info.Location = new System.Drawing.Point(0, 0);
            this.LV_Info.Name = "LV_Info";
            this.LV_Info.ReadOnly = true;
            this.LV_Info.RowHeadersVisible = false;
            this.LV_Info.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.LV_Info.Size = new System.Drawing.Size(470, 209);
            this.LV_Info.TabIndex = 0;
            this.LV_Info.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.LV_Info_CellDoubleClick);
            this.LV_Info.SelectionChanged += new System.EventHandler(this.LV_Info_SelectionChanged);
            // 
            // UC_OrderList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.B_Nothing);
            this.Controls.Add(this.B_All);
            this.Controls.Add(this.LV_Info);
            this.Name = "UC_OrderList";
            this.Size = new System.Drawing.Size(470, 249);
            ((System.ComponentModel.ISupportInitialize)(this.LV_Info)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

    }
}

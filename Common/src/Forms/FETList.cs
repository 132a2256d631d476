/*
 * Shows rows from a column definition in a filtered grid dialog, and lets the caller add add,
 * edit, remove, preview, custom, info, right-click and tooltip behaviour through public delegate
 * fields. The caller constructs the form, assigns the delegates it needs and then shows it. The
 * Load handler reads those fields to decide which buttons appear, so they must be set before the
 * form loads. When an add or edit delegate returns true, ActLV refilters the grid and keeps the
 * scroll position, the sort and the selection. The title shows the visible row count against the
 * source's total and is rewritten whenever rows are added or removed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Common.Forms
{
    public partial class FETList : Form
    {
        /// <summary>
        /// Value in the first slot of an object array returned by ParentFunctionInfo; T2 means the
        /// third slot carries replacement text for the edit button.
        /// </summary>
        public enum RETURN_TYPE { T2 = 1 };

        /// <summary>
        /// Bit flags returned by ParentFunctionInfo. Each set bit disables one button, except
        /// ButtonEditChangeText, which asks for the edit button's text to be replaced; for example
        /// 0x5 disables add and remove.
        /// </summary>
        public enum FLAG
        {
            None = 0,
            ButtonAddDisable = 0x1,
            ButtonEditDisable = 0x2,
            ButtonRemoveDisable = 0x4,
            ButtonEditChangeText = 0x8,
            ButtonPreviewDisable = 0x10,
        }
        
        private Localizer m_L;
        private GridFilter.IColumnDefinition m_Data;
        /// <summary>
        /// Row index to select and scroll to on load; -1 means none.
        /// </summary>
        private int m_iRow;
        /// <summary>
        /// Title pattern where {0} is the visible row count and {1} is the source's total.
        /// </summary>
        private string m_sTitleFormat;
        /// <summary>
        /// When false, add and remove start disabled and ParentFunctionInfo is never consulted on
        /// selection changes.
        /// </summary>
        private bool m_boEdit;
        private GridFilter.COptions m_Options;
        public ParentDelegateAdd ParentFunctionAdd;
        public ParentDelegateEdit ParentFunctionEdit;
        public ParentDelegateRemove ParentFunctionRemove;
        public ParentDelegatePreview ParentFunctionPreview;
        public ParentDelegateCustom ParentFunctionCustom;
        public ParentDelegateInfo ParentFunctionInfo;
        public ParentDelegateCellMouseClick ParentFunctionCellMouseClick;
        public ParentDelegateCellMouseEnter ParentFunctionCellMouseEnter;

        /// <summary>
        /// Add and edit return true when the grid should be refreshed. The others receive the
        /// selected row's Tag, or the string "loc" when Load asks preview or custom for a message
        /// id.
        /// </summary>
        public delegate bool ParentDelegateAdd();
        public delegate bool ParentDelegateEdit(object pars);
        public delegate void ParentDelegateRemove(object pars);
        public delegate object ParentDelegatePreview(object pars);
        public delegate object ParentDelegateCustom(object pars);
        public delegate object ParentDelegateInfo(object pars);
        public delegate void ParentDelegateCellMouseClick(object pars);
        /// <summary>
        /// Returns tooltip text for the cell under the mouse, or null to leave the cell's tooltip
        /// as it is.
        /// </summary>
        public delegate string ParentDelegateCellMouseEnter(string ColumnName, object pars);

        public FETList(Localizer L, GridFilter.IColumnDefinition data, bool edit, int irow, int iTitleMsg, GridFilter.COptions options)
        {
            InitializeComponent();
            m_L = L;
            m_Data = data;
            m_boEdit = edit;
            m_iRow = irow;
            m_Options = options;
            ParentFunctionAdd = null;
            ParentFunctionEdit = null;
            ParentFunctionRemove = null;
            ParentFunctionPreview = null;
            ParentFunctionCustom = null;
            ParentFunctionInfo = null;
            ParentFunctionCellMouseClick = null;
            ParentFunctionCellMouseEnter = null;
            LV.AllowUserToResizeRows = false; // wrong computation in SharpDevelop when resizeable
            LV.RowTemplate.Height = 18; // <20 pod XP, <22 pod Vista/Win7
            L_Status.Text = string.Empty;
            // A localized title X becomes for example "X (12/40)" when 12 of 40 source rows are
            // shown.
            m_sTitleFormat = m_L.GetString(iTitleMsg, this.Text) + " ({0}/{1})";
            this.Text = string.Format(m_sTitleFormat, LV.Rows.Count, m_Data.RowCountAll);
            B_Add.Text = m_L.GetString(16031, B_Add.Text);
            B_Edit.Text = m_L.GetString(16035, B_Edit.Text);
            B_Remove.Text = m_L.GetString(16036, B_Remove.Text);
            B_Cancel.Text = m_L.GetString(10002, B_Cancel.Text);
            B_OK.Text = m_L.GetString(10000, B_OK.Text);
            // In read-only mode the edit button stays usable but gets a different localized label.
            if (!edit)
            {
                B_Add.Enabled = B_Remove.Enabled = false;
                B_Edit.Text = m_L.GetString(40010, B_Edit.Text);
            }
        }

        private void FSpedList_Load(object sender, EventArgs e)
        {
            // Buttons appear only for the delegates the caller assigned before the form was shown.
            B_Add.Visible = ParentFunctionAdd != null;
            B_Edit.Visible = ParentFunctionEdit != null;
            B_Remove.Visible = ParentFunctionRemove != null;
            if (ParentFunctionPreview != null)
            {
                B_Preview.Visible = true;
                // Preview and custom are called with "loc" here and must return an int message id
                // for their button label, because the result is cast to int.
                B_Preview.Text = m_L.GetString((int)ParentFunctionPreview("loc"), B_Preview.Text);
            }
            if (ParentFunctionCustom != null)
            {
                B_Custom.Visible = true;
                B_Custom.Text = m_L.GetString((int)ParentFunctionCustom("loc"), B_Custom.Text);
            }
            // The grid is filled only now, after the delegate fields have been read.
            LV.InitFilters(m_L, m_Data, true, m_Options);
            LV.EnableFilters = true;
            // The requested row is preselected only if it exists after filtering. Otherwise the
            // selection handler is run once by hand, so the buttons and the status still reflect
            // the initial state.
            if (m_iRow != -1 && LV.Rows.Count > m_iRow)
            {
                LV.Rows[m_iRow].Selected = true;
                // Setting the first displayed row can throw while the grid cannot scroll to it; a
                // failure loses only the scroll, not the selection.
                try
                {
                    LV.FirstDisplayedScrollingRowIndex = m_iRow;
                }
                catch (Exception)
                {
                }
            }
            else
            {
                LV_SelectionChanged(null, null);
            }
        }

        /// <summary>
        /// Povinna metoda pro aktualizaci LV (zicha pohled na stranku, ulozi i vybranou uroven v LV, a znovu obnovi)
        /// </summary>
        public void ActLV()
        {
            // The scroll position is saved before FilterAll changes the visible rows.
            int iOrdFor = LV.FirstDisplayedScrollingRowIndex;
            // FilterAll returns the index of the row to reselect, or -1.
            int iSel = LV.FilterAll();
            if (iOrdFor != -1)
            {
                try
                {
                    LV.FirstDisplayedScrollingRowIndex = iOrdFor;
                }
                catch (Exception)
                {
                }
            }
            // The row reference is taken before sorting, because the sort moves rows and the index
            // would then point at a different row.
            DataGridViewRow dgR = (iSel == -1 ? null : LV.Rows[iSel]);
            if (LV.SortedColumn != null)
            {
                // Reapplies the current sort column and direction so that refreshed rows land in
                // order.
                LV.Sort(LV.SortedColumn, LV.SortOrder == SortOrder.Ascending ? ListSortDirection.Ascending : ListSortDirection.Descending);
            }
            if (dgR != null)
            {
                // Clearing and then setting Selected raises a selection change even when the row
                // was already selected, so the button states and the status are recomputed.
                dgR.Selected = false;
                dgR.Selected = true;
            }
        }

        private void B_Add_Click(object sender, EventArgs e)
        {
            // The grid is refreshed only when the add delegate reports a change.
            if (ParentFunctionAdd != null && ParentFunctionAdd() == true)
            {
                ActLV();
            }
        }

        private void B_Edit_Click(object sender, EventArgs e)
        {
            // Edit needs exactly one selected row; that row's Tag is the object handed to the
            // caller.
            if (ParentFunctionEdit != null && LV.SelectedRows.Count == 1)
            {
                if (ParentFunctionEdit(LV.SelectedRows[0].Tag) == true)
                {
                    ActLV();
                }
            }
        }

        private void B_Remove_Click(object sender, EventArgs e)
        {
            if (LV.SelectedRows.Count != 1)
            {
                return;
            }
            // Confirmation defaults to No. The grid row is removed even when no remove delegate is
            // set, and only after the delegate has run.
            if (MessageBox.Show(m_L.GetString(10385, "opravdu smazat?"), "EchoTrack", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
            {
                return;
            }
            if (ParentFunctionRemove != null)
            {
                ParentFunctionRemove(LV.SelectedRows[0].Tag);
            }
            // The row is removed directly instead of through ActLV; this raises RowsRemoved, which
            // updates the title count.
            LV.Rows.Remove(LV.SelectedRows[0]);
        }

        private void B_Preview_Click(object sender, EventArgs e)
        {
            if (LV.SelectedRows.Count != 1)
            {
                return;
            }
            if (ParentFunctionPreview != null)
            {
                ParentFunctionPreview(LV.SelectedRows[0].Tag);
            }
        }

        private void B_Custom_Click(object sender, EventArgs e)
        {
            if (LV.SelectedRows.Count != 1)
            {
                return;
            }
            if (ParentFunctionCustom != null)
            {
                ParentFunctionCustom(LV.SelectedRows[0].Tag);
            }
        }

        /// <summary>
        /// Header double-clicks have row index -1 and do not close the dialog.
        /// </summary>
        private void LV_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                this.DialogResult = DialogResult.OK;
            }
        }

        private void B_OK_Click(object sender, EventArgs e)
        {
            if (LV.SelectedRows.Count == 1)
            {
                this.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Both row handlers rewrite the title with the current visible count; the total comes from
        /// the data source, so it changes only if the source changes.
        /// </summary>
        private void LV_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            this.Text = string.Format(m_sTitleFormat, LV.Rows.Count, m_Data.RowCountAll);
        }

        private void LV_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            this.Text = string.Format(m_sTitleFormat, LV.Rows.Count, m_Data.RowCountAll);
        }

        private void LV_SelectionChanged(object sender, EventArgs e)
        {
            // The edit text is reset first, so a label set by a previous row's T2 info does not
            // stay.
            B_Edit.Text = m_L.GetString(16035, B_Edit.Text);
            if (LV.SelectedRows.Count != 1)
            {
                return;
            }
            // A row with no Tag has nothing to act on, so edit and remove are disabled and the
            // info delegate is skipped.
            if (LV.SelectedRows[0].Tag == null) // prazdne, dummy 
            {
                B_Edit.Enabled = B_Remove.Enabled = false;
                return;
            }
            // Linear search for the source row that is the same reference as the selected Tag,
            // since != on object compares references. With 40 source rows and no match, i ends at
            // 40 and the status text is left unchanged.
            int i = 0;
            while (i < m_Data.RowCountAll && LV.SelectedRows[0].Tag != m_Data.Rows(i, null))
            {
                i++;
            }
            object o;
            if (i < m_Data.RowCountAll)
            {
                // A non-null StatusInfo value becomes the status text; a null keeps the previous
                // text.
                o = m_Data.Rows(i, "StatusInfo");
                if (o != null)
                {
                    L_Status.Text = (string)o;
                }
            }
            if (ParentFunctionInfo == null)
            {
                return;
            }
            // The info delegate is consulted only in edit mode.
            if (m_boEdit == true)
            {
                object r = ParentFunctionInfo(LV.SelectedRows[0].Tag);
                FLAG enb;
                // Info may return a bare FLAG, or an object array holding a type, flags and, for
                // T2, edit button text. For example {T2, ButtonEditChangeText |
                // ButtonRemoveDisable, "Open"} relabels edit and disables remove.
                if (r.GetType() == typeof(FLAG))
                {
                    enb = (FLAG)r;
                }
                else
                {
                    object[] ret = (object[])r;
                    RETURN_TYPE t = (RETURN_TYPE)ret[0];
                    enb = (FLAG)ret[1];
                    if (t == RETURN_TYPE.T2)
                    {
                        if ((enb & FLAG.ButtonEditChangeText) != 0)
                        {
                            B_Edit.Text = (string)ret[2];
                        }
                    }
                }
                // All four buttons are set from the flags each time, so a cleared bit re-enables a
                // button that was disabled for a previous row.
                B_Add.Enabled = ((enb & FLAG.ButtonAddDisable) == 0);
                B_Edit.Enabled = ((enb & FLAG.ButtonEditDisable) == 0);
                B_Remove.Enabled = ((enb & FLAG.ButtonRemoveDisable) == 0);
                B_Preview.Enabled = ((enb & FLAG.ButtonPreviewDisable) == 0);
            }
        }

        private void LV_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Only right clicks on a data row with a delegate assigned are passed on.
            if (e.Button != MouseButtons.Right)
            {
                return;
            }
            if (ParentFunctionCellMouseClick == null)
            {
                return;
            }
            // This local LV hides the field and is the grid that raised the event.
            DataGridView LV = (DataGridView)sender;
            if (e.RowIndex < 0 || e.RowIndex >= LV.Rows.Count)
            {
                return;
            }
            // Selecting the clicked cell moves the selection to the clicked row before the
            // delegate runs.
            if (e.ColumnIndex >= 0)
            {
                LV.Rows[e.RowIndex].Cells[e.ColumnIndex].Selected = true;
            }
            // The delegate receives an array holding this form, the pointer position in form
            // client coordinates and the row's Tag.
            ParentFunctionCellMouseClick(new object[] { this, this.PointToClient(Control.MousePosition), LV.Rows[e.RowIndex].Tag });
        }

        private void LV_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Header cells have negative indexes and get no tooltip.
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }
            string sTT = null;
            if (ParentFunctionCellMouseEnter != null)
            {
                sTT = ParentFunctionCellMouseEnter(LV.Columns[e.ColumnIndex].Name, LV.Rows[e.RowIndex].Tag);
            }
            // A null result leaves any earlier tooltip on the cell in place.
            if (sTT != null)
            {
                LV.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = sTT;
            }
        }

        private void LV_KeyDown(object sender, KeyEventArgs e)
        {
            // Home and End select the first or last row and make its first cell current. The key
            // is marked handled so the grid does not also apply its own Home or End move.
            if (e.KeyCode == Keys.Home)
            {
                e.SuppressKeyPress = true;
                if (LV.RowCount > 0)
                {
                    LV.Rows[0].Selected = true;
                    if (LV.ColumnCount > 0)
                    {
                        LV.CurrentCell = (LV.Rows[0].Cells[0]);
                    }
                }
            }
            else if (e.KeyCode == Keys.End)
            {
                e.SuppressKeyPress = true;
                if (LV.RowCount > 0)
                {
                    // The last row is RowCount - 1; with 25 rows, row 24 is selected.
                    LV.Rows[LV.RowCount - 1].Selected = true;
                    if (LV.ColumnCount > 0)
                    {
                        LV.CurrentCell = LV.Rows[LV.RowCount - 1].Cells[0];
                    }
                }
            }
        }
    }
}

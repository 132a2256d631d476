/*
 * Shows a filterable grid of cars, either as a single-selection list using row highlighting or as
 * a multi-selection list where a "select" cell in each row holds a tick. Init must run first: it
 * stores the database object and mode, loads or accepts the car collection, sorts by name, applies
 * the initial selection and builds the group and model menus. Tick changes from buttons, menus or
 * cell clicks recompute the menu check marks, set IsChanged and raise SelectionChanged, while
 * m_boStarting keeps most of these notifications quiet until Init finishes. A double-click in
 * single-select mode goes to the host through ParentFunction.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Common.Forms
{
    public partial class UC_CarList : UserControl
    {
        /// <summary>
        /// Callback type for the host; this control invokes it without arguments and ignores the
        /// result.
        /// </summary>
        public delegate object ParentFunctionDelegate(params object[] pars);

        private Localizer m_L;
        private CommonObjects.DB_CP m_DBCP;

        private bool m_boMultiSelect;
        /// <summary>
        /// True from construction until the end of Init; while set, the button and menu handlers
        /// and LV_Info_SelectionChanged do not raise SelectionChanged.
        /// </summary>
        private bool m_boStarting;
        /// <summary>
        /// Value passed to Init; only SettingsFlag reads it.
        /// </summary>
        private int m_iSettingsGroup;

        /// <summary>
        /// Built lazily by CheckGroup and CheckModel on their first run with the button visible,
        /// then reused; later runs only reset and recompute the check marks.
        /// </summary>
        private ContextMenuStrip m_GroupMenu;
        private ContextMenuStrip m_ModelMenu;

        /// <summary>
        /// Set to true by every tick change made through the buttons, menus or cell clicks; nothing
        /// in this class resets it after the constructor.
        /// </summary>
        public bool IsChanged;

        #region EVENTS

        /// <summary>
        /// Raised with no arguments. In multi-select mode it follows tick changes; in single-select
        /// mode it follows grid selection changes.
        /// </summary>
        public event GridFilter.SimpleEventHandler SelectionChanged;
        public ParentFunctionDelegate ParentFunction;

        #endregion

        #region PROPERTIES
        /// <summary>
        /// Multi-select mode counts the grid's SelectedItems dictionary, single-select mode counts
        /// highlighted rows.
        /// </summary>
        public int SelectedCount
        {
            get
            {
                if (m_boMultiSelect)
                    return LV_Info.SelectedItems.Count;
                else
                    return LV_Info.SelectedRows.Count;
            }
        }

        public CommonObjects.CarInfo SelectedFirst
        {
            get
            {
                // In multi-select mode this returns the first ticked row in current display order,
                // so the result depends on the sort, and the cast expects each select cell to hold
                // a bool. In single-select mode it returns a car only when exactly one row is
                // highlighted.
                if (m_boMultiSelect)
                {
                    foreach (DataGridViewRow aDGV_Row in LV_Info.Rows)
                        if ((bool)aDGV_Row.Cells["select"].Value)
                            return (CommonObjects.CarInfo)aDGV_Row.Tag;

                    return null;
                }
                else
                {
                    if (LV_Info.SelectedRows.Count != 1)
                        return null;

                    return (CommonObjects.CarInfo)LV_Info.SelectedRows[0].Tag;
                }
            }
        }

        /// <summary>
        /// Gives a bit that Init and Reload OR with the multi-select bit for the Cars query: group
        /// 2 in multi-select mode gives 1 | 4 = 5, and a group outside 1 to 3 adds nothing.
        /// </summary>
        private int SettingsFlag
        {
            get
            {
                switch (m_iSettingsGroup)
                {
                    case 1: return 2;
                    case 2: return 4;
                    case 3: return 8;
                    default: return 0;
                }
            }
        }

        #endregion

        public UC_CarList()
        {
            InitializeComponent();

            ParentFunction = null;

            m_GroupMenu = null;
            m_ModelMenu = null;

            IsChanged = false;

            m_boStarting = true;
        }

        /// <summary>
        /// Repeats the mode-dependent setup from Init; CheckGroup and CheckModel return at once
        /// while their button is not Visible, so calling them again here gives them another chance
        /// to run.
        /// </summary>
        private void UC_CarList_Load(object sender, EventArgs e)
        {
            if (!m_boMultiSelect)
            {
                B_All.Visible = B_Nothing.Visible = B_Model.Visible = B_Group.Visible = false;
            }
            if (m_boMultiSelect)
            {
                CheckGroup();
                CheckModel();
            }
        }

        public void Init(CommonObjects.DB_CP DBCP, Localizer L, bool boMultiSelect, Dictionary<int, object> SelectedCars, Dictionary<string, object> Phones, int iSettingsGroup)
        {
            Init(DBCP, L, boMultiSelect, SelectedCars, Phones, iSettingsGroup, null);
        }

        /// <summary>
        /// The order matters: the grid is sorted by name before SetSelected, so the row index it
        /// scrolls to is a sorted position, and the menus are built only after rows and ticks
        /// exist. SelectionChanged is raised once at the end, after m_boStarting is cleared.
        /// </summary>
        public void Init(CommonObjects.DB_CP DBCP, Localizer L, bool boMultiSelect, Dictionary<int, object> SelectedCars, Dictionary<string, object> Phones, int iSettingsGroup, CommonObjects.Cars Cars)
        {
            m_L = L;
            m_DBCP = DBCP;
            m_boMultiSelect = boMultiSelect;
            m_iSettingsGroup = iSettingsGroup;

            Localize();

            // Without a supplied collection, one is queried for the current user with the mode bit
            // and SettingsFlag.
            if (Cars == null)
                Cars = new CommonObjects.Cars(m_DBCP, m_DBCP.UserID, (m_boMultiSelect ? 1 : 0) | SettingsFlag);

            LV_Info.InitFilters(m_L, Cars, true, null);
            LV_Info.EnableFilters = true;

            LV_Info.Sort(LV_Info.Columns["name"], System.ComponentModel.ListSortDirection.Ascending);

            SetSelected(SelectedCars, Phones);

            if (m_boMultiSelect)
            {
                CheckGroup();
                CheckModel();
            }
            else
                B_All.Visible = B_Nothing.Visible = B_Model.Visible = B_Group.Visible = false;

            // Colours are reapplied after the grid is filled, with the same values the designer
            // sets.
            LV_Info.DefaultCellStyle.BackColor = Color.White;
            LV_Info.DefaultCellStyle.ForeColor = Color.Black;
            LV_Info.AlternatingRowsDefaultCellStyle.BackColor = Color.Linen;
            LV_Info.AlternatingRowsDefaultCellStyle.ForeColor = Color.Black;

            LV_Info.CheckAll += LV_Info_CheckAll;

            m_boStarting = false;
            if (SelectionChanged != null)
                SelectionChanged();
        }

        private void Localize()
        {
            B_All.Text = m_L.GetString(10029, B_All.Text);
            B_Nothing.Text = m_L.GetString(10030, B_Nothing.Text);
            B_Group.Text = m_L.GetString(10303, B_Group.Text);
            B_Model.Text = m_L.GetString(15005, B_Model.Text);
        }

        /// <summary>
        /// In multi-select mode rows are ticked by Id and then also by Phone, and iFirst is the
        /// index of the first match, taken from the Id pass when it found one; in single-select
        /// mode only the first row whose Id matches is highlighted. With the -1 shortcut iFirst
        /// stays -1, so no scrolling happens.
        /// </summary>
        private void SetSelected(Dictionary<int, object> SelectedCars, Dictionary<string, object> Phones)
        {
            int iFirst = -1;
            if (m_boMultiSelect)
            {
                if (SelectedCars != null)
                {
                    // A dictionary holding only the key -1 ticks every row instead of matching
                    // rows by Id.
                    if (SelectedCars.Count == 1 && SelectedCars.ContainsKey(-1))
                    {
                        foreach (DataGridViewRow aDGV_Row in LV_Info.Rows)
                            aDGV_Row.Cells["select"].Value = true;
                    }
                    else
                        foreach (DataGridViewRow aDGV_Row in LV_Info.Rows)
                            if (SelectedCars.ContainsKey(((CommonObjects.CarInfo)aDGV_Row.Tag).Id))
                            {
                                if (iFirst == -1)
                                    iFirst = aDGV_Row.Index;

                                aDGV_Row.Cells["select"].Value = true;
                            }
                }

                if (Phones != null)
                    foreach (DataGridViewRow aDGV_Row in LV_Info.Rows)
                        if (Phones.ContainsKey(((CommonObjects.CarInfo)aDGV_Row.Tag).Phone))
                        {
                            if (iFirst == -1)
                                iFirst = aDGV_Row.Index;

                            aDGV_Row.Cells["select"].Value = true;
                        }
                // Removes the grid's highlight, since in this mode only ticks express the
                // selection.
                if (LV_Info.SelectedRows.Count > 0)
                    LV_Info.SelectedRows[0].Selected = false;
            }
            else
                if (SelectedCars != null)
                foreach (DataGridViewRow aDGV_Row in LV_Info.Rows)
                    if (SelectedCars.ContainsKey(((CommonObjects.CarInfo)aDGV_Row.Tag).Id))
                    {
                        if (iFirst == -1)
                            iFirst = aDGV_Row.Index;

                        aDGV_Row.Selected = true;
                        break;
                    }

            if (iFirst != -1)
            {
                // Any exception from scrolling is swallowed so the selection step still completes.
                try { LV_Info.FirstDisplayedScrollingRowIndex = iFirst; }
                catch (Exception) { }
            }

            // Makes sure the matched row is still highlighted after the scroll.
            if (!m_boMultiSelect && iFirst != -1)
            {
                if (!LV_Info.Rows[iFirst].Selected)
                    LV_Info.Rows[iFirst].Selected = true;
            }
        }

        /// <summary>
        /// Rebuilds the car collection with the same query flags, reapplies the given selection,
        /// then restores the previous sort column; an Ascending order stays ascending and any other
        /// order becomes descending. The menus keep their cached items and no SelectionChanged is
        /// raised.
        /// </summary>
        public void Reload(Dictionary<int, object> SelectedCars, Dictionary<string, object> Phones)
        {
            DataGridViewColumn aSorted = LV_Info.SortedColumn;
            SortOrder enSortOrder = LV_Info.SortOrder;

            CommonObjects.Cars Cars = new CommonObjects.Cars(m_DBCP, m_DBCP.UserID, (m_boMultiSelect ? 1 : 0) | SettingsFlag);
            LV_Info.InitFilters(m_L, Cars, false, null);

            SetSelected(SelectedCars, Phones);

            LV_Info.Sort(aSorted, enSortOrder == SortOrder.Ascending ? System.ComponentModel.ListSortDirection.Ascending : System.ComponentModel.ListSortDirection.Descending);
        }

        /// <summary>
        /// On its first run this collects the distinct IdGroup values from the rows, naming each
        /// after the first car seen, and hides B_Group when fewer than two groups exist. Items are
        /// named by the group Id so later lookups by Id string find them. Later runs only clear all
        /// check marks before recomputing them.
        /// </summary>
        private void CheckGroup()
        {
            if (!B_Group.Visible)
                return;

            if (m_GroupMenu == null)
            {
                m_GroupMenu = new ContextMenuStrip();

                CommonObjects.CarInfo aCarInfo;

                Dictionary<int, string> dicGroups = new Dictionary<int, string>();
                foreach (DataGridViewRow aDGV_Row in LV_Info.Rows)
                {
                    aCarInfo = (CommonObjects.CarInfo)aDGV_Row.Tag;
                    if (!dicGroups.ContainsKey(aCarInfo.IdGroup))
                        dicGroups.Add(aCarInfo.IdGroup, aCarInfo.Group);
                }

                if (dicGroups.Count < 2)
                {
                    B_Group.Visible = false;
                    return;
                }

                List<CommonObjects.Simple> liSimples = new List<CommonObjects.Simple>();
                foreach (KeyValuePair<int, string> aKVP in dicGroups)
                    liSimples.Add(new CommonObjects.Simple(aKVP.Key, aKVP.Value));

                liSimples.Sort((x, y) => { return CommonObjects.SimpleCompareName(x, y); });

                foreach (CommonObjects.Simple aSimple in liSimples)
                {
                    m_GroupMenu.Items.Add(CommonMethods.CreateTSMenuItem(aSimple.Name, aSimple.Id.ToString(), MenuGroupHandler));
                    ((ToolStripMenuItem)m_GroupMenu.Items[aSimple.Id.ToString()]).CheckOnClick = true;
                }

                m_GroupMenu.Closing += CommonMethods.DropDown_Closing;
            }
            else
                foreach (ToolStripMenuItem tsMI in m_GroupMenu.Items)
                    tsMI.Checked = false;

            // A group is checked only if every one of its cars is selected: an unselected car
            // always writes false, while a selected one adds true only if no entry exists. For
            // group 5 with car A selected and car B not, the result is false in either order.
            Dictionary<int, bool> dicChecked = new Dictionary<int, bool>();

            Dictionary<int, object> dicSelected = LV_Info.SelectedItems;
            foreach (CommonObjects.CarInfo aCarInfo in (CommonObjects.Cars)LV_Info.Data)
            {
                if (!dicSelected.ContainsKey(aCarInfo.Id))
                    dicChecked[aCarInfo.IdGroup] = false;
                else
                    if (!dicChecked.ContainsKey(aCarInfo.IdGroup))
                        dicChecked.Add(aCarInfo.IdGroup, true);
            }

            // Groups with no entry, or with no matching item, stay unchecked from the reset above.
            foreach (KeyValuePair<int, bool> aKVP in dicChecked)
            {
                ToolStripMenuItem tsMI = m_GroupMenu.Items[aKVP.Key.ToString()] as ToolStripMenuItem;
                if (tsMI != null)
                    tsMI.Checked = aKVP.Value;
            }
        }

        /// <summary>
        /// Same procedure as CheckGroup, keyed by IdModel and labelled with BrandModel, except that
        /// the button stays visible even when only one model exists.
        /// </summary>
        private void CheckModel()
        {
            if (!B_Model.Visible)
                return;

            if (m_ModelMenu == null)
            {
                m_ModelMenu = new ContextMenuStrip();

                CommonObjects.CarInfo aCarInfo;

                Dictionary<int, string> dicModels = new Dictionary<int, string>();
                foreach (DataGridViewRow aDGV_Row in LV_Info.Rows)
                {
                    aCarInfo = (CommonObjects.CarInfo)aDGV_Row.Tag;
                    if (!dicModels.ContainsKey(aCarInfo.IdModel))
                        dicModels.Add(aCarInfo.IdModel, aCarInfo.BrandModel);
                }

                List<CommonObjects.Simple> liSimples = new List<CommonObjects.Simple>();
                foreach (KeyValuePair<int, string> aKVP in dicModels)
                    liSimples.Add(new CommonObjects.Simple(aKVP.Key, aKVP.Value));

                liSimples.Sort((x, y) => { return CommonObjects.SimpleCompareName(x, y); });

                foreach (CommonObjects.Simple aSimple in liSimples)
                {
                    m_ModelMenu.Items.Add(CommonMethods.CreateTSMenuItem(aSimple.Name, aSimple.Id.ToString(), MenuModelHandler));
                    ((ToolStripMenuItem)m_ModelMenu.Items[aSimple.Id.ToString()]).CheckOnClick = true;
                }

                m_ModelMenu.Closing += CommonMethods.DropDown_Closing;
            }
            else
                foreach (ToolStripMenuItem tsMI in m_ModelMenu.Items)
                    tsMI.Checked = false;

            Dictionary<int, bool> dicChecked = new Dictionary<int, bool>();

            Dictionary<int, object> dicSelected = LV_Info.SelectedItems;
            foreach (CommonObjects.CarInfo aCarInfo in (CommonObjects.Cars)LV_Info.Data)
            {
                if (!dicSelected.ContainsKey(aCarInfo.Id))
                    dicChecked[aCarInfo.IdModel] = false;
                else
                    if (!dicChecked.ContainsKey(aCarInfo.IdModel))
                        dicChecked.Add(aCarInfo.IdModel, true);
            }

            foreach (KeyValuePair<int, bool> aKVP in dicChecked)
            {
                ToolStripMenuItem tsMI = m_ModelMenu.Items[aKVP.Key.ToString()] as ToolStripMenuItem;
                if (tsMI != null)
                    tsMI.Checked = aKVP.Value;
            }
        }

        /// <summary>
        /// Ticks every row, refreshes both menus and reports the change unless Init is still
        /// running.
        /// </summary>
        private void B_All_Click(object sender, EventArgs e)
        {
            // With a null sender, no rows are ticked here; only the menus, IsChanged and the
            // notification run. LV_Info_CheckAll calls it this way.
            if (sender != null)
                foreach (DataGridViewRow aDGV_Row in LV_Info.Rows)
                    aDGV_Row.Cells["select"].Value = true;

            CheckGroup();
            CheckModel();

            IsChanged = true;
            if (!m_boStarting && SelectionChanged != null)
                SelectionChanged();
        }

        /// <summary>
        /// Unticks every row, then does the same bookkeeping as B_All_Click.
        /// </summary>
        private void B_Nothing_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow aDGV_Row in LV_Info.Rows)
                aDGV_Row.Cells["select"].Value = false;

            CheckGroup();
            CheckModel();

            IsChanged = true;
            if (!m_boStarting && SelectionChanged != null)
                SelectionChanged();
        }

        /// <summary>
        /// Opens the menu at the mouse pointer, converted to this control's coordinates; it relies
        /// on CheckGroup having built m_GroupMenu.
        /// </summary>
        private void B_Group_Click(object sender, EventArgs e)
        {
            m_GroupMenu.Show(this, PointToClient(System.Windows.Forms.Control.MousePosition));
        }

        /// <summary>
        /// CheckOnClick has already toggled the item before Click is raised, so its new Checked
        /// state is copied to every row of that group, found through the group Id stored in the
        /// item Name. Only the model menu is recomputed afterwards, since the clicked item already
        /// shows the group's new state.
        /// </summary>
        private void MenuGroupHandler(object sender, EventArgs e)
        {
            string strID = ((ToolStripMenuItem)sender).Name;
            if (strID == null)
                return;

            int iId = Convert.ToInt32(strID);

            CommonObjects.CarInfo aCarInfo;
            foreach (DataGridViewRow aDGV_Row in LV_Info.Rows)
            {
                aCarInfo = (CommonObjects.CarInfo)aDGV_Row.Tag;
                if (aCarInfo.IdGroup == iId)
                    aDGV_Row.Cells["select"].Value = ((ToolStripMenuItem)m_GroupMenu.Items[iId.ToString()]).Checked;
            }

            CheckModel();

            IsChanged = true;
            if (!m_boStarting && SelectionChanged != null)
                SelectionChanged();
        }

        private void B_Model_Click(object sender, EventArgs e)
        {
            m_ModelMenu.Show(this, PointToClient(System.Windows.Forms.Control.MousePosition));
        }

        /// <summary>
        /// Mirror of MenuGroupHandler for models; afterwards the group menu is recomputed instead.
        /// </summary>
        private void MenuModelHandler(object sender, EventArgs e)
        {
            string strID = ((ToolStripMenuItem)sender).Name;
            if (strID == null)
                return;

            int iId = Convert.ToInt32(strID);

            CommonObjects.CarInfo aCarInfo;
            foreach (DataGridViewRow aDGV_Row in LV_Info.Rows)
            {
                aCarInfo = (CommonObjects.CarInfo)aDGV_Row.Tag;
                if (aCarInfo.IdModel == iId)
                    aDGV_Row.Cells["select"].Value = ((ToolStripMenuItem)m_ModelMenu.Items[iId.ToString()]).Checked;
            }

            CheckGroup();

            IsChanged = true;
            if (!m_boStarting && SelectionChanged != null)
                SelectionChanged();
        }

        /// <summary>
        /// In multi-select mode any highlight is cleared at once, so a clicked row shows only its
        /// tick; in single-select mode the change is forwarded once Init has finished.
        /// </summary>
        private void LV_Info_SelectionChanged(object sender, EventArgs e)
        {
            if (m_boMultiSelect && LV_Info.SelectedRows.Count > 0)
                LV_Info.SelectedRows[0].Selected = false;

            if (!m_boStarting && !m_boMultiSelect && SelectionChanged != null)
                SelectionChanged();
        }

        /// <summary>
        /// RowIndex is -1 for the column header, which is ignored. In multi-select mode a click on
        /// any cell of a row toggles that row's tick, and this path raises SelectionChanged without
        /// checking m_boStarting.
        /// </summary>
        private void LV_Info_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
                return;
            
            if (m_boMultiSelect)
            {
                DataGridViewCell aDGV_Cell = LV_Info.Rows[e.RowIndex].Cells["select"];
                aDGV_Cell.Value = !((bool)aDGV_Cell.Value);
                
                CheckGroup();
                CheckModel();

                IsChanged = true;
                if (SelectionChanged != null)
                    SelectionChanged();
            }
        }

        /// <summary>
        /// Header and multi-select double-clicks are ignored; in single-select mode the host
        /// callback runs, if set, with no arguments.
        /// </summary>
        private void LV_Info_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
                return;
            
            if (m_boMultiSelect)
                return;
            
            if (ParentFunction != null)
                ParentFunction();
        }

        /// <summary>
        /// Handler for LV_Info.CheckAll, subscribed in Init; it passes a null sender to
        /// B_All_Click.
        /// </summary>
        private void LV_Info_CheckAll()
        {
            B_All_Click(null, null);
        }
    }
}

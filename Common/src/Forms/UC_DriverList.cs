/*
 * Shows the driver list in a filtered grid and lets the user pick one driver by highlighting a
 * row, or many by ticking each row's "select" cell. Init must be called after construction: it
 * loads drivers through CommonObjects.Drivers unless a list is passed in, applies the
 * preselection, and in single mode hides the bulk-selection buttons. In multi mode, a menu built
 * from the drivers' groups ticks or unticks whole groups, and CheckGroup keeps its check marks in
 * step with the selection. Changes are reported through the parameterless SelectionChanged event,
 * which m_boStarting holds back while Init runs, and Reload refreshes the rows while keeping the
 * current sort.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

namespace Common.Forms {
    public partial class UC_DriverList : UserControl {        
        private Localizer m_L;

        /// <summary>
        /// Called with no arguments when a data row is double-clicked in single-select mode; its
        /// return value is ignored.
        /// </summary>
        public ParentFunctionDelegate ParentFunction;
        public delegate object ParentFunctionDelegate(params object[] pars);

        private CommonObjects.DB_CP m_DBCP;        
        private bool m_boMultiSelect;
        /// <summary>
        /// True from construction until the end of Init. While it is set, the button and menu
        /// handlers and single-mode selection changes raise no SelectionChanged.
        /// </summary>
        private bool m_boStarting;
        /// <summary>
        /// The settings group given to Init. Values 2 and 3 add flag 4 or 8 to the driver query;
        /// any other value adds nothing.
        /// </summary>
        private int m_iSettingsGroup;



        /// <summary>
        /// Built by the first CheckGroup call that finds B_Group visible, then reused. Its items
        /// are named by group ID.
        /// </summary>
        private ContextMenuStrip m_GroupMenu;

        public int SelectedCount {
            get {
                // Multi mode counts the grid's SelectedItems, the collection that CheckGroup looks
                // up by driver ID; single mode counts highlighted grid rows.
                if (m_boMultiSelect) return LV_Info.SelectedItems.Count;
                else return LV_Info.SelectedRows.Count;
            }
        }

        public event Allemex.Utility.SortedDataGridView.SimpleEventHandler SelectionChanged;

        public UC_DriverList() {
            InitializeComponent();
            this.ParentFunction = null;
            this.m_GroupMenu = null;
            this.m_boStarting = true;
        }



        /// <summary>
        /// Hides the buttons in single mode or refreshes the group menu in multi mode.
        /// m_boMultiSelect still holds its default false if this runs before Init.
        /// </summary>
        private void UC_DriverList_Load(object sender, EventArgs e) {
            if (!this.m_boMultiSelect)
                this.B_All.Visible = this.B_Nothing.Visible = this.B_Group.Visible = false;
            if (this.m_boMultiSelect)
                this.CheckGroup();
        }

        #region inicializace
        public void Init(CommonObjects.DB_CP DBCP, Localizer L, bool boMultiSelect,        
        Dictionary<int, object> SelectedDrivers, Dictionary<string, object> Phones, int iSettingsGroup) {
            // Passing null for the list makes the full overload load the drivers itself.
            Init(DBCP, L, boMultiSelect, SelectedDrivers, Phones, iSettingsGroup, null);
        }

        public void Init(CommonObjects.DB_CP DBCP, Localizer L, bool boMultiSelect,        
            Dictionary<int, object> SelectedDrivers, Dictionary<string, object> Phones, int iSettingsGroup, CommonObjects.Drivers Drivers) {
            this.m_L = L;
            this.m_DBCP = DBCP;
            this.m_boMultiSelect = boMultiSelect;
            this.m_iSettingsGroup = iSettingsGroup;

            this.Localize();

            #region Nacteni dat a inicializace hlavniho listview
            // Turns the settings group into an extra query flag: 2 gives 4, 3 gives 8, anything
            // else 0. With multi-select and group 3 the flags come to 2 | 1 | 8 = 11.
            int iVlastnik = 0;
            switch (this.m_iSettingsGroup) {
                case 2:
                    iVlastnik = 4;
                    break;
                case 3:
                    iVlastnik = 8;
                    break;
            }

            // A supplied list skips the query, so the flags only matter when the list is built
            // here.
            if (Drivers == null)
                Drivers = new CommonObjects.Drivers(this.m_DBCP, this.m_DBCP.UserID, 2 | (this.m_boMultiSelect ? 1 : 0) | iVlastnik);
            // The rows must exist before they are sorted by the "name" column and before
            // SetSelected looks them up by driver ID or phone.
            this.LV_Info.InitFilters(m_L, Drivers, true, null);
            this.LV_Info.EnableFilters = true;
            this.LV_Info.Sort(this.LV_Info.Columns["name"], ListSortDirection.Ascending);
            this.SetSelected(SelectedDrivers, Phones);
            // CheckGroup runs after SetSelected so the menu check marks reflect the preselected
            // drivers.
            if (this.m_boMultiSelect)
                this.CheckGroup();
            else
                this.B_All.Visible = B_Nothing.Visible = B_Group.Visible = false;
            #endregion

            this.LV_Info.DefaultCellStyle.BackColor = System.Drawing.Color.White;
            this.LV_Info.DefaultCellStyle.ForeColor = System.Drawing.Color.Black;
            this.LV_Info.AlternatingRowsDefaultCellStyle.BackColor = System.Drawing.Color.Linen;
            this.LV_Info.AlternatingRowsDefaultCellStyle.ForeColor = System.Drawing.Color.Black;

            // The grid's CheckAll event is routed to B_All_Click with a null sender.
            this.LV_Info.CheckAll += new GridFilter.SimpleEventHandler(LV_Info_CheckAll);
            // The flag is cleared before the event fires, so the host is told about the initial
            // selection once.
            this.m_boStarting = false;
            if (this.SelectionChanged != null) {
                SelectionChanged();
            }
        }

        private void Localize() {
            this.B_All.Text = m_L.GetString(10029, this.B_All.Text);
            this.B_Nothing.Text = m_L.GetString(10030, this.B_Nothing.Text);
            this.B_Group.Text = m_L.GetString(10303, this.B_Group.Text);
        }
        #endregion

        #region Nastav oznacenePol
        /// <summary>
        /// Matches rows through the DriverInfo in each row's Tag: by ID against SelectedDrivers and
        /// by Phone against Phones. In multi mode every match in both dictionaries is ticked. In
        /// single mode only the first ID match is highlighted and Phones is ignored. The first
        /// matched row is scrolled into view.
        /// </summary>
        private void SetSelected(Dictionary<int, object> SelectedDrivers, Dictionary<string, object> Phones) {
            int iRowIndex = -1;
            if (this.m_boMultiSelect) {
                if (SelectedDrivers != null) {
                    // A dictionary holding only key -1 ticks every row through B_All_Click
                    // instead of being matched against IDs.
                    if (SelectedDrivers.Count == 1 && SelectedDrivers.ContainsKey(-1)) {
                        B_All_Click(B_All, EventArgs.Empty);
                    } else {
                        foreach (DataGridViewRow row in this.LV_Info.Rows) {
                            if (SelectedDrivers.ContainsKey(((CommonObjects.DriverInfo)row.Tag).ID)) {
                                if (iRowIndex == -1) iRowIndex = row.Index;
                                row.Cells["select"].Value = true;
                            }
                        }
                    }
                }
                if (Phones != null) {
                    foreach (DataGridViewRow row in this.LV_Info.Rows) {
                        if (Phones.ContainsKey(((CommonObjects.DriverInfo)row.Tag).Phone)) {
                            if (iRowIndex == -1) iRowIndex = row.Index;
                            row.Cells["select"].Value = true;
                        }
                    }
                }
                // In multi mode a choice is shown only by ticks, so the grid's own row highlight
                // is removed.
                if (this.LV_Info.SelectedRows.Count > 0) this.LV_Info.SelectedRows[0].Selected = false;
            } else {
                if (SelectedDrivers != null) {
                    foreach (DataGridViewRow row in this.LV_Info.Rows) {
                        if (SelectedDrivers.ContainsKey(((CommonObjects.DriverInfo)row.Tag).ID)) {
                            if (iRowIndex == -1) iRowIndex = row.Index;
                            row.Selected = true;
                            break;
                        }
                    }
                }
            }
            if (iRowIndex != -1) {
                try {
                    // Setting the first displayed row can throw; the exception is swallowed and
                    // only the scroll is skipped.
                    this.LV_Info.FirstDisplayedScrollingRowIndex = iRowIndex;
                } catch (Exception) {
                }
            }
            // In single mode, makes sure the matched row is still highlighted after the scroll.
            if (!m_boMultiSelect && iRowIndex != -1 && !LV_Info.Rows[iRowIndex].Selected) LV_Info.Rows[iRowIndex].Selected = true;
        }

        public void Reload(Dictionary<int, object> SelectedCars, Dictionary<string, object> Phones) {
            DataGridViewColumn oldSortCol = this.LV_Info.SortedColumn;
            SortOrder sortOrder = this.LV_Info.SortOrder;
            // Builds the same flags as Init. The parameter is named SelectedCars but is matched
            // against driver IDs just like SelectedDrivers.
            CommonObjects.Drivers Drivers = new CommonObjects.Drivers(this.m_DBCP, this.m_DBCP.UserID, 2 | (this.m_boMultiSelect ? 1 : 0) | (this.m_iSettingsGroup == 2 ? 4 : 0) | (this.m_iSettingsGroup == 3 ? 8 : 0));
            this.LV_Info.InitFilters(this.m_L, Drivers, false, null);
            this.SetSelected(SelectedCars, Phones);
            // Restores the earlier sort column. Any order other than Ascending, including no
            // order, sorts descending.
            this.LV_Info.Sort(oldSortCol, sortOrder == SortOrder.Ascending ? ListSortDirection.Ascending : ListSortDirection.Descending);
        }

        /// <summary>
        /// Does nothing while B_Group is not visible, which includes single mode and lists with
        /// fewer than two groups.
        /// </summary>
        private void CheckGroup() {
            if (!this.B_Group.Visible) return;

            if (this.m_GroupMenu == null) { // vybudovani nabidky
                this.m_GroupMenu = new ContextMenuStrip();
                CommonObjects.DriverInfo info;
                // predpriprava polozek
                Dictionary<int, string> Groups = new Dictionary<int, string>();
                foreach (DataGridViewRow row in this.LV_Info.Rows) {
                    info = ((CommonObjects.DriverInfo)(row.Tag));
                    if (!Groups.ContainsKey(info.IdGroup)) Groups.Add(info.IdGroup, info.Group);                    
                }
                // With fewer than two distinct groups the group menu adds nothing, so the button
                // is hidden. The empty menu object is kept, and later calls stop at the visibility
                // check.
                if (Groups.Count < 2) {
                    // disable group button
                    this.B_Group.Visible = false;
                    return;
                }
                List<CommonObjects.Simple> lGroups = new List<CommonObjects.Simple>();
                foreach (KeyValuePair<int, string> kv in Groups) {
                    lGroups.Add(new CommonObjects.Simple(kv.Key, kv.Value));
                }
                lGroups.Sort(CommonObjects.SimpleCompareName); // serad polozky v menu
                foreach (CommonObjects.Simple s in lGroups) {
                    // Each item is named with its group ID so that MenuGroupHandler and the
                    // check-mark pass below can find it by key.
                    this.m_GroupMenu.Items.Add(
                        CommonMethods.CreateTSMenuItem(s.Name, s.Id.ToString(), MenuGroupHandler));
                    ((ToolStripMenuItem)(this.m_GroupMenu.Items[s.Id.ToString()])).CheckOnClick = true;
                }
                this.m_GroupMenu.Closing += new ToolStripDropDownClosingEventHandler(CommonMethods.DropDown_Closing);
            } else {
                // The menu already exists, so all marks are cleared before they are worked out
                // again.
                foreach (ToolStripMenuItem tsi in this.m_GroupMenu.Items) tsi.Checked = false;
            }

            // stanoveni prvku
            Dictionary<int, bool> Checked = new Dictionary<int, bool>();
            // A group is checked only when every one of its drivers is in SelectedItems. An
            // unselected driver forces false, and a selected one adds true only if nothing is
            // recorded yet. For a group with driver A selected and driver B not, the result is
            // false in either order.
            Dictionary<int, object> sel = this.LV_Info.SelectedItems;
            foreach (CommonObjects.DriverInfo info in (CommonObjects.Drivers)(this.LV_Info.Data)) {
                if (!sel.ContainsKey(info.ID)) Checked[info.IdGroup] = false;
                else {
                    if (!Checked.ContainsKey(info.IdGroup)) Checked.Add(info.IdGroup, true);                    
                }
            }
            foreach (KeyValuePair<int, bool> kv in Checked) {
                ToolStripMenuItem tsi = this.m_GroupMenu.Items[kv.Key.ToString()] as ToolStripMenuItem;
                // Groups that have no menu item are skipped by the null check.
                if (tsi != null) tsi.Checked = kv.Value;
            }
        }
        #endregion

        #region handler tlacitek
        private void B_All_Click(object sender, EventArgs e) {
            // A null sender comes from the grid's CheckAll event, which has already ticked the
            // rows, so only the group menu and the notification run.
            if (sender != null) {
                foreach (DataGridViewRow row in this.LV_Info.Rows)
                    row.Cells["select"].Value = true;
            }
            this.CheckGroup();
            // m_boStarting holds back the event when SetSelected ticks every row during Init.
            if (!m_boStarting && this.SelectionChanged != null)
                this.SelectionChanged();
        }

        /// <summary>
        /// Unticks every row, refreshes the group marks, and notifies only outside Init.
        /// </summary>
        private void B_Nothing_Click(object sender, EventArgs e) {
            foreach (DataGridViewRow row in this.LV_Info.Rows)
                row.Cells["select"].Value = false;
            this.CheckGroup();
            if (!m_boStarting && this.SelectionChanged != null)
                this.SelectionChanged();
        }

        private void B_Group_Click(object sender, EventArgs e) {
            // Opens the group menu at the current mouse position, converted to this control's
            // coordinates.
            this.m_GroupMenu.Show(this, this.PointToClient(Control.MousePosition));
        }

        // ToolStripMenuItem handler - vyber skupiny vozidel
        private void MenuGroupHandler(object sender, EventArgs e) {
            // Item names are group IDs, so the name parses back to the group number. Every row of
            // that group is then ticked or unticked to match the item's current check state.
            string name = ((ToolStripMenuItem)sender).Name;
            if (name == null) return;
            int iGroup = Convert.ToInt32(name);
            CommonObjects.DriverInfo info;
            foreach (DataGridViewRow row in this.LV_Info.Rows) {
                info = ((CommonObjects.DriverInfo)(row.Tag));
                if (info.IdGroup == iGroup)
                    row.Cells["select"].Value = ((ToolStripMenuItem)this.m_GroupMenu.Items[iGroup.ToString()]).Checked;
            }
            if (!this.m_boStarting && this.SelectionChanged != null)
                this.SelectionChanged();
        }
        #endregion


        /// <summary>
        /// In multi mode any row highlight is removed at once, because only ticks count. The event
        /// is raised here only in single mode and only after Init.
        /// </summary>
        private void LV_Info_SelectionChanged(object sender, EventArgs e) {
            if (this.m_boMultiSelect) {
                if (this.LV_Info.SelectedRows.Count > 0)
                    this.LV_Info.SelectedRows[0].Selected = false;
            }
            if (!this.m_boStarting && !this.m_boMultiSelect && this.SelectionChanged != null)
                    this.SelectionChanged();
        }

        /// <summary>
        /// In multi mode, a click on any cell of a data row flips that row's tick, refreshes the
        /// group marks and notifies, even while m_boStarting is set. Header clicks have RowIndex -1
        /// and are ignored.
        /// </summary>
        private void LV_Info_CellClick(object sender, DataGridViewCellEventArgs e) {
            if (e.RowIndex < 0) return;
            if (this.m_boMultiSelect) {
                DataGridViewCell cell = this.LV_Info.Rows[e.RowIndex].Cells["select"];
                cell.Value = !((bool)(cell.Value));
                this.CheckGroup();
                if (this.SelectionChanged != null)
                    this.SelectionChanged();
            }
        }

        /// <summary>
        /// In single mode, double-clicking a data row hands control to ParentFunction.
        /// </summary>
        private void LV_Info_CellDoubleClick(object sender, DataGridViewCellEventArgs e) {
            if (e.RowIndex < 0) return;
            if (this.m_boMultiSelect) return;
            if (this.ParentFunction != null) {
                this.ParentFunction();
            }
        }

        /// <summary>
        /// The null sender tells B_All_Click that the grid has already ticked the rows.
        /// </summary>
        private void LV_Info_CheckAll() {
            this.B_All_Click(null, null);
        }

    }
}

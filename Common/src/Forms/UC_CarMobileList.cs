/*
 * A WinForms user control that lists car mobile records in a filterable grid and lets the caller
 * pick one record or, in multi-select mode, tick several through the grid's "select" column. Init
 * must run before anything else: it stores the database and localizer, loads the list (or takes a
 * supplied one), sorts it by name and restores the given selection through SetSelected. Reload
 * later fetches the list again with the same flags and keeps the current sort. In multi-select
 * mode the All, Nothing and group controls change the ticks, and CheckGroup keeps each group's
 * menu check in step with the selection. Changes are reported through SelectionChanged, and a
 * double-click in single-select mode calls ParentFunction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using Allemex.Utility;
using static Common.CommonObjects;

namespace Common.Forms
{
    public class UC_CarMobileList : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button B_Nothing;
        private System.Windows.Forms.Button B_All;
        public GridFilter LV_Info;
        private Button B_Group;
        /// <summary>
        /// Called with no arguments by a double-click on a row, and only in single-select mode.
        /// </summary>
        public ParentFunctionDelegate ParentFunction;
        private Localizer m_L;
        private DB_CP m_DBCP;
        /// <summary>
        /// Chooses between checkbox ticking (true) and plain row selection (false), and decides
        /// which buttons and handlers are active.
        /// </summary>
        private bool m_boMultiSelect;
        /// <summary>
        /// When true, B_All_Click, B_Nothing_Click and the grid's SelectionChanged handler do not
        /// raise SelectionChanged.
        /// </summary>
        private bool m_boStarting;
        private int m_iSettingsGroup;
        /// <summary>
        /// Built on the first CheckGroup call, with one checkable item per group, named by group id
        /// so CheckGroup and MenuGroupHandler can look items up by that id.
        /// </summary>
        private ContextMenuStrip m_GroupMenu;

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
            this.LV_Info = new Common.Forms.GridFilter();
            this.B_Nothing = new System.Windows.Forms.Button();
            this.B_All = new System.Windows.Forms.Button();
            this.B_Group = new Button();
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
            this.LV_Info.TabIndex = 0;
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
            this.B_Nothing.TabIndex = 2;
            this.B_Nothing.Text = "zadny";
            this.B_Nothing.UseVisualStyleBackColor = true;
            this.B_Nothing.Click += new System.EventHandler(this.B_Nothing_Click);
            // 
            // B_All
            // 
            this.B_All.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.B_All.Location = new System.Drawing.Point(3, 226);
            this.B_All.Name = "B_All";
            this.B_All.Size = new System.Drawing.Size(75, 23);
            this.B_All.TabIndex = 1;
            this.B_All.Text = "vsechny";
            this.B_All.UseVisualStyleBackColor = true;
            this.B_All.Click += new System.EventHandler(this.B_All_Click);
            // 
            // B_Group
            // 
            this.B_Group.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.B_Group.Location = new System.Drawing.Point(165, 226);
            this.B_Group.Name = "B_Group";
            this.B_Group.Size = new System.Drawing.Size(75, 23);
            this.B_Group.TabIndex = 3;
            this.B_Group.Text = "skupina";
            this.B_Group.UseVisualStyleBackColor = true;
            this.B_Group.Click += new EventHandler(this.B_Group_Click);
            // 
            // UC_CarMobileList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.B_Group);
            this.Controls.Add(this.B_Nothing);
            this.Controls.Add(this.B_All);
            this.Controls.Add(this.LV_Info);
            this.Name = "UC_CarMobileList";
            this.Size = new System.Drawing.Size(470, 252);
            ((System.ComponentModel.ISupportInitialize)(this.LV_Info)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// In multi-select mode the count comes from the grid's SelectedItems, because rows are
        /// ticked rather than highlighted; otherwise it is the number of highlighted rows.
        /// </summary>
        public int SelectedCount
        {
            get
            {
                if (m_boMultiSelect)
                {
                    return LV_Info.SelectedItems.Count;
                }
                else
                {
                    return LV_Info.SelectedRows.Count;
                }
            }
        }

        public event SortedDataGridView.SimpleEventHandler SelectionChanged;

        public UC_CarMobileList()
        {
            InitializeComponent();
            ParentFunction = null;
            m_GroupMenu = null;
            m_boStarting = false;
        }

        public delegate object ParentFunctionDelegate(params object[] pars);

        private void UC_CarMobileList_Load(object sender, EventArgs e)
        {
            if (!m_boMultiSelect)
            {
                B_All.Visible = B_Nothing.Visible = B_Group.Visible = false;
            }

            if (m_boMultiSelect)
            {
                CheckGroup();
            }
        }

        public void Init(DB_CP DBCP, Localizer L, bool boMultiSelect, Dictionary<int, object> SelectedCarMobiles, Dictionary<string, object> Phones, int iSettingsGroup)
        {
            Init(DBCP, L, boMultiSelect, SelectedCarMobiles, Phones, iSettingsGroup, null);
        }

        /// <summary>
        /// Passing a ready CarMobiles list skips the database query; with null, a list is loaded
        /// for the current user with flags built from the selection mode and settings group.
        /// </summary>
        public void Init(DB_CP DBCP, Localizer L, bool boMultiSelect, Dictionary<int, object> SelectedCarMobiles, Dictionary<string, object> Phones, int iSettingsGroup, CarMobiles CarMobiles)
        {
            m_L = L;
            m_DBCP = DBCP;
            m_boMultiSelect = boMultiSelect;
            m_iSettingsGroup = iSettingsGroup;

            Localize();

            // Bit 2 is always set, bit 1 in multi-select mode, and settings group 2 or 3 adds 4 or
            // 8; for example, multi-select with group 3 gives 2|1|8 = 11.
            int iFlags = 2 | (m_boMultiSelect ? 1 : 0);
            switch (m_iSettingsGroup)
            {
                case 2: iFlags |= 4; break;
                case 3: iFlags |= 8; break;
            }

            if (CarMobiles == null)
            {
                CarMobiles = new CarMobiles(m_DBCP, m_DBCP.UserID, iFlags);
            }

            LV_Info.InitFilters(m_L, CarMobiles, true, null);
            LV_Info.EnableFilters = true;

            // The initial sort must come before SetSelected, because SetSelected records the
            // display index of the first match to scroll to it.
            LV_Info.Sort(LV_Info.Columns["name"], System.ComponentModel.ListSortDirection.Ascending);
            SetSelected(SelectedCarMobiles, Phones);

            if (m_boMultiSelect)
            {
                CheckGroup();
            }
            else
            {
                B_All.Visible = B_Nothing.Visible = B_Group.Visible = false;
            }

            LV_Info.DefaultCellStyle.BackColor = Color.White;
            LV_Info.DefaultCellStyle.ForeColor = Color.Black;

            LV_Info.AlternatingRowsDefaultCellStyle.BackColor = Color.Linen;
            LV_Info.AlternatingRowsDefaultCellStyle.ForeColor = Color.Black;

            m_boStarting = false;
            B_Group.Visible = false;

            // Raised once at the end so the host sees the restored selection.
            if (SelectionChanged != null)
                SelectionChanged();
        }

        private void Localize()
        {
            // Each text is looked up by a numeric key, and the current designer text is passed
            // along with that key.
            B_All.Text = m_L.GetString(43796, B_All.Text);//"Vše";
            B_Nothing.Text = m_L.GetString(43797, B_Nothing.Text);//"Nic";
            B_Group.Text = m_L.GetString(10303, B_Group.Text);
        }

        /// <summary>
        /// In multi-select mode, a dictionary holding only the key -1 means "tick everything" and
        /// goes through B_All_Click. Otherwise rows whose record Id is a key get ticked, and so do
        /// rows whose Phone is a key in Phones. In single-select mode only the first row with a
        /// matching Id is highlighted. Either way, the first matched row is scrolled into view.
        /// </summary>
        private void SetSelected(Dictionary<int, object> SelectedDrivers, Dictionary<string, object> Phones)
        {
            int iFirstSelected = -1;
            if (m_boMultiSelect)
            {
                if (SelectedDrivers != null)
                {
                    if ((SelectedDrivers.Count == 1) && (SelectedDrivers.ContainsKey(-1)))
                    {
                        B_All_Click(null, null);
                    }
                    else
                    {
                        foreach (DataGridViewRow dr in LV_Info.Rows)
                        {
                            if (SelectedDrivers.ContainsKey(((CarMobile)dr.Tag).Id))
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

                if (Phones != null)
                {
                    foreach (DataGridViewRow dr in LV_Info.Rows)
                    {
                        if (Phones.ContainsKey(((CarMobile)dr.Tag).Phone))
                        {
                            if (iFirstSelected == -1)
                            {
                                iFirstSelected = dr.Index;
                            }
                            dr.Cells["select"].Value = true;
                        }
                    }
                }

                // In multi-select mode the highlighted row carries no meaning, so the one the grid
                // highlights by default is cleared.
                if (LV_Info.SelectedRows.Count > 0)
                {
                    LV_Info.SelectedRows[0].Selected = false;
                }
            }
            else
            {
                if (SelectedDrivers != null)
                {
                    foreach (DataGridViewRow dr in LV_Info.Rows)
                    {
                        if (SelectedDrivers.ContainsKey(((CarMobile)dr.Tag).Id))
                        {
                            if (iFirstSelected == -1)
                            {
                                iFirstSelected = dr.Index;
                            }
                            dr.Selected = true;
                            // Single-select mode stops at the first match, so only one row ends up
                            // selected.
                            break;
                        }
                    }
                }
            }

            if (iFirstSelected != -1)
            {
                try
                {
                    LV_Info.FirstDisplayedScrollingRowIndex = iFirstSelected;
                }
                catch (Exception ex)
                {

                }
            }
            // Scrolling can move the selection, so the first match is highlighted again if it lost
            // it.
            if ((!m_boMultiSelect) && (iFirstSelected != -1) && (!LV_Info.Rows[iFirstSelected].Selected))
            {
                LV_Info.Rows[iFirstSelected].Selected = true;
            }
        }

        /// <summary>
        /// The sorted column and direction are read before the grid is refilled and applied
        /// afterwards. Any order other than Ascending is restored as Descending.
        /// </summary>
        public void Reload(Dictionary<int, object> SelectedCars, Dictionary<string, object> Phones)
        {
            DataGridViewColumn oldDataGridViewColumnSorted = LV_Info.SortedColumn;
            SortOrder oldSortOrder = LV_Info.SortOrder;
            CarMobiles CarMobiles = new CarMobiles(m_DBCP, m_DBCP.UserID, 2 | (m_boMultiSelect ? 1 : 0) | (m_iSettingsGroup == 2 ? 4 : 0) | (m_iSettingsGroup == 3 ? 8 : 0));
            LV_Info.InitFilters(m_L, CarMobiles, false, null);
            SetSelected(SelectedCars, Phones);
            LV_Info.Sort(oldDataGridViewColumnSorted, (oldSortOrder == SortOrder.Ascending ? System.ComponentModel.ListSortDirection.Ascending : System.ComponentModel.ListSortDirection.Descending));
        }

        /// <summary>
        /// Does nothing while the group button is hidden. When building the menu for the first
        /// time, it hides the button if the rows hold fewer than two distinct groups. On later
        /// calls it clears every check and then recomputes them.
        /// </summary>
        private void CheckGroup()
        {
            if (!B_Group.Visible)
            {
                return;
            }
            if (m_GroupMenu == null)
            {
                m_GroupMenu = new ContextMenuStrip();
                CarMobile CM;
                Dictionary<int, string> Groups = new Dictionary<int, string>();
                foreach (DataGridViewRow dr in LV_Info.Rows)
                {
                    CM = (CarMobile)dr.Tag;
                    if (!Groups.ContainsKey(CM.IdGroup))
                    {
                        Groups.Add(CM.IdGroup, CM.Group);
                    }
                }

                if (Groups.Count < 2)
                {
                    B_Group.Visible = false;
                    return;
                }

                List<CommonObjects.Simple> SortedGroups = new List<CommonObjects.Simple>();
                foreach (KeyValuePair<int, string> kv in Groups)
                {
                    SortedGroups.Add(new CommonObjects.Simple(kv.Key, kv.Value));
                }

                // Menu items are ordered by group name, not by id.
                SortedGroups.Sort(CommonObjects.SimpleCompareName);

                foreach (CommonObjects.Simple s in SortedGroups)
                {
                    m_GroupMenu.Items.Add(CommonMethods.CreateTSMenuItem(s.Name, s.Id.ToString(), MenuGroupHandler));
                    ((ToolStripMenuItem)m_GroupMenu.Items[s.Id.ToString()]).CheckOnClick = true;
                }

                m_GroupMenu.Closing += new ToolStripDropDownClosingEventHandler(CommonMethods.DropDown_Closing);
            }
            else
            {
                foreach (ToolStripMenuItem tsi in m_GroupMenu.Items)
                {
                    tsi.Checked = false;
                }
            }

            // A group is checked only when every record in it is selected. For example, group 5
            // with records 1 and 2 and only 1 selected: record 1 adds true, then record 2
            // overwrites it with false. A later selected record only adds true when the group has
            // no entry yet, so a false is never turned back to true.
            Dictionary<int, bool> GroupChecked = new Dictionary<int, bool>();
            Dictionary<int, object> SelectedCarMobiles = LV_Info.SelectedItems;

            // Iterates the grid's underlying data rather than its rows.
            foreach (CarMobile CM in (CarMobiles)LV_Info.Data)
            {
                if (!SelectedCarMobiles.ContainsKey(CM.Id))
                {
                    GroupChecked[CM.IdGroup] = false;
                }
                else if (!GroupChecked.ContainsKey(CM.IdGroup))
                {
                    GroupChecked.Add(CM.IdGroup, true);
                }
            }

            foreach (KeyValuePair<int, bool> kv in GroupChecked)
            {
                ((ToolStripMenuItem)m_GroupMenu.Items[kv.Key.ToString()]).Checked = kv.Value;
            }
        }

        /// <summary>
        /// Ticks every grid row, refreshes the group checks and notifies the host unless
        /// m_boStarting is set.
        /// </summary>
        private void B_All_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow dr in LV_Info.Rows)
            {
                dr.Cells["select"].Value = true;
            }
            CheckGroup();
            if ((!m_boStarting) && (SelectionChanged != null))
            {
                SelectionChanged();
            }
        }

        private void B_Nothing_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow dr in LV_Info.Rows)
            {
                dr.Cells["select"].Value = false;
            }
            CheckGroup();
            if ((!m_boStarting) && (SelectionChanged != null))
            {
                SelectionChanged();
            }
        }

        private void B_Group_Click(object sender, EventArgs e)
        {
            // Opens the group menu at the current mouse position, converted to this control's
            // coordinates.
            m_GroupMenu.Show(this, this.PointToClient(MousePosition));
        }

        /// <summary>
        /// CheckOnClick has already toggled the clicked item, so its new Checked state is copied
        /// into the "select" cell of every row in that group. The item name holds the group id and
        /// is parsed back with Convert.ToInt32.
        /// </summary>
        private void MenuGroupHandler(object sender, EventArgs e)
        {
            string Name = ((ToolStripMenuItem)sender).Name;
            if (Name == null)
            {
                return;
            }
            int iGroupId = Convert.ToInt32(Name);
            CarMobile DM;
            foreach (DataGridViewRow dr in LV_Info.Rows)
            {
                DM = (CarMobile)dr.Tag;
                if (DM.IdGroup == iGroupId)
                {
                    dr.Cells["select"].Value = ((ToolStripMenuItem)m_GroupMenu.Items[iGroupId.ToString()]).Checked;
                }
            }
        }

        /// <summary>
        /// In multi-select mode any highlight is removed at once, so the ticks stay the only
        /// visible selection.
        /// </summary>
        private void LV_Info_SelectionChanged(object sender, EventArgs e)
        {
            if (m_boMultiSelect && (LV_Info.SelectedRows.Count > 0))
            {
                LV_Info.SelectedRows[0].Selected = false;
            }

            if ((!m_boStarting) && (SelectionChanged != null))
            {
                SelectionChanged();
            }
        }

        /// <summary>
        /// Header clicks have RowIndex -1 and are ignored. In multi-select mode a click anywhere on
        /// a row flips its tick, which needs the cell to hold a bool. This path raises
        /// SelectionChanged without checking m_boStarting.
        /// </summary>
        private void LV_Info_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
            {
                return;
            }

            if (m_boMultiSelect)
            {
                DataGridViewCell dgvc = LV_Info.Rows[e.RowIndex].Cells["select"];
                dgvc.Value = !(bool)dgvc.Value;
                CheckGroup();
                if (SelectionChanged != null)
                {
                    SelectionChanged();
                }
            }
        }

        /// <summary>
        /// A double-click acts only in single-select mode, where it hands the chosen row to the
        /// host through ParentFunction.
        /// </summary>
        private void LV_Info_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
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
                ParentFunction();
            }
        }
    }
}

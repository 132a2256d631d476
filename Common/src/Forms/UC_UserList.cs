/*
 * User picker control built on a filtering grid; Init must run first to store the database and
 * localizer, load the users into LV_Info, sort them by name and mark preselected users. In
 * multi-select mode choices live in the "select" check column, toggled by clicking a row or by the
 * all/none buttons, and the grid's own row highlight is cleared on every selection change. In
 * single-select mode the highlighted row is the choice, and double-clicking it calls
 * ParentFunction so the host can react. Each row's Tag is read as a CUser when matching
 * preselected ids and phones.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using static Common.CommonObjects;

namespace Common.Forms
{
    public class UC_UserList : UserControl
    {
        /// <summary>
        /// Callback set by the host; the control invokes it with no arguments on a double click in
        /// single-select mode and ignores its return value.
        /// </summary>
        public delegate object ParentFunctionDelegate(params object[] pars);
        public ParentFunctionDelegate ParentFunction;

        private Localizer m_L;
        private DB_CP m_DBCP;
        /// <summary>
        /// Chosen once in Init; decides whether the check column and all/none buttons carry the
        /// choice or the plain row highlight does.
        /// </summary>
        private bool m_boMultiSelect;

        #region InitializeComponent
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button B_Nothing;
        private System.Windows.Forms.Button B_All;
        public GridFilter LV_Info;
        

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            LV_Info = new Common.Forms.GridFilter();
            B_Nothing = new System.Windows.Forms.Button();
            B_All = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(LV_Info)).BeginInit();
            SuspendLayout();
            //
            // LV_Info
            //
            LV_Info.AllowUserToAddRows = false;
            LV_Info.AllowUserToDeleteRows = false;
            LV_Info.AllowUserToResizeRows = false;
            LV_Info.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            LV_Info.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            LV_Info.Location = new System.Drawing.Point(0, 0);
            LV_Info.MultiSelect = false;
            LV_Info.Name = "LV_Info";
            LV_Info.ReadOnly = true;
            LV_Info.RowHeadersVisible = false;
            LV_Info.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            LV_Info.Size = new System.Drawing.Size(470, 220);
            LV_Info.TabIndex = 1;
            LV_Info.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(LV_Info_CellDoubleClick);
            LV_Info.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(LV_Info_CellClick);
            LV_Info.SelectionChanged += new System.EventHandler(LV_Info_SelectionChanged);
            //
            // B_Nothing
            //
            B_Nothing.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            B_Nothing.Location = new System.Drawing.Point(84, 226);
            B_Nothing.Name = "B_Nothing";
            B_Nothing.Size = new System.Drawing.Size(75, 23);
            B_Nothing.TabIndex = 4;
            B_Nothing.Text = "zadne";
            B_Nothing.UseVisualStyleBackColor = true;
            B_Nothing.Click += new System.EventHandler(B_Nothing_Click);
            //
            // B_All
            //
            B_All.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            B_All.Location = new System.Drawing.Point(3, 226);
            B_All.Name = "B_All";
            B_All.Size = new System.Drawing.Size(75, 23);
            B_All.TabIndex = 3;
            B_All.Text = "vsechna";
            B_All.UseVisualStyleBackColor = true;
            B_All.Click += new System.EventHandler(B_All_Click);
            //
            // UC_UserList
            //
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(B_Nothing);
            Controls.Add(B_All);
            Controls.Add(LV_Info);
            Name = "UC_UserList";
            Size = new System.Drawing.Size(470, 252);
            ((System.ComponentModel.ISupportInitialize)(LV_Info)).EndInit();
            ResumeLayout(false);
        }
        #endregion

        public UC_UserList()
        {
            InitializeComponent();
            ParentFunction = null;
        }

        /// <summary>
        /// inicializace seznamu
        /// nutno zavolat
        /// </summary>
        /// <param name="DBCP"></param>
        /// <param name="L"></param>
        /// <param name="boMultiSelect">true = zaskrtavaci pole + oznaceni; false = bez zaskrtavaciho pole</param>
        /// <param name="SelectedUsers">predem oznaceni uzivatele</param>
        /// <param name="Phones">predem oznacene podle telefonu</param>
        public void Init(DB_CP DBCP,
                         Localizer L,
                         bool boMultiSelect,
                         Dictionary<int, object> SelectedUsers,
                         Dictionary<string, object> Phones)
        {
            // Fields are stored first because Localize, SetSelected and the event handlers all
            // read them.
            m_L = L;
            m_DBCP = DBCP;
            m_boMultiSelect = boMultiSelect;
            if (!m_boMultiSelect)
            {
                B_All.Visible = B_Nothing.Visible = false;
            }

            Localize();

            // The multi-select format is used only when check boxes are wanted; the multi-select
            // code paths below expect a "select" column in the grid.
            CUsers list = new CUsers(m_DBCP, m_boMultiSelect ? UserFormat.UserListMultiselect : UserFormat.UserList);

            LV_Info.InitFilters(m_L, list, true, null);
            LV_Info.EnableFilters = true;
            // Sorting before SetSelected means the first matching row found in row order is also
            // the topmost match on screen, which is where the grid later scrolls to.
            LV_Info.Sort(LV_Info.Columns["name"], System.ComponentModel.ListSortDirection.Ascending);

            SetSelected(SelectedUsers, Phones);

            LV_Info.DefaultCellStyle.BackColor = System.Drawing.Color.White;
            LV_Info.DefaultCellStyle.ForeColor = System.Drawing.Color.Black;
            LV_Info.AlternatingRowsDefaultCellStyle.BackColor = System.Drawing.Color.Linen;
            LV_Info.AlternatingRowsDefaultCellStyle.ForeColor = System.Drawing.Color.Black;
            LV_Info.CheckAll += LV_Info_CheckAll;

            return;
        }

        private void Localize()
        {
            B_All.Text = m_L.GetString(10029, B_All.Text);
            B_Nothing.Text = m_L.GetString(10030, B_Nothing.Text);
        }

        /// <summary>
        /// zaskrtnuti / vytvoreni dat
        /// </summary>
        /// <param name="SelectedUsers"></param>
        /// <param name="Phones"></param>
        private void SetSelected(Dictionary<int, object> SelectedUsers,
                                 Dictionary<string, Object> Phones)
        {
            // Index of the first row that got marked, or -1 when nothing matched; used afterwards
            // to scroll to it. Example: if matching users sit at rows 7 and 12 of the sorted grid,
            // it ends as 7.
            int iAnyDisplayed = -1;
            if (m_boMultiSelect)
            {
                if (SelectedUsers != null)
                {
                    #region vsichni
                    // A dictionary holding only the key -1 stands for every user, so all check
                    // boxes are set instead of matching ids.
                    if (SelectedUsers.Count == 1 && SelectedUsers.ContainsKey(-1))
                    {
                        B_All_Click(B_All, EventArgs.Empty);
                    }
                    #endregion
                    #region konkretni
                    else
                    {
                        foreach (DataGridViewRow rw in LV_Info.Rows)
                        {
                            if (SelectedUsers.ContainsKey(((CUser)rw.Tag).Id))
                            {
                                if (iAnyDisplayed == -1)
                                {
                                    iAnyDisplayed = rw.Index;
                                }
                                rw.Cells["select"].Value = true;
                            }
                        }
                    }
                    #endregion
                }
                // Phone matches are added on top of id matches, so a row checked by either source
                // stays checked.
                if (Phones != null)
                {
                    foreach (DataGridViewRow rw in LV_Info.Rows)
                    {
                        if (Phones.ContainsKey(((CUser)rw.Tag).Phone))
                        {
                            if (iAnyDisplayed == -1)
                            {
                                iAnyDisplayed = rw.Index;
                            }
                            rw.Cells["select"].Value = true;
                        }
                    }
                }
                // Clears the grid's own highlight so only check boxes show the choice; MultiSelect
                // is false, so at most one row can be selected.
                if (LV_Info.SelectedRows.Count > 0)
                {
                    LV_Info.SelectedRows[0].Selected = false;
                }
            }
            else
            {
                // Single-select: highlights the first row, in sorted order, whose user id is in
                // SelectedUsers and stops there.
                if (SelectedUsers != null)
                {
                    foreach (DataGridViewRow rw in LV_Info.Rows)
                    {
                        if (SelectedUsers.ContainsKey(((CUser)rw.Tag).Id))
                        {
                            if (iAnyDisplayed == -1)
                            {
                                iAnyDisplayed = rw.Index;
                            }
                            rw.Selected = true;
                            break;
                        }
                    }
                }
            }
            if (iAnyDisplayed != -1)
            {
                try
                {
                    LV_Info.FirstDisplayedScrollingRowIndex = iAnyDisplayed;
                }
                catch(Exception)
                {
                    //je na jednom prazdnym radku
                }
            }
            if (!m_boMultiSelect && iAnyDisplayed != -1)
            {
                if (LV_Info.Rows[iAnyDisplayed].Selected == false)
                {
                    // oznacim prvni viditelny, pokud nic neni nastaveno - nelze spolehnout na to, ze default selected[0] je nejaky vidtelny
                    LV_Info.Rows[iAnyDisplayed].Selected = true;
                }
            }
        }

        // vsechna
        private void B_All_Click(object sender, EventArgs e)
        {
            if (sender != null)
            {
                foreach (DataGridViewRow rw in LV_Info.Rows)
                {
                    rw.Cells["select"].Value = true;
                }
            }
        }

        // zadne
        private void B_Nothing_Click(object sender, EventArgs e)
        {
            // Unchecks every row in LV_Info.Rows; the button is hidden in single-select mode.
            foreach (DataGridViewRow rw in LV_Info.Rows)
            {
                rw.Cells["select"].Value = false;
            }
        }

        /// <summary>
        /// nastaveni zda bude filtr zobrazen
        /// </summary>
        public bool EnableFilters
        {
            set
            {
                LV_Info.EnableFilters = value;
            }
        }

        // zaruceni aby nebyla ani jedna oznacena
        private void LV_Info_SelectionChanged(object sender,
                                              EventArgs e)
        {
            // Applies only in multi-select; in single-select the highlighted row is the user's
            // choice and is left alone.
            if (m_boMultiSelect && LV_Info.SelectedRows.Count > 0)
            {
                LV_Info.SelectedRows[0].Selected = false;
            }
        }

        private void LV_Info_CellClick(object sender,
                                       DataGridViewCellEventArgs e)
        {
            // RowIndex -1 means the column header was clicked, which has no row to toggle.
            if (e.RowIndex < 0)
            {
                return;
            }
            if (m_boMultiSelect)
            {
                DataGridViewCell cell = LV_Info.Rows[e.RowIndex].Cells["select"];
                // Clicking anywhere on the row flips its check box, so the user need not hit the
                // check cell itself.
                cell.Value = !(bool)cell.Value;
            }
        }

        private void LV_Info_CellDoubleClick(object sender,
                                             DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
            {
                return;
            }
            if (m_boMultiSelect)
            {
                return;
            }
            // Double click confirms a single-select choice; nothing is passed, so the callback
            // must read the choice elsewhere, for example from the public LV_Info grid.
            if (ParentFunction != null)
            {
                ParentFunction();
            }
        }

        private void LV_Info_CheckAll()
        {
            B_All_Click(null, null);
        }
    }
}

/*
 * A dialog for choosing a date range, cars, users and a checkbox option. The constructor only
 * stores its arguments. The Load handler localizes the texts and fills the three user controls
 * from those stored values. OK and Cancel set DialogResult, and Enter and Escape trigger them
 * through AcceptButton and CancelButton. After the dialog closes, the caller reads the properties,
 * which query the controls at that moment.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Resources;


namespace Common.Forms
{
    public class SelectCarsAndPeriodAndUsers : Form
    {
        private System.ComponentModel.IContainer components = null;
        private UC_FromTo UC_FromTo;
        private UC_CarList UC_CarList;
        private UC_UserList UC_UserList;
        private Button B_OK;
        private Button B_Cancel;
        private CheckBox CB_WithNoCars;

        private CommonObjects.DB_CP m_DBCP;
        private Localizer m_L;
        private Dictionary<int, object> m_SelectedCars;
        private Dictionary<int, object> m_SelectedUsers;
        private DateTime m_dtFrom;
        private DateTime m_dtTo;


        /// <summary>
        /// Only the designer's components container is disposed here; the child controls are
        /// released by base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// The car list is anchored on all four sides, so it takes up any resize, while the user
        /// list, checkbox and buttons follow the bottom edge.
        /// </summary>
        private void InitializeComponent()
        {
            this.UC_FromTo = new UC_FromTo();
            this.UC_CarList = new UC_CarList();
            this.UC_UserList = new UC_UserList();
            this.B_OK = new Button();
            this.B_Cancel = new Button();
            this.CB_WithNoCars = new CheckBox();
            this.SuspendLayout();
            // 
            // UC_FromTo
            // 
            this.UC_FromTo.Location = new System.Drawing.Point(12, 12);
            this.UC_FromTo.Name = "UC_FromTo";
            this.UC_FromTo.Size = new System.Drawing.Size(486, 24);
            this.UC_FromTo.TabIndex = 0;
            // 
            // UC_CarList
            // 
            this.UC_CarList.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                | AnchorStyles.Left)
                | AnchorStyles.Right)));
            this.UC_CarList.Location = new System.Drawing.Point(12, 42);
            this.UC_CarList.Name = "UC_CarList";
            this.UC_CarList.Size = new System.Drawing.Size(486, 234);
            this.UC_CarList.TabIndex = 4;
            // 
            // UC_UserList
            // 
            this.UC_UserList.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left)
                | AnchorStyles.Right)));
            this.UC_UserList.Location = new System.Drawing.Point(12, 282);
            this.UC_UserList.Name = "UC_UserList";
            this.UC_UserList.Size = new System.Drawing.Size(486, 208);
            this.UC_UserList.TabIndex = 7;
            // 
            // B_OK
            // 
            this.B_OK.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.B_OK.DialogResult = DialogResult.OK;
            this.B_OK.Location = new System.Drawing.Point(342, 467);
            this.B_OK.Name = "B_OK";
            this.B_OK.Size = new System.Drawing.Size(75, 23);
            this.B_OK.TabIndex = 8;
            this.B_OK.Text = "ok";
            this.B_OK.UseVisualStyleBackColor = true;
            // 
            // B_Cancel
            // 
            this.B_Cancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.B_Cancel.DialogResult = DialogResult.Cancel;
            this.B_Cancel.Location = new System.Drawing.Point(423, 467);
            this.B_Cancel.Name = "B_Cancel";
            this.B_Cancel.Size = new System.Drawing.Size(75, 23);
            this.B_Cancel.TabIndex = 9;
            this.B_Cancel.Text = "storno";
            this.B_Cancel.UseVisualStyleBackColor = true;
            // 
            // CB_WithNoCars
            // 
            this.CB_WithNoCars.AutoSize = true;
            this.CB_WithNoCars.Location = new System.Drawing.Point(311, 259);
            this.CB_WithNoCars.Name = "CB_WithNoCars";
            this.CB_WithNoCars.Size = new System.Drawing.Size(187, 17);
            this.CB_WithNoCars.TabIndex = 10;
            this.CB_WithNoCars.Text = "vcetne neprirazenych objednavek";
            this.CB_WithNoCars.UseVisualStyleBackColor = true;
            // 
            // SelectCarsAndPeriodAndUsers
            // 
            this.AcceptButton = this.B_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.B_Cancel;
            this.ClientSize = new System.Drawing.Size(510, 502);
            this.Controls.Add(this.CB_WithNoCars);
            this.Controls.Add(this.B_OK);
            this.Controls.Add(this.B_Cancel);
            this.Controls.Add(this.UC_UserList);
            this.Controls.Add(this.UC_CarList);
            this.Controls.Add(this.UC_FromTo);
            this.Name = "SelectCarsAndPeriodAndUsers";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "SelectCarsAndPeriodAndUsers";
            this.Load += new EventHandler(this.SelectCarsAndPeriodAndUsers_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }


        /// <summary>
        /// Returns the car list's current selection, not the dictionary passed to the constructor;
        /// read it after the dialog closes with OK.
        /// </summary>
        public Dictionary<int, object> SelectedCars
        {
            get { return UC_CarList.LV_Info.SelectedItems; }
        }


        /// <summary>
        /// Like SelectedCars, this reads the user list control's live selection rather than the
        /// stored constructor argument.
        /// </summary>
        public Dictionary<int, object> SelectedUsers
        {
            get { return UC_UserList.LV_Info.SelectedItems; }
        }


        public SelectCarsAndPeriodAndUsers(CommonObjects.DB_CP DBCP
            , Localizer L
            , Dictionary<int, object> SelectedCars
            , Dictionary<int, object> SelectedUsers
            , DateTime dtFrom, DateTime dtTo
        )
        {
            InitializeComponent();
            m_DBCP = DBCP;
            m_L = L;
            // Kept until Load, because the lists and date range are filled only there.
            m_SelectedCars = SelectedCars;
            m_SelectedUsers = SelectedUsers;
            m_dtFrom = dtFrom;
            m_dtTo = dtTo;
        }


        private void SelectCarsAndPeriodAndUsers_Load(object sender, EventArgs e)
        {
            // Localized texts replace the designer texts only when the form loads.
            this.Text = m_L.GetString(40536, this.Text);
            B_OK.Text = m_L.GetString(10000, B_OK.Text);
            B_Cancel.Text = m_L.GetString(10002, B_Cancel.Text);

            CB_WithNoCars.Text = m_L.GetString(40547, CB_WithNoCars.Text);

            // A DateTime.MinValue argument means no date was given; the range then defaults from
            // midnight yesterday until now, e.g. opening at 14:30 yields 00:00 yesterday to 14:30
            // today.
            UC_FromTo.Init(m_L
                , (m_dtFrom == DateTime.MinValue ? DateTime.Now.Date.AddDays(-1) : m_dtFrom)
                , (m_dtTo == DateTime.MinValue ? DateTime.Now : m_dtTo)
            );
            // Both lists are seeded with the caller's earlier selections, so reopening the dialog
            // shows the previous choice.
            UC_CarList.Init(m_DBCP, m_L, true, m_SelectedCars, (Dictionary<string, object>)null, 0);
            UC_UserList.Init(m_DBCP, m_L, true, m_SelectedUsers, null);
        }


        /// <summary>
        /// Reads the picker at call time, so it holds the default if the user changed nothing.
        /// </summary>
        public DateTime From
        {
            get { return UC_FromTo.DT_From.Value; }
        }


        /// <summary>
        /// Read at call time from the end picker, like From.
        /// </summary>
        public DateTime To
        {
            get { return UC_FromTo.DT_To.Value; }
        }


        /// <summary>
        /// Reflects the checkbox state when the property is read, not when the dialog closed.
        /// </summary>
        public bool WithNoCars
        {
            get { return CB_WithNoCars.Checked; }
        }
    }
}

/*
 * Lets the user edit download plans for car and driver groups and shows what is currently due for
 * download. A plan covers per-group home and anywhere periods in days, a favor-home flag, the
 * group's members, and one alert e-mail address. On Load, CGroupsCarDriver reads all groups
 * through one stored procedure, the two combos are filled from its CGroups lists, and two more
 * procedures fill the read-only grid. Period edits live in the text boxes and are copied into the
 * shown CGroup only when the combo selection changes, so m_GroupCarOld and m_GroupDriOld record
 * which group the boxes belong to. Save writes the user row, creates a main group if there is
 * none, then queues plan rows, member lists and deletions, flushing the car batch before the
 * driver batch.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Common;
using static Common.CommonObjects;
using Common.Forms;
using ATR.Properties;

namespace ATR
{
	public class DownloadPlan : Form
	{
		#region Structures

		/// <summary>
		/// One car or driver group with its plan values; Items holds the ids of its members and is
		/// rewritten as a whole on save.
		/// </summary>
		public class CGroup
		{
			/// <summary>
			/// Index 0 holds the GCAR default and index 1 the type one above GCAR, so only those
			/// two group types can be constructed. Car defaults are 75 days at home and 90
			/// anywhere; the other type gets 24 and 27.
			/// </summary>
			public static int[] PERHOM = new int[] { 75, 24 };
			/// <summary>
			/// Each index must match the same index of PERHOM, and the designer texts of the period
			/// boxes start with these same numbers.
			/// </summary>
			public static int[] PERFOR = new int[] { 90, 27 };

			/// <summary>
			/// FavorHome is bit 0 of Flag, and the setter keeps the other bits. For example, Flag 5
			/// set to false becomes 4, and Flag 4 set to true becomes 5.
			/// </summary>
			public bool FavorHome { get { return (Flag & 1) != 0; } set { Flag = (Flag & (~1)) | (value ? 1 : 0); } }
			/// <summary>
			/// Stored group id, or -1 until Save assigns one from Group_Add; Save and the delete
			/// handlers both test -1 to tell new groups from stored ones.
			/// </summary>
			public int IdGroup;
			public int IdDtDpG;
			public int Flag;
			/// <summary>
			/// Days, edited through the period text boxes and copied back when the combo selection
			/// changes.
			/// </summary>
			public int PeriodHome;
			public int PeriodForeign;
			public EtCommonConstants.GROUP_TYPE Gt;
			public string Name;
			/// <summary>
			/// Member ids; the same id twice would make the edit handlers throw when they build
			/// their id set.
			/// </summary>
			public List<int> Items;

			//new
			public CGroup(string name, EtCommonConstants.GROUP_TYPE gt)
			{
				// -1 ids mark a group not yet stored. Flag 1 means home downloads are preferred.
				IdDtDpG = IdGroup = -1; Flag = 1;
				Name = name;
				Gt = gt;
				// The index is the type's offset from DtCars, so DtCars reads entry 0 (75 home, 90
				// anywhere); an offset outside 0 and 1 throws IndexOutOfRangeException.
				PeriodHome = PERHOM[(int)Gt - (int)EtCommonConstants.GROUP_TYPE.DtCars];
				PeriodForeign = PERFOR[ (int)Gt - (int)EtCommonConstants.GROUP_TYPE.DtCars ];
				Items = new List<int>();
			}

			//read from reader
			public CGroup(ETDataReader rd, int IdGroup)
				: this(rd.GetString("name"), (EtCommonConstants.GROUP_TYPE)rd.GetInt32("type"))
			{
				// Name and type come from the row through the other constructor, so the type
				// defaults are set first and then overwritten below when a plan row exists.
				this.IdGroup = IdGroup;
				IdDtDpG = rd.GetInt32("id_dtdpg");
				// -1 means no plan row is stored yet, so the type defaults from the constructor
				// stay.
				if (IdDtDpG != -1)
				{
					Flag = rd.GetInt32("flag");
					PeriodHome = rd.GetInt32("period_home");
					PeriodForeign = rd.GetInt32("period_foreign");
				}
			}
			public override string ToString()
			{
				// The combos hold CGroup objects directly and show this text.
				return Name;
			}
		}
		/// <summary>
		/// A list of groups of one type plus the id of the user's main group.
		/// </summary>
		public class CGroups : List<CGroup>
		{
			/// <summary>
			/// Set to the same value on the driver list by CGroupsCarDriver; -1 means no main group
			/// yet, and Save then creates one.
			/// </summary>
			public int IdGroupMain;

			public CGroups()
			{
				IdGroupMain = -1;
			}
			/// <summary>
			/// Adds one reader row: it finds or creates the group for id_group and appends id_item
			/// to it. Rows of one group need not be adjacent, since the search covers the whole
			/// list. Example: rows (7, 101), (7, 102), (9, -1) give group 7 with items 101 and 102
			/// plus an empty group 9.
			/// </summary>
			public void Add(ETDataReader rd)
			{
				//find groups
				int i, ids = rd.GetInt32("id_group");
				// The reader returns one row per group item, so a group is created only on its
				// first row. After Add, i equals the new last index.
				for (i = 0; i < this.Count; i++) if (this[i].IdGroup == ids) break;
				if (i >= this.Count) Add(new CGroup(rd, ids));

				//read items to groups
				int idi = rd.GetInt32("id_item");
				// A row with id_item -1 stands for a group without items.
				if (idi != -1) this[i].Items.Add(idi);
			}
		}
		/// <summary>
		/// Loads the car and driver groups, plan ids and alert e-mail with a single reader.
		/// </summary>
		public class CGroupsCarDriver
		{
			/// <summary>
			/// Car and driver groups of the user; both lists hold the same IdGroupMain after
			/// loading.
			/// </summary>
			public CGroups Car, Dri;
			/// <summary>
			/// -2 before any row, -1 when the user has no plan row, otherwise the stored id; Save
			/// sends any negative value as -1.
			/// </summary>
			public int IdDtDpU;
			public string Email;
			/// <summary>
			/// Runs DtDp_Get and reads every row before returning, so construction can throw on
			/// database errors; the form's Load catches that and closes.
			/// </summary>
			public CGroupsCarDriver(DB_CP DBCP)
			{
				// The -2 marker lets the first row decide.
				IdDtDpU = -2; Email = null;	//-2 = null, -1 = none

				Dri = new CGroups(); Car = new CGroups();
				// The @type passed is DtGroups, the same type Save uses when it creates the main
				// group.
				string sql = string.Format("execute etuser.DtDp_Get @id_user = {0}, @type = {1}", DBCP.UserID,
					(int)EtCommonConstants.GROUP_TYPE.DtGroups);
				ETDataReader rd = new ETSQLClass().GetDr(DBCP, sql, ProcType.OutputTable);
				while (rd.Read())
				{
					// The main group id comes from the first row and is shared by both lists.
					if (Car.IdGroupMain == -1)
						Car.IdGroupMain = Dri.IdGroupMain = rd.GetInt32("id_group_main");
					// The user plan id is taken from the first row only. The e-mail is read only
					// when a plan exists and otherwise stays null.
					if (IdDtDpU == -2) IdDtDpU = rd.GetInt32("id_dtdpu");
					// Read on every row, so the value of the last row is the one kept.
					if (IdDtDpU > -1) Email = rd.GetString("emails");

					// Rows of other group types are ignored.
					switch ((EtCommonConstants.GROUP_TYPE)rd.GetInt32("type"))
					{
						case EtCommonConstants.GROUP_TYPE.DtCars: Car.Add(rd); break;
						case EtCommonConstants.GROUP_TYPE.DtDrivers: Dri.Add(rd); break;
					}
				}
				rd.Close();
			}
		}

		#endregion Structures

		#region Components

		#region Components

		/// <summary>
		/// Never assigned in the shown code, which is why Dispose checks it for null.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private GroupBox G_Drivers;
		private Label L_Email;
		private TextBox T_Email;
		private Label L_Downloads;
		private DataGridView LV_Downloads;
		private PictureBox PB_QuestionMark;
		private Button B_Save;
		private Button B_Cancel;
		private Button B_DriverGroupDelete;
		private Button B_DriverGroupEdit;
		private Button B_DriverGroupAdd;
		private ComboBox LB_DriverGroup;
		private Label L_DriverGroup;
		private CheckBox CB_DriverHome;
		private TextBox T_DriverPeriodForeign;
		private Label L_DriverPeriodForeign;
		private TextBox T_DriverPeriodHome;
		private Label L_DriverPeriodHome;
		private Label L_CarPeriodHome;
		private TextBox T_CarPeriodHome;
		private Label L_CarPeriodForeign;
		private TextBox T_CarPeriodForeign;
		private CheckBox CB_CarHome;
		private Label L_CarGroup;
		private ComboBox LB_CarGroup;
		private Button B_CarGroupAdd;
		private Button B_CarGroupEdit;
		private Button B_CarGroupDelete;
		private GroupBox G_Cars;
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion Components

		#region InitializeComponent

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.G_Drivers = new System.Windows.Forms.GroupBox();
			this.B_DriverGroupDelete = new System.Windows.Forms.Button();
			this.B_DriverGroupEdit = new System.Windows.Forms.Button();
			this.B_DriverGroupAdd = new System.Windows.Forms.Button();
			this.LB_DriverGroup = new System.Windows.Forms.ComboBox();
			this.L_DriverGroup = new System.Windows.Forms.Label();
			this.CB_DriverHome = new System.Windows.Forms.CheckBox();
			this.T_DriverPeriodForeign = new System.Windows.Forms.TextBox();
			this.L_DriverPeriodForeign = new System.Windows.Forms.Label();
			this.T_DriverPeriodHome = new System.Windows.Forms.TextBox();
			this.L_DriverPeriodHome = new System.Windows.Forms.Label();
			this.L_Email = new System.Windows.Forms.Label();
			this.T_Email = new System.Windows.Forms.TextBox();
			this.L_Downloads = new System.Windows.Forms.Label();
			this.LV_Downloads = new System.Windows.Forms.DataGridView();
			this.PB_QuestionMark = new System.Windows.Forms.PictureBox();
			this.B_Save = new System.Windows.Forms.Button();
			this.B_Cancel = new System.Windows.Forms.Button();
			this.L_CarPeriodHome = new System.Windows.Forms.Label();
			this.T_CarPeriodHome = new System.Windows.Forms.TextBox();
			this.L_CarPeriodForeign = new System.Windows.Forms.Label();
			this.T_CarPeriodForeign = new System.Windows.Forms.TextBox();
			this.CB_CarHome = new System.Windows.Forms.CheckBox();
			this.L_CarGroup = new System.Windows.Forms.Label();
			this.LB_CarGroup = new System.Windows.Forms.ComboBox();
			this.B_CarGroupAdd = new System.Windows.Forms.Button();
			this.B_CarGroupEdit = new System.Windows.Forms.Button();
			this.B_CarGroupDelete = new System.Windows.Forms.Button();
			this.G_Cars = new System.Windows.Forms.GroupBox();
			this.G_Drivers.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.LV_Downloads)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.PB_QuestionMark)).BeginInit();
			this.G_Cars.SuspendLayout();
			this.SuspendLayout();
			// 
			// G_Drivers
			// 
			this.G_Drivers.Controls.Add(this.B_DriverGroupDelete);
			this.G_Drivers.Controls.Add(this.B_DriverGroupEdit);
			this.G_Drivers.Controls.Add(this.B_DriverGroupAdd);
			this.G_Drivers.Controls.Add(this.LB_DriverGroup);
			this.G_Drivers.Controls.Add(this.L_DriverGroup);
			this.G_Drivers.Controls.Add(this.CB_DriverHome);
			this.G_Drivers.Controls.Add(this.T_DriverPeriodForeign);
			this.G_Drivers.Controls.Add(this.L_DriverPeriodForeign);
			this.G_Drivers.Controls.Add(this.T_DriverPeriodHome);
			this.G_Drivers.Controls.Add(this.L_DriverPeriodHome);
			this.G_Drivers.Location = new System.Drawing.Point(364, 12);
			this.G_Drivers.Name = "G_Drivers";
			this.G_Drivers.Size = new System.Drawing.Size(346, 130);
			this.G_Drivers.TabIndex = 1;
			this.G_Drivers.TabStop = false;
			this.G_Drivers.Text = "ridici";
			// 
			// B_DriverGroupDelete
			// 
			this.B_DriverGroupDelete.Image = Resources.Delete16;
			this.B_DriverGroupDelete.Location = new System.Drawing.Point(316, 10);
			this.B_DriverGroupDelete.Name = "B_DriverGroupDelete";
			this.B_DriverGroupDelete.Size = new System.Drawing.Size(24, 23);
			this.B_DriverGroupDelete.TabIndex = 4;
			this.B_DriverGroupDelete.UseVisualStyleBackColor = true;
			this.B_DriverGroupDelete.Click += new System.EventHandler(this.B_DriverGroupDelete_Click);
			// 
			// B_DriverGroupEdit
			// 
			this.B_DriverGroupEdit.Image = Resources.Edit2;
			this.B_DriverGroupEdit.Location = new System.Drawing.Point(286, 10);
			this.B_DriverGroupEdit.Name = "B_DriverGroupEdit";
			this.B_DriverGroupEdit.Size = new System.Drawing.Size(24, 23);
			this.B_DriverGroupEdit.TabIndex = 3;
			this.B_DriverGroupEdit.UseVisualStyleBackColor = true;
			this.B_DriverGroupEdit.Click += new System.EventHandler(this.B_DriverGroupEdit_Click);
			// 
			// B_DriverGroupAdd
			// 
			this.B_DriverGroupAdd.Image = Resources.Add;
			this.B_DriverGroupAdd.Location = new System.Drawing.Point(256, 10);
			this.B_DriverGroupAdd.Name = "B_DriverGroupAdd";
			this.B_DriverGroupAdd.Size = new System.Drawing.Size(24, 23);
			this.B_DriverGroupAdd.TabIndex = 2;
			this.B_DriverGroupAdd.UseVisualStyleBackColor = true;
			this.B_DriverGroupAdd.Click += new System.EventHandler(this.B_DriverGroupAdd_Click);
			// 
			// LB_DriverGroup
			// 
			this.LB_DriverGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.LB_DriverGroup.FormattingEnabled = true;
			this.LB_DriverGroup.Location = new System.Drawing.Point(73, 12);
			this.LB_DriverGroup.Name = "LB_DriverGroup";
			this.LB_DriverGroup.Size = new System.Drawing.Size(177, 21);
			this.LB_DriverGroup.TabIndex = 1;
			this.LB_DriverGroup.SelectedIndexChanged += new System.EventHandler(this.LB_DriverGroup_SelectedIndexChanged);
			// 
			// L_DriverGroup
			// 
			this.L_DriverGroup.AutoSize = true;
			this.L_DriverGroup.Location = new System.Drawing.Point(6, 15);
			this.L_DriverGroup.Name = "L_DriverGroup";
			this.L_DriverGroup.Size = new System.Drawing.Size(44, 13);
			this.L_DriverGroup.TabIndex = 0;
			this.L_DriverGroup.Text = "skupina";
			// 
			// CB_DriverHome
			// 
			this.CB_DriverHome.AutoSize = true;
			this.CB_DriverHome.Checked = true;
			this.CB_DriverHome.Enabled = false;
			this.CB_DriverHome.CheckState = System.Windows.Forms.CheckState.Checked;
			this.CB_DriverHome.Location = new System.Drawing.Point(9, 105);
			this.CB_DriverHome.Name = "CB_DriverHome";
			this.CB_DriverHome.Size = new System.Drawing.Size(218, 17);
			this.CB_DriverHome.TabIndex = 9;
			this.CB_DriverHome.Text = "uprednostnit stahovani v domovske zemi";
			this.CB_DriverHome.UseVisualStyleBackColor = true;
			this.CB_DriverHome.CheckedChanged += new System.EventHandler(this.CB_DriverHome_CheckedChanged);
			// 
			// T_DriverPeriodForeign
			// 
			this.T_DriverPeriodForeign.Enabled = false;
			this.T_DriverPeriodForeign.Location = new System.Drawing.Point(240, 73);
			this.T_DriverPeriodForeign.Name = "T_DriverPeriodForeign";
			this.T_DriverPeriodForeign.Size = new System.Drawing.Size(100, 20);
			this.T_DriverPeriodForeign.TabIndex = 8;
			this.T_DriverPeriodForeign.Text = "27";
			this.T_DriverPeriodForeign.TextChanged += new System.EventHandler(this.T_DriverPeriod_TextChanged);
			// 
			// L_DriverPeriodForeign
			// 
			this.L_DriverPeriodForeign.AutoSize = true;
			this.L_DriverPeriodForeign.Location = new System.Drawing.Point(6, 76);
			this.L_DriverPeriodForeign.Name = "L_DriverPeriodForeign";
			this.L_DriverPeriodForeign.Size = new System.Drawing.Size(160, 13);
			this.L_DriverPeriodForeign.TabIndex = 7;
			this.L_DriverPeriodForeign.Text = "perioda stahovani kdekoliv (dny)";
			// 
			// T_DriverPeriodHome
			// 
			this.T_DriverPeriodHome.Enabled = false;
			this.T_DriverPeriodHome.Location = new System.Drawing.Point(240, 47);
			this.T_DriverPeriodHome.Name = "T_DriverPeriodHome";
			this.T_DriverPeriodHome.Size = new System.Drawing.Size(100, 20);
			this.T_DriverPeriodHome.TabIndex = 6;
			this.T_DriverPeriodHome.Text = "24";
			this.T_DriverPeriodHome.TextChanged += new System.EventHandler(this.T_DriverPeriod_TextChanged);
			// 
			// L_DriverPeriodHome
			// 
			this.L_DriverPeriodHome.AutoSize = true;
			this.L_DriverPeriodHome.Location = new System.Drawing.Point(6, 50);
			this.L_DriverPeriodHome.Name = "L_DriverPeriodHome";
			this.L_DriverPeriodHome.Size = new System.Drawing.Size(202, 13);
			this.L_DriverPeriodHome.TabIndex = 5;
			this.L_DriverPeriodHome.Text = "perioda stahovani v domovske zemi (dny)";
			// 
			// L_Email
			// 
			this.L_Email.AutoSize = true;
			this.L_Email.Location = new System.Drawing.Point(18, 151);
			this.L_Email.Name = "L_Email";
			this.L_Email.Size = new System.Drawing.Size(178, 13);
			this.L_Email.TabIndex = 2;
			this.L_Email.Text = "alarm o prekroceni periody zasilat na";
			// 
			// T_Email
			// 
			this.T_Email.Location = new System.Drawing.Point(252, 148);
			this.T_Email.Name = "T_Email";
			this.T_Email.Size = new System.Drawing.Size(278, 20);
			this.T_Email.TabIndex = 3;
			// 
			// L_Downloads
			// 
			this.L_Downloads.AutoSize = true;
			this.L_Downloads.Location = new System.Drawing.Point(18, 175);
			this.L_Downloads.Name = "L_Downloads";
			this.L_Downloads.Size = new System.Drawing.Size(181, 13);
			this.L_Downloads.TabIndex = 6;
			this.L_Downloads.Text = "Seznam ke stazeni v soucasne dobe";
			// 
			// LV_Downloads
			// 
			this.LV_Downloads.AllowUserToAddRows = false;
			this.LV_Downloads.AllowUserToDeleteRows = false;
			this.LV_Downloads.AllowUserToResizeRows = false;
			this.LV_Downloads.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.LV_Downloads.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.LV_Downloads.Location = new System.Drawing.Point(12, 191);
			this.LV_Downloads.MultiSelect = false;
			this.LV_Downloads.Name = "LV_Downloads";
			this.LV_Downloads.ReadOnly = true;
			this.LV_Downloads.RowHeadersVisible = false;
			this.LV_Downloads.RowTemplate.Height = 18; // Mono draws no text in a row lower than 18
			this.LV_Downloads.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.LV_Downloads.Size = new System.Drawing.Size(698, 271);
			this.LV_Downloads.TabIndex = 7;
			// 
			// PB_QuestionMark
			// 
			this.PB_QuestionMark.Image = Resources.QuestionMark;
			this.PB_QuestionMark.Location = new System.Drawing.Point(536, 148);
			this.PB_QuestionMark.Name = "PB_QuestionMark";
			this.PB_QuestionMark.Size = new System.Drawing.Size(20, 20);
			this.PB_QuestionMark.TabIndex = 9;
			this.PB_QuestionMark.TabStop = false;
			// 
			// B_Save
			// 
			this.B_Save.Location = new System.Drawing.Point(586, 148);
			this.B_Save.Name = "B_Save";
			this.B_Save.Size = new System.Drawing.Size(59, 23);
			this.B_Save.TabIndex = 4;
			this.B_Save.Text = "ulozit";
			this.B_Save.UseVisualStyleBackColor = true;
			this.B_Save.Click += new System.EventHandler(this.B_Save_Click);
			// 
			// B_Cancel
			// 
			this.B_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.B_Cancel.Location = new System.Drawing.Point(651, 148);
			this.B_Cancel.Name = "B_Cancel";
			this.B_Cancel.Size = new System.Drawing.Size(59, 23);
			this.B_Cancel.TabIndex = 5;
			this.B_Cancel.Text = "storno";
			this.B_Cancel.UseVisualStyleBackColor = true;
			// 
			// L_CarPeriodHome
			// 
			this.L_CarPeriodHome.AutoSize = true;
			this.L_CarPeriodHome.Location = new System.Drawing.Point(6, 51);
			this.L_CarPeriodHome.Name = "L_CarPeriodHome";
			this.L_CarPeriodHome.Size = new System.Drawing.Size(202, 13);
			this.L_CarPeriodHome.TabIndex = 5;
			this.L_CarPeriodHome.Text = "perioda stahovani v domovske zemi (dny)";
			// 
			// T_CarPeriodHome
			// 
			this.T_CarPeriodHome.Enabled = false;
			this.T_CarPeriodHome.Location = new System.Drawing.Point(240, 48);
			this.T_CarPeriodHome.Name = "T_CarPeriodHome";
			this.T_CarPeriodHome.Size = new System.Drawing.Size(100, 20);
			this.T_CarPeriodHome.TabIndex = 6;
			this.T_CarPeriodHome.Text = "75";
			this.T_CarPeriodHome.TextChanged += new System.EventHandler(this.T_CarPeriod_TextChanged);
			// 
			// L_CarPeriodForeign
			// 
			this.L_CarPeriodForeign.AutoSize = true;
			this.L_CarPeriodForeign.Location = new System.Drawing.Point(6, 77);
			this.L_CarPeriodForeign.Name = "L_CarPeriodForeign";
			this.L_CarPeriodForeign.Size = new System.Drawing.Size(160, 13);
			this.L_CarPeriodForeign.TabIndex = 7;
			this.L_CarPeriodForeign.Text = "perioda stahovani kdekoliv (dny)";
			// 
			// T_CarPeriodForeign
			// 
			this.T_CarPeriodForeign.Enabled = false;
			this.T_CarPeriodForeign.Location = new System.Drawing.Point(240, 74);
			this.T_CarPeriodForeign.Name = "T_CarPeriodForeign";
			this.T_CarPeriodForeign.Size = new System.Drawing.Size(100, 20);
			this.T_CarPeriodForeign.TabIndex = 8;
			this.T_CarPeriodForeign.Text = "90";
			this.T_CarPeriodForeign.TextChanged += new System.EventHandler(this.T_CarPeriod_TextChanged);
			// 
			// CB_CarHome
			// 
			this.CB_CarHome.AutoSize = true;
			this.CB_CarHome.Checked = true;
			this.CB_CarHome.Enabled = false;
			this.CB_CarHome.CheckState = System.Windows.Forms.CheckState.Checked;
			this.CB_CarHome.Location = new System.Drawing.Point(9, 106);
			this.CB_CarHome.Name = "CB_CarHome";
			this.CB_CarHome.Size = new System.Drawing.Size(218, 17);
			this.CB_CarHome.TabIndex = 9;
			this.CB_CarHome.Text = "uprednostnit stahovani v domovske zemi";
			this.CB_CarHome.UseVisualStyleBackColor = true;
			this.CB_CarHome.CheckedChanged += new System.EventHandler(this.CB_CarHome_CheckedChanged);
			// 
			// L_CarGroup
			// 
			this.L_CarGroup.AutoSize = true;
			this.L_CarGroup.Location = new System.Drawing.Point(6, 16);
			this.L_CarGroup.Name = "L_CarGroup";
			this.L_CarGroup.Size = new System.Drawing.Size(44, 13);
			this.L_CarGroup.TabIndex = 0;
			this.L_CarGroup.Text = "skupina";
			// 
			// LB_CarGroup
			// 
			this.LB_CarGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.LB_CarGroup.FormattingEnabled = true;
			this.LB_CarGroup.Location = new System.Drawing.Point(73, 13);
			this.LB_CarGroup.Name = "LB_CarGroup";
			this.LB_CarGroup.Size = new System.Drawing.Size(177, 21);
			this.LB_CarGroup.TabIndex = 1;
			this.LB_CarGroup.SelectedIndexChanged += new System.EventHandler(this.LB_CarGroup_SelectedIndexChanged);
			// 
			// B_CarGroupAdd
			// 
			this.B_CarGroupAdd.Image = Resources.Add;
			this.B_CarGroupAdd.Location = new System.Drawing.Point(256, 11);
			this.B_CarGroupAdd.Name = "B_CarGroupAdd";
			this.B_CarGroupAdd.Size = new System.Drawing.Size(24, 23);
			this.B_CarGroupAdd.TabIndex = 2;
			this.B_CarGroupAdd.UseVisualStyleBackColor = true;
			this.B_CarGroupAdd.Click += new System.EventHandler(this.B_CarGroupAdd_Click);
			// 
			// B_CarGroupEdit
			// 
			this.B_CarGroupEdit.Image = Resources.Edit2;
			this.B_CarGroupEdit.Location = new System.Drawing.Point(286, 11);
			this.B_CarGroupEdit.Name = "B_CarGroupEdit";
			this.B_CarGroupEdit.Size = new System.Drawing.Size(24, 23);
			this.B_CarGroupEdit.TabIndex = 3;
			this.B_CarGroupEdit.UseVisualStyleBackColor = true;
			this.B_CarGroupEdit.Click += new System.EventHandler(this.B_CarGroupEdit_Click);
			// 
			// B_CarGroupDelete
			// 
			this.B_CarGroupDelete.Image = Resources.Delete16;
			this.B_CarGroupDelete.Location = new System.Drawing.Point(316, 11);
			this.B_CarGroupDelete.Name = "B_CarGroupDelete";
			this.B_CarGroupDelete.Size = new System.Drawing.Size(24, 23);
			this.B_CarGroupDelete.TabIndex = 4;
			this.B_CarGroupDelete.UseVisualStyleBackColor = true;
			this.B_CarGroupDelete.Click += new System.EventHandler(this.B_CarGroupDelete_Click);
			// 
			// G_Cars
			// 
			this.G_Cars.Controls.Add(this.B_CarGroupDelete);
			this.G_Cars.Controls.Add(this.B_CarGroupEdit);
			this.G_Cars.Controls.Add(this.B_CarGroupAdd);
			this.G_Cars.Controls.Add(this.LB_CarGroup);
			this.G_Cars.Controls.Add(this.L_CarGroup);
			this.G_Cars.Controls.Add(this.CB_CarHome);
			this.G_Cars.Controls.Add(this.T_CarPeriodForeign);
			this.G_Cars.Controls.Add(this.L_CarPeriodForeign);
			this.G_Cars.Controls.Add(this.T_CarPeriodHome);
			this.G_Cars.Controls.Add(this.L_CarPeriodHome);
			this.G_Cars.Location = new System.Drawing.Point(12, 12);
			this.G_Cars.Name = "G_Cars";
			this.G_Cars.Size = new System.Drawing.Size(346, 130);
			this.G_Cars.TabIndex = 0;
			this.G_Cars.TabStop = false;
			this.G_Cars.Text = "auta";
			// 
			// DownloadPlan
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.B_Cancel;
			this.ClientSize = new System.Drawing.Size(723, 474);
			this.Controls.Add(this.B_Cancel);
			this.Controls.Add(this.B_Save);
			this.Controls.Add(this.PB_QuestionMark);
			this.Controls.Add(this.LV_Downloads);
			this.Controls.Add(this.L_Downloads);
			this.Controls.Add(this.T_Email);
			this.Controls.Add(this.L_Email);
			this.Controls.Add(this.G_Drivers);
			this.Controls.Add(this.G_Cars);
			this.Name = "DownloadPlan";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "DownloadPlan";
			this.Load += new System.EventHandler(this.DownloadPlan_Load);
			this.G_Drivers.ResumeLayout(false);
			this.G_Drivers.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.LV_Downloads)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PB_QuestionMark)).EndInit();
			this.G_Cars.ResumeLayout(false);
			this.G_Cars.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}


		#endregion InitializeComponent


		#endregion Components

		#region Members

		/// <summary>
		/// Connection data; also supplies UserID and UserCID for the procedure calls.
		/// </summary>
		DB_CP m_DBCP;
		/// <summary>
		/// Supplies localized texts and shows exceptions to the user.
		/// </summary>
		Localizer m_L;
		ETSettings m_Settings;
		/// <summary>
		/// Set in Load; if loading throws it stays null and the form closes.
		/// </summary>
		CGroupsCarDriver m_Groups;
		/// <summary>
		/// Ids of stored groups removed in this window, deleted on save.
		/// </summary>
		List<int> m_GroupDelCar, m_GroupDelDri;

		/// <summary>
		/// The group whose values the fields currently show, or null.
		/// </summary>
		CGroup m_GroupCarOld, m_GroupDriOld;

		#endregion Members

		#region Initialize

		/// <summary>
		/// Only stores its arguments and creates the lists; all database reads wait for Load.
		/// </summary>
		public DownloadPlan(DB_CP DBCP, Localizer L, ETSettings Settings)
		{
			InitializeComponent();
			m_DBCP = DBCP;
			m_L = L;
			m_Settings = Settings;

			m_GroupDelCar = new List<int>();
			m_GroupDelDri = new List<int>();

			m_GroupCarOld = m_GroupDriOld = null;
		}

		/// <summary>
		/// Fills the window: texts, the e-mail tooltip, the group combos, then the due-download
		/// grid with car rows before driver rows. Only the group read is inside the try, so a
		/// failure there closes the form before the combos are filled.
		/// </summary>
		private void DownloadPlan_Load(object sender, EventArgs e)
		{
			ETDataReader rd;
			ETSQLClass c = new ETSQLClass();
			Localize();

			//tooltips
			ToolTip tt = new ToolTip();
			tt.SetToolTip(PB_QuestionMark, m_L.GetString(43676, "emailove adresy je mozne oddelovat znaky ',' nebo ';' nebo '|'"));

			 //groups
			try
			{
				// The wait cursor is shown only while the groups are read.
				using (new WaitCursor())
				{
					m_Groups = new CGroupsCarDriver(m_DBCP);
					// A null e-mail, meaning no plan row, leaves the designer's empty text.
					if (m_Groups.Email != null) T_Email.Text = m_Groups.Email;
				}
			}
			catch (Exception ex) { m_L.ShowException(ex); Close(); return; }
			
			// The combos hold the same CGroup objects as the lists, so an edit through either is
			// seen by both. Nothing is selected yet, so the period fields stay disabled as the
			// designer left them.
			LB_CarGroup.Items.AddRange(m_Groups.Car.ToArray());
			LB_DriverGroup.Items.AddRange(m_Groups.Dri.ToArray());

			//-----------------------

			//downloads
			DataGridViewTextBoxColumn c1 = new DataGridViewTextBoxColumn();
			c1.Name = "type";
			c1.HeaderText = m_L.GetString(10232, "typ");
			c1.Width = 50;
			c1.SortMode = DataGridViewColumnSortMode.Automatic;
			c1.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			LV_Downloads.Columns.Add(c1);

			c1 = new DataGridViewTextBoxColumn();
			c1.Name = "spz";
			c1.HeaderText = m_L.GetString(34517, "ridic / spz");
			c1.Width = 150;
			c1.SortMode = DataGridViewColumnSortMode.Automatic;
			c1.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			LV_Downloads.Columns.Add(c1);

			c1 = new DataGridViewTextBoxColumn();
			c1.Name = "date";
			c1.HeaderText = m_L.GetString(10235, "date");
			c1.Width = 80;
			c1.SortMode = DataGridViewColumnSortMode.Automatic;
			c1.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
			// A DateTime value type makes the column sort by date rather than by text.
			c1.ValueType = typeof(DateTime);
			c1.DefaultCellStyle.Format = "dd.MM.yyyy";
			LV_Downloads.Columns.Add(c1);

			c1 = new DataGridViewTextBoxColumn();
			c1.Name = "empty";
			c1.HeaderText = string.Empty;
			c1.MinimumWidth = 5;
			// This column fills the remaining grid width.
			c1.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			c1.SortMode = DataGridViewColumnSortMode.NotSortable;
			LV_Downloads.Columns.Add(c1);

			//cars
			string sql = string.Format("execute etuser.DtDp_GetToDownloadCar @id_user = {0}", m_DBCP.UserID);
			rd = c.GetDr(m_DBCP, sql, ProcType.OutputTable);
			while (rd.Read())
			{
				// The row is added and then fetched as the last row to fill its cells.
				LV_Downloads.Rows.Add(1);
				DataGridViewRow row = LV_Downloads.Rows[LV_Downloads.Rows.Count - 1];
				// Cells are addressed by column name, so the order in which the columns were added
				// does not matter here.
				row.Cells["type"].Value = "Tacho";
				row.Cells["type"].Style.BackColor = Color.LightGreen;
				row.Cells["spz"].Value = rd.GetString("spz");
				row.Cells["date"].Value = rd.GetDateTime("date_to");
			}
			rd.Close();

			//drivers
			sql = string.Format("execute etuser.DtDp_GetToDownloadDriver @id_user = {0}", m_DBCP.UserID);
			rd = c.GetDr(m_DBCP, sql, ProcType.OutputTable);
			while (rd.Read())
			{
				LV_Downloads.Rows.Add(1);
				DataGridViewRow row = LV_Downloads.Rows[LV_Downloads.Rows.Count - 1];
				row.Cells["type"].Value = "Card";
				row.Cells["type"].Style.BackColor = Color.LightBlue;
				row.Cells["spz"].Value = rd.GetString("card");
				row.Cells["date"].Value = rd.GetDateTime("stamp");
			}
			rd.Close();

			if (LV_Downloads.SelectedRows.Count > 0) 
				LV_Downloads.SelectedRows[0].Selected = false;	//nothing selected by default
		}
		/// <summary>
		/// Each control's designer text is passed as the second argument to GetString. Car and
		/// driver controls with the same role get their text from a single call.
		/// </summary>
		private void Localize()
		{
			this.Text = m_L.GetString(43711, this.Text);
			G_Cars.Text = m_L.GetString(40516, G_Cars.Text);
			G_Drivers.Text = m_L.GetString(40517, G_Drivers.Text);
			L_CarGroup.Text = L_DriverGroup.Text = m_L.GetString(10303, L_CarGroup.Text);
			L_CarPeriodHome.Text = L_DriverPeriodHome.Text = m_L.GetString(43712, L_CarPeriodHome.Text);
			L_CarPeriodForeign.Text = L_DriverPeriodForeign.Text = m_L.GetString(43713, L_CarPeriodForeign.Text);
			CB_CarHome.Text = CB_DriverHome.Text = m_L.GetString(43714, CB_CarHome.Text);
			L_Email.Text = m_L.GetString(43715, L_Email.Text);
			L_Downloads.Text = m_L.GetString(43716, L_Downloads.Text);
			B_Save.Text = m_L.GetString(10037, B_Save.Text);
			B_Cancel.Text = m_L.GetString(10002, B_Cancel.Text);
		}

		#endregion Initialize

		#region Events

		/// <summary>
		/// Unchecking disables only the home period box; its value is still written back and saved.
		/// </summary>
		private void CB_CarHome_CheckedChanged(object sender, EventArgs e)
		{
			T_CarPeriodHome.Enabled = CB_CarHome.Checked;
		}
		private void CB_DriverHome_CheckedChanged(object sender, EventArgs e)
		{
			T_DriverPeriodHome.Enabled = CB_DriverHome.Checked;
		}
		/// <summary>
		/// A new group gets the type defaults and IdGroup -1 and exists only in memory until Save.
		/// Selecting it raises SelectedIndexChanged, which first stores the fields of the previous
		/// group and then shows the new group's defaults.
		/// </summary>
		private void B_CarGroupAdd_Click(object sender, EventArgs e)
		{
			string text = string.Empty;
			if (InputBox.Show(m_L, null, m_L.GetString(15147, "nazev skupiny"), "EchoTrack", ref text) == DialogResult.OK)
			{
				CGroup item = new CGroup(text, EtCommonConstants.GROUP_TYPE.DtCars);
				m_Groups.Car.Add(item);
				LB_CarGroup.Items.Add(item);
				LB_CarGroup.SelectedItem = item;
			}
		}
		private void B_DriverGroupAdd_Click(object sender, EventArgs e)
		{
			string text = string.Empty;
			if (InputBox.Show(m_L, null, m_L.GetString(15147, "nazev skupiny"), "EchoTrack", ref text) == DialogResult.OK)
			{
				CGroup item = new CGroup(text, EtCommonConstants.GROUP_TYPE.DtDrivers);
				m_Groups.Dri.Add(item);
				LB_DriverGroup.Items.Add(item);
				LB_DriverGroup.SelectedItem = item;
			}
		}

		/// <summary>
		/// Example: with group A shown and its home box changed to 30, choosing B stores 30 in
		/// A.PeriodHome and then shows B's values.
		/// </summary>
		private void LB_CarGroup_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The text boxes are written back into the group that was shown before loading the
			// next one, so edits live only in the fields until the selection changes. int.Parse is
			// not guarded here: the TextChanged handlers disable this combo while a period is not
			// a number.
			if (m_GroupCarOld != null)
			{
				m_GroupCarOld.PeriodHome = int.Parse(T_CarPeriodHome.Text);
				m_GroupCarOld.PeriodForeign = int.Parse(T_CarPeriodForeign.Text);
				m_GroupCarOld.FavorHome = CB_CarHome.Checked;
			}

			m_GroupCarOld = (CGroup)LB_CarGroup.SelectedItem;
			// A null selection (index -1) disables all three fields and leaves their text as it
			// was.
			T_CarPeriodHome.Enabled = T_CarPeriodForeign.Enabled = CB_CarHome.Enabled = m_GroupCarOld != null;
			// Enabled here means a group is selected.
			if (CB_CarHome.Enabled)
			{
				// Setting these texts raises the TextChanged handlers; stored periods are
				// integers, so those handlers turn the text black and re-enable Save and the
				// combo.
				T_CarPeriodHome.Text = m_GroupCarOld.PeriodHome.ToString();
				T_CarPeriodForeign.Text = m_GroupCarOld.PeriodForeign.ToString();
				// Setting Checked fires CheckedChanged, which switches the home period box to
				// match.
				CB_CarHome.Checked = m_GroupCarOld.FavorHome;
			}
		}
		/// <summary>
		/// Same write-back and load as the car handler, on the driver fields and m_GroupDriOld.
		/// </summary>
		private void LB_DriverGroup_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (m_GroupDriOld != null)
			{
				m_GroupDriOld.PeriodHome = int.Parse(T_DriverPeriodHome.Text);
				m_GroupDriOld.PeriodForeign = int.Parse(T_DriverPeriodForeign.Text);
				m_GroupDriOld.FavorHome = CB_DriverHome.Checked;
			}

			m_GroupDriOld =(CGroup) LB_DriverGroup.SelectedItem;
			T_DriverPeriodHome.Enabled = T_DriverPeriodForeign.Enabled = CB_DriverHome.Enabled = m_GroupDriOld != null;
			if ( CB_DriverHome.Enabled )
			{
				T_DriverPeriodHome.Text = m_GroupDriOld.PeriodHome.ToString();
				T_DriverPeriodForeign.Text = m_GroupDriOld.PeriodForeign.ToString();
				CB_DriverHome.Checked = m_GroupDriOld.FavorHome;
			}
		}

		/// <summary>
		/// Opens the car selection dialog with the shown group's members preselected; the keys of
		/// SelectedCars become the new member list of m_GroupCarOld.
		/// </summary>
		private void B_CarGroupEdit_Click(object sender, EventArgs e)
		{
			if (m_GroupCarOld == null) return;

			try
			{
				Dictionary<int, object> idc = new Dictionary<int, object>();
				// The dictionary is used as an id set. A duplicate id in Items throws, and the
				// exception is shown.
				foreach (int idi in m_GroupCarOld.Items) idc.Add(idi, null);

				SelectCars fSelect = new SelectCars(m_DBCP, m_L, idc, true);
				if (fSelect.ShowDialog() == DialogResult.OK)
				{
					// Items are replaced only when the dialog returns OK.
					m_GroupCarOld.Items.Clear();
					foreach(KeyValuePair<int, object> p in fSelect.SelectedCars)
						m_GroupCarOld.Items.Add(p.Key);
				}
			}
			catch (Exception ex) { m_L.ShowException(ex); }
		}
		/// <summary>
		/// Driver counterpart of the car edit, using SelectDrivers and the keys of SelectedDrivers.
		/// </summary>
		private void B_DriverGroupEdit_Click(object sender, EventArgs e)
		{
			if (m_GroupDriOld == null) return;

			try
			{
				Dictionary<int, object> idd = new Dictionary<int, object>();
				foreach (int idi in m_GroupDriOld.Items) idd.Add(idi, null);

				SelectDrivers fSelect = new SelectDrivers(m_DBCP, m_L, idd, true);
				if (fSelect.ShowDialog() == DialogResult.OK)
				{
					m_GroupDriOld.Items.Clear();
					foreach (KeyValuePair<int, object> p in fSelect.SelectedDrivers)
						m_GroupDriOld.Items.Add(p.Key);
				}
			}
			catch (Exception ex) { m_L.ShowException(ex); }
		}
		
		/// <summary>
		/// After a Yes answer, removes the selected group from the combo and the list. A stored
		/// group is only queued for deletion and disappears from the database on Save.
		/// </summary>
		private void B_CarGroupDelete_Click(object sender, EventArgs e)
		{
			if (LB_CarGroup.SelectedIndex != -1 &&
				MessageBox.Show(m_L.GetString(10385, "opravdu smazat?"), "EchoTrack", MessageBoxButtons.YesNo,
				MessageBoxIcon.Question) == DialogResult.Yes)
			{
				CGroup grp = (CGroup)LB_CarGroup.SelectedItem;
				// Only groups already stored need deleting on save; new ones are just dropped.
				if (grp.IdGroup != -1) m_GroupDelCar.Add(grp.IdGroup);

				//move selection
				if (LB_CarGroup.SelectedIndex == LB_CarGroup.Items.Count - 1) LB_CarGroup.SelectedIndex--;
				else LB_CarGroup.SelectedIndex++;

				// By now the selection has moved, to the previous group when grp was last and to
				// the next one otherwise, and the handler has stored the fields into grp. Example:
				// deleting index 2 of 3 selects index 1; deleting index 0 selects index 1, which
				// becomes index 0 after removal; deleting the only group selects -1 and disables
				// the fields.
				LB_CarGroup.Items.Remove(grp);
				LB_CarGroup_SelectedIndexChanged(LB_CarGroup, EventArgs.Empty); // Mono raised it while grp still read as selected
				// Removing grp from the list keeps Save from writing it; its id, if it had one, is
				// already in m_GroupDelCar.
				m_Groups.Car.Remove(grp);
			}
		}
		/// <summary>
		/// Driver counterpart of the car delete, queuing stored ids in m_GroupDelDri.
		/// </summary>
		private void B_DriverGroupDelete_Click(object sender, EventArgs e)
		{
			if (LB_DriverGroup.SelectedIndex != -1 &&
				MessageBox.Show(m_L.GetString(10385, "opravdu smazat?"), "EchoTrack", MessageBoxButtons.YesNo,
				MessageBoxIcon.Question) == DialogResult.Yes)
			{
				CGroup grp = (CGroup)LB_DriverGroup.SelectedItem;
				if (grp.IdGroup != -1) m_GroupDelDri.Add(grp.IdGroup);

				//move selection
				if (LB_DriverGroup.SelectedIndex == LB_DriverGroup.Items.Count - 1) LB_DriverGroup.SelectedIndex--;
				else LB_DriverGroup.SelectedIndex++;

				LB_DriverGroup.Items.Remove(grp);
				LB_DriverGroup_SelectedIndexChanged(LB_DriverGroup, EventArgs.Empty); // Mono raised it while grp still read as selected
				m_Groups.Dri.Remove(grp);
			}
		}

		/// <summary>
		/// Shared by both car period boxes; sender tells which box to color. Example: typing 75x in
		/// the home box turns it red and disables Save and the car combo. Changing it back to 75
		/// turns it black, and both are enabled again only if the foreign box also parses. A value
		/// outside the int range, such as 3000000000, also throws and counts as invalid.
		/// </summary>
		private void T_CarPeriod_TextChanged(object sender, EventArgs e)
		{
			TextBox tb = (TextBox)sender;
			try
			{
				// The value is parsed only to validate it. On failure, Save and the group combo
				// are disabled, which keeps the selection handler from parsing bad text.
				int.Parse(tb.Text);
				tb.ForeColor = Color.Black;
				int n;
				// Both boxes are checked, so a valid box cannot re-enable Save while the other
				// still holds bad text.
				B_Save.Enabled = LB_CarGroup.Enabled = int.TryParse(T_CarPeriodHome.Text, out n) && int.TryParse(T_CarPeriodForeign.Text, out n);
			}
			catch (Exception) { tb.ForeColor = Color.Red; B_Save.Enabled = LB_CarGroup.Enabled = false; }
		}
		/// <summary>
		/// Driver counterpart, which gates Save and the driver combo.
		/// </summary>
		private void T_DriverPeriod_TextChanged(object sender, EventArgs e)
		{
			TextBox tb = (TextBox)sender;
			try
			{
				int.Parse(tb.Text);
				tb.ForeColor = Color.Black;
				int n;
				B_Save.Enabled = LB_DriverGroup.Enabled = int.TryParse(T_DriverPeriodHome.Text, out n) && int.TryParse(T_DriverPeriodForeign.Text, out n);
			}
			catch (Exception) { tb.ForeColor = Color.Red; B_Save.Enabled = LB_DriverGroup.Enabled = false; }
		}

		private static string SqlText(string text)
		{
			// Single quotes are doubled so the text can sit inside a quoted SQL literal. A null
			// input returns null, which string.Format writes as empty.
			return text == null ? null : text.Replace("'", "''");
		}

		/// <summary>
		/// Writes in this order: the user row with the e-mail, the main group if it is missing,
		/// then for cars and then drivers each group's plan row and members, followed by the queued
		/// deletions. Group_Add calls run at once through GetScalar because later commands need the
		/// new id. All other commands wait in the queue until Flush.
		/// </summary>
		private void B_Save_Click(object sender, EventArgs e)
		{
			try
			{
				//group_car
				CSqlCmdQueue q = new CSqlCmdQueue(m_DBCP);
				// Runs the immediate scalar calls outside the queue.
				ETSQLClass c = new ETSQLClass();

				// Both -2 and -1 are sent as -1.
				string sql = string.Format("execute etuser.DtDp_SaveUser @id = {0}, @id_user = {1}, @emails = '{2}'", 
					m_Groups.IdDtDpU < 0 ? -1 : m_Groups.IdDtDpU, m_DBCP.UserID, SqlText(T_Email.Text));
				// Queued, so it runs at the first Flush together with the car commands.
				q.Add(ProcType.OutputTable, sql);

				//MAIN
				if (m_Groups.Car.IdGroupMain == -1)
				{
					sql = string.Format("execute etuser.Group_Add @type = {0}, @name = N'GroupDt_{1}', @id_user = {2}",
						(int)EtCommonConstants.GROUP_TYPE.DtGroups, m_DBCP.UserCID, m_DBCP.UserID);
					m_Groups.Car.IdGroupMain = c.GetScalar(m_DBCP, sql, ProcType.OutputTable).ToInt32();

					sql = string.Format("execute etuser.Group_UserSave @id_user = {0}, @type = {1}, @id_group = {2}",
						 m_DBCP.UserID, (int)EtCommonConstants.GROUP_TYPE.DtGroups, m_Groups.Car.IdGroupMain);
					q.Add(ProcType.None, sql);
				}

				//to allows reset data to pasivne
				LB_CarGroup.SelectedIndex = -1;

				//GROUPS
				foreach (CGroup grp in m_Groups.Car)
				{
					//new group
					if (grp.IdGroup == -1)
					{
						// The new id is stored on the group at once, so the commands below can use
						// it and a later Save treats the group as stored.
						sql = string.Format("execute etuser.Group_Add @type = {0}, @name = N'{1}', @id_user = {2}",
						(int)EtCommonConstants.GROUP_TYPE.DtCars, SqlText(grp.Name), m_DBCP.UserID);
						grp.IdGroup = c.GetScalar(m_DBCP, sql, ProcType.OutputTable).ToInt32();

						// Links the new group into the main group.
						sql = string.Format("execute etuser.Group_ItemInsert @id_group = {0}, @id_item = {1}", m_Groups.Car.IdGroupMain, grp.IdGroup);
						q.Add(ProcType.None, sql);
					}

					// These values include the last edits only because the SelectedIndex -1 above
					// made the selection handler store the shown group's boxes.
					sql = string.Format("execute etuser.DtDp_SaveGroup @id = {0}, @id_group = {1}, @flag = {2}, @period_home = {3}, @period_foreign = {4}",
						grp.IdDtDpG, grp.IdGroup, grp.Flag, grp.PeriodHome, grp.PeriodForeign);
					q.Add(ProcType.OutputTable, sql);

					// Items are replaced as a whole: all are deleted, then the current list is
					// inserted.
					q.Add(ProcType.None, "execute etuser.Group_ItemDelete @id_group = {0}", grp.IdGroup);
					// An empty Items list leaves the group with no members after the delete.
					foreach (int idi in grp.Items)
						q.Add(ProcType.None, "execute etuser.Group_ItemInsert @id_group = {0}, @id_item = {1}", grp.IdGroup, idi);
				}

				// A deleted group loses its items, the group itself, its link from the main group
				// and its plan row.
				foreach (int idg in m_GroupDelCar)
				{
					// With only @id_group, Group_ItemDelete clears that group's members; with
					// @id_item it removes the single link from the main group.
					q.Add(ProcType.None, "execute etuser.Group_ItemDelete @id_group = {0}", idg);
					q.Add(ProcType.None, "execute etuser.Group_Remove @id_group = {0}", idg);
					q.Add(ProcType.None, "execute etuser.Group_ItemDelete @id_group = {0}, @id_item = {1}", m_Groups.Car.IdGroupMain, idg);
					q.Add(ProcType.None, "execute etuser.DtDp_DeleteGroup @id_group = {0}", idg);
				}

				//execute and reset queue
				q.Flush();
				//-----------------------

				//group_drivers
				LB_DriverGroup.SelectedIndex = -1;

				//GROUPS
				foreach (CGroup grp in m_Groups.Dri)
				{
					//new group
					if (grp.IdGroup == -1)
					{
						// Driver groups are created the same way as car groups, with the DtDrivers
						// type.
						sql = string.Format("execute etuser.Group_Add @type = {0}, @name = N'{1}', @id_user = {2}",
						(int)EtCommonConstants.GROUP_TYPE.DtDrivers, SqlText(grp.Name), m_DBCP.UserID);
						grp.IdGroup = c.GetScalar(m_DBCP, sql, ProcType.OutputTable).ToInt32();

						// Car.IdGroupMain is used because it is also set when the main group was
						// created above.
						sql = string.Format("execute etuser.Group_ItemInsert @id_group = {0}, @id_item = {1}", m_Groups.Car.IdGroupMain, grp.IdGroup);
						q.Add(ProcType.None, sql);
					}

					// Driver plan rows use the same procedure and fields as car rows.
					sql = string.Format("execute etuser.DtDp_SaveGroup @id = {0}, @id_group = {1}, @flag = {2}, @period_home = {3}, @period_foreign = {4}",
						grp.IdDtDpG, grp.IdGroup, grp.Flag, grp.PeriodHome, grp.PeriodForeign);
					q.Add(ProcType.OutputTable, sql);

					// Members are replaced as a whole, as for cars.
					q.Add(ProcType.None, "execute etuser.Group_ItemDelete @id_group = {0}", grp.IdGroup);
					foreach (int idi in grp.Items)
						q.Add(ProcType.None, "execute etuser.Group_ItemInsert @id_group = {0}, @id_item = {1}", grp.IdGroup, idi);
				}

				// Driver deletions mirror the car ones, with the link removed from
				// Dri.IdGroupMain.
				foreach (int idg in m_GroupDelDri)
				{
					q.Add(ProcType.None, "execute etuser.Group_ItemDelete @id_group = {0}", idg);
					q.Add(ProcType.None, "execute etuser.Group_Remove @id_group = {0}", idg);
					q.Add(ProcType.None, "execute etuser.Group_ItemDelete @id_group = {0}, @id_item = {1}", m_Groups.Dri.IdGroupMain, idg);
					q.Add(ProcType.None, "execute etuser.DtDp_DeleteGroup @id_group = {0}", idg);
				}

				//execute
				q.Flush();

				// Setting DialogResult closes the modally shown form; after an exception it stays
				// open.
				this.DialogResult = DialogResult.OK;
			}
			catch (Exception ex) { m_L.ShowException(ex); }
		}
		#endregion Events
	}
}

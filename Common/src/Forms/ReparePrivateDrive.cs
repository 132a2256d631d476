/*
 * Opens a modal dialog, through the static Repare entry, for one car and one time range. The
 * constructor finds the car's private-drive input and turns it into a zero-based bit index. Repare
 * then fills the grid through Localize, InitTable and LoadData before showing the dialog. LoadData
 * walks the history samples and starts a new grid row each time that bit changes. Both buttons
 * send the bit, as a mask, to an update procedure for the span in the pickers, then call LoadData
 * again over the same fixed range.
 */
using System;
using Microsoft.VisualBasic;
using System.Windows.Forms;
using System.Collections.Generic;
using static Common.CommonObjects;
using System.Drawing;

namespace Common.Forms
{
	/// <summary>
	/// Dialog for one car: lists its trip segments, split wherever the private-drive input changes,
	/// and rewrites that input's bit over a chosen span.
	/// </summary>
	public class ReparePrivateDrive : Form
	{
		private System.ComponentModel.IContainer components;
		private DataGridView LV_Data;
		private GroupBox G_Set;
		private DateTimePicker DT_From;
		private Label L_From;
		private Button B_OfficialDrive;
		private Button B_PrivateDrive;
		private Label L_To;
		private DateTimePicker DT_To;
		private Button B_Close;

		/// <summary>
		/// Set once in the constructor. The range is not changed later, so every reload queries the
		/// same span.
		/// </summary>
		private int m_iCarID;
		private DateTime m_dtFrom, m_dtTo;
		private DB_CP m_DBCP;
		private ETSQLClass m_SQL;
		private Localizer m_L;
		private string m_sCarName;
		/// <summary>
		/// Zero-based bit index. LoadData uses it to read the state, and both buttons use it to
		/// build their masks.
		/// </summary>
		private byte m_bInput;

		protected override void Dispose( bool disposing )
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Builds the controls with default texts, which Localize later passes as fallbacks. The
		/// pickers use the same display format as the confirmation messages.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( ReparePrivateDrive ) );
			LV_Data = new DataGridView();
			G_Set = new GroupBox();
			B_OfficialDrive = new Button();
			B_PrivateDrive = new Button();
			L_To = new Label();
			DT_To = new DateTimePicker();
			L_From = new Label();
			DT_From = new DateTimePicker();
			B_Close = new Button();
			( (System.ComponentModel.ISupportInitialize)LV_Data ).BeginInit();
			G_Set.SuspendLayout();
			SuspendLayout();

			//---------------------------
			// LV_Data
			//---------------------------
			LV_Data.AllowUserToAddRows = false;
			LV_Data.AllowUserToDeleteRows = false;
			LV_Data.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			LV_Data.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			LV_Data.Location = new Point( 12, 12 );
			LV_Data.MultiSelect = false;
			LV_Data.Name = "LV_Data";
			LV_Data.ReadOnly = true;
			LV_Data.RowHeadersVisible = false;
			LV_Data.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			LV_Data.ShowEditingIcon = false;
			LV_Data.Size = new Size( 507, 241 );
			LV_Data.TabIndex = 0;

			//---------------------------
			// G_Set
			//---------------------------
			G_Set.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			G_Set.Controls.Add( B_OfficialDrive );
			G_Set.Controls.Add( B_PrivateDrive );
			G_Set.Controls.Add( L_To );
			G_Set.Controls.Add( DT_To );
			G_Set.Controls.Add( L_From );
			G_Set.Controls.Add( DT_From );
			G_Set.Location = new Point( 12, 259 );
			G_Set.Name = "G_Set";
			G_Set.Size = new Size( 200, 138 );
			G_Set.TabIndex = 1;
			G_Set.TabStop = false;

			//---------------------------
			// B_OfficialDrive
			//---------------------------
			B_OfficialDrive.Location = new Point( 9, 100 );
			B_OfficialDrive.Name = "B_OfficialDrive";
			B_OfficialDrive.Size = new Size( 179, 23 );
			B_OfficialDrive.TabIndex = 5;
			B_OfficialDrive.Text = "nastavit sluzebni jizdu";
			B_OfficialDrive.UseVisualStyleBackColor = true;
			B_OfficialDrive.Click += new EventHandler( B_OfficialDrive_Click );

			//---------------------------
			// B_PrivateDrive
			//---------------------------
			B_PrivateDrive.Location = new Point( 9, 71 );
			B_PrivateDrive.Name = "B_PrivateDrive";
			B_PrivateDrive.Size = new Size( 179, 23 );
			B_PrivateDrive.TabIndex = 4;
			B_PrivateDrive.Text = "nastavit soukromou jizdu";
			B_PrivateDrive.UseVisualStyleBackColor = true;
			B_PrivateDrive.Click += new EventHandler( B_PrivateDrive_Click );

			//---------------------------
			// L_To
			//---------------------------
			L_To.AutoSize = true;
			L_To.Location = new Point( 6, 49 );
			L_To.Name = "L_To";
			L_To.Size = new Size( 22, 13 );
			L_To.TabIndex = 3;
			L_To.Text = "do:";

			//---------------------------
			// DT_To
			//---------------------------
			DT_To.CustomFormat = "dd.MM.yyyy HH:mm:ss";
			DT_To.Format = DateTimePickerFormat.Custom;
			DT_To.Location = new Point( 59, 45 );
			DT_To.Name = "DT_To";
			DT_To.Size = new Size( 129, 20 );
			DT_To.TabIndex = 2;

			//---------------------------
			// L_From
			//---------------------------
			L_From.AutoSize = true;
			L_From.Location = new Point( 6, 23 );
			L_From.Name = "L_From";
			L_From.Size = new Size( 22, 13 );
			L_From.TabIndex = 1;
			L_From.Text = "od:";

			//---------------------------
			// DT_From
			//---------------------------
			DT_From.CustomFormat = "dd.MM.yyyy HH:mm:ss";
			DT_From.Format = DateTimePickerFormat.Custom;
			DT_From.Location = new Point( 59, 19 );
			DT_From.Name = "DT_From";
			DT_From.Size = new Size( 129, 20 );
			DT_From.TabIndex = 0;

			//---------------------------
			// B_Close
			//---------------------------
			B_Close.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			B_Close.DialogResult = DialogResult.Cancel;
			B_Close.Location = new Point( 444, 374 );
			B_Close.Name = "B_Close";
			B_Close.Size = new Size( 75, 23 );
			B_Close.TabIndex = 3;
			B_Close.Text = "zavrit";
			B_Close.UseVisualStyleBackColor = true;

			//---------------------------
			// ReparePrivateDrive
			//---------------------------
			AutoScaleDimensions = new SizeF( 6f, 13f );
			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = B_Close;
			ClientSize = new Size( 531, 402 );
			Controls.Add( B_Close );
			Controls.Add( G_Set );
			Controls.Add( LV_Data );
			Icon = (Icon)resources.GetObject( "$this.Icon" );
			Name = "ReparePrivateDrive";
			ShowInTaskbar = false;
			Text = "ReparePrivateDrive";
			( (System.ComponentModel.ISupportInitialize)LV_Data ).EndInit();
			G_Set.ResumeLayout( false );
			G_Set.PerformLayout();
			ResumeLayout( false );
		}

		/// <summary>
		/// Returns null after the dialog closes. On any failure, including a car with no valid
		/// private-drive input, it shows the exception and returns its message.
		/// </summary>
		public static string Repare( DB_CP DBCP, int iCarID, DateTime dtFrom, DateTime dtTo, Localizer L)
		{
			try
			{
				ReparePrivateDrive RPD = new ReparePrivateDrive(DBCP, iCarID, dtFrom, dtTo, L);
				// InitTable must run before LoadData, because LoadData addresses cells by the
				// column names that InitTable creates.
				RPD.Localize();
				RPD.InitTable();
				RPD.LoadData();

				// The dialog result is ignored. Any update a button made has already been executed
				// by the time the dialog closes.
				RPD.ShowDialog();

				return null;
			}
			catch (Exception ex)
			{
				( L ?? new Localizer(DBCP) ).ShowException(ex, true);

				return ex.Message;
			}
		}

		public ReparePrivateDrive( DB_CP DBCP, int iCarID, DateTime dtFrom, DateTime dtTo, Localizer L )
		{
			// Controls must exist before Localize reads their current texts.
			InitializeComponent(); // sequence is important

			m_DBCP = DBCP;
			m_iCarID = iCarID;
			m_dtFrom = dtFrom;
			m_dtTo = dtTo;

			// Uses the same fallback as Repare's catch block when no localizer is given.
			if (L == null) m_L = new Localizer(m_DBCP);
			else m_L = L;

			m_SQL = new ETSQLClass();

			try
			{
				// The name is only used in the title, so a lookup failure leaves it empty instead
				// of aborting.
				m_sCarName = ( new CarInfo( m_DBCP, m_iCarID ) ).ToString();
			}
			catch (Exception)
			{
				m_sCarName = String.Empty;
			}

			//----------------------
			// read input setting
			//----------------------
			Signals SIn = new Signals(m_DBCP, m_iCarID);
			string sInput = null;

			// The first signal whose SignalCID is "PRIVATE DRIVE" wins.
			foreach(KeyValuePair<string, SignalInfo> SI in SIn)
			{
				if (SI.Value.SignalCID == "PRIVATE DRIVE")
				{
					sInput = SI.Value.CID;
					break;
				}
			}

			// An empty CID is treated the same as no matching signal.
			if (sInput == null || sInput.Length == 0)
			{
				throw new Exception( m_L.GetString( 31203, "vozidlo nema nastaven vstup soukroma jizda" ) );
			}

			// Only inputs written as "BI_0" plus one more character are accepted, so only
			// single-digit input numbers fit.
			if (sInput.Length != 5 || sInput.Substring( 0, 4 ) != "BI_0")
			{
				// A wrongly formed input gets a different message than a missing one, so the two
				// cases can be told apart.
				throw new Exception( m_L.GetString( 31204, "vozidlo ma spatne nastaven vstup soukroma jizda" ) );
			}

			// Last character is the one-based input number; subtracting 1 gives the zero-based bit
			// index. For example, "BI_03" gives bit 2.
			m_bInput = (byte)( Convert.ToByte( sInput.Substring(4) ) - 1 );
		}

		private void Localize()
		{
			// Current control texts serve as fallbacks, so this must run after
			// InitializeComponent.
			Text		= m_L.GetString( 31205, Text		) + " - " + m_sCarName;
			L_From		.Text = m_L.GetString( 50106, L_From		.Text );
			L_To		.Text = m_L.GetString( 50107, L_To		.Text );
			B_PrivateDrive.Text = m_L.GetString( 31206, B_PrivateDrive.Text );
			B_OfficialDrive.Text = m_L.GetString( 31207, B_OfficialDrive.Text );
			B_Close		.Text = m_L.GetString( 10008, B_Close		.Text );
		}

		private void InitTable()
		{
			// Index of the column just added. It is incremented before each column is configured.
			int i = -1;

			LV_Data.Columns.Clear();

			LV_Data.DefaultCellStyle					.Alignment = DataGridViewContentAlignment.MiddleLeft;
			LV_Data.ColumnHeadersDefaultCellStyle		.Alignment = DataGridViewContentAlignment.MiddleCenter;

			//---------------------------
			// FROM
			//---------------------------
			LV_Data.Columns.Add( new DataGridViewTextBoxColumn() );
			// The names set here (FROM, TO, TYPE, DISTANCE, DURATION) are the keys LoadData uses
			// to reach cells.
			i++; LV_Data.Columns[i].HeaderText = m_L.GetString( 31198, "od" ); LV_Data.Columns[i].Name = "FROM";
			LV_Data.Columns[i].Width = 110;
			LV_Data.Columns[i].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;

			//---------------------------
			// TO
			//---------------------------
			LV_Data.Columns.Add( new DataGridViewTextBoxColumn() );
			i++; LV_Data.Columns[i].HeaderText = m_L.GetString( 31198, "do" ); LV_Data.Columns[i].Name = "TO";
			LV_Data.Columns[i].Width = 110;
			LV_Data.Columns[i].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;

			//---------------------------
			// TYPE
			//---------------------------
			LV_Data.Columns.Add( new DataGridViewTextBoxColumn() );
			i++; LV_Data.Columns[i].HeaderText = m_L.GetString( 31200, "typ jizdy" ); LV_Data.Columns[i].Name = "TYPE";
			LV_Data.Columns[i].Width = 80;
			LV_Data.Columns[i].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;

			//---------------------------
			// DISTANCE
			//---------------------------
			LV_Data.Columns.Add( new DataGridViewTextBoxColumn() );
			i++; LV_Data.Columns[i].HeaderText = m_L.GetString( 10327, "vzdalenost" ); LV_Data.Columns[i].Name = "DISTANCE";
			LV_Data.Columns[i].Width = 90;
			LV_Data.Columns[i].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;

			//---------------------------
			// DURATION
			//---------------------------
			LV_Data.Columns.Add( new DataGridViewTextBoxColumn() );
			i++; LV_Data.Columns[i].HeaderText = m_L.GetString( 15117, "trvani" ); LV_Data.Columns[i].Name = "DURATION";
			LV_Data.Columns[i].Width = 80;
			LV_Data.Columns[i].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
		}

		private void LoadData()
		{
			// Clearing first makes each reload after a button click replace the grid instead of
			// appending to it.
			LV_Data.Rows.Clear();

			// Range bounds go to the procedure as UTC OLE Automation dates.
			string sCmd = "execute CarData_GetHistory " + m_iCarID.ToString() + ", "
				+ CommonMethods.ETConvert.DoubleToString( m_dtFrom.ToUniversalTime().ToOADate() ) + ", "
				+ CommonMethods.ETConvert.DoubleToString( m_dtTo.ToUniversalTime().ToOADate() ) + ", 0, 0, "
				+ m_DBCP.LangID.ToString();

			// A null reader skips the whole loop and leaves the grid empty.
			ETDataReader dr = m_SQL.GetDr( m_DBCP, sCmd, ProcType.OutputReturnTable );

			// Index of the next grid row. It matches the row count, because the rows were cleared
			// above.
			int ir = 0;
			long lFirstDistance, lPrevDistance;
			// -1 marks that no sample has been read yet, since a real bit value is only 0 or 1.
			int iPrevBin = -1;
			int iBin;
			DateTime dtPosFirst, dtPosPrev;

			lPrevDistance = -1;
			lFirstDistance = -1;
			dtPosPrev = DateTime.MinValue;
			dtPosFirst = DateTime.MinValue;

			if (dr != null)
			{
				while (dr.Read())
				{
					// Isolates this input's bit from the row's digital input word. For example,
					// with bit 2 and bin_in 6, the result is 1.
					iBin = ((dr.GetInt32("bin_in") >> m_bInput) & 1 );

					// These are updated before the state check, so a closed row ends at the first
					// sample of the new state. Each row's TO therefore equals the next row's FROM.
					dtPosPrev = CommonMethods.Round( dr.GetDateTime("sample_time") ).ToLocalTime().AddMilliseconds( 4 );
					lPrevDistance = dr.GetInt64("distance");

					// First row only opens the first segment.
					if (iPrevBin == -1)
					{
						iPrevBin = iBin;
						lFirstDistance = dr.GetInt64("distance");
						dtPosFirst = CommonMethods.Round( dr.GetDateTime("sample_time") ).ToLocalTime().AddMilliseconds( 4 );
					}
					else if(iPrevBin != iBin)
					{
						// A row is written only when the state changes, and it carries the state
						// that just ended (iPrevBin), not the new one.
						LV_Data.Rows.Add();
						LV_Data.Rows[ir].Cells["FROM"].Value = dtPosFirst;
						LV_Data.Rows[ir].Cells["TO"].Value = dtPosPrev;
						// Bit 1 selects text 31201 and bit 0 selects text 31202.
						LV_Data.Rows[ir].Cells["TYPE"].Value = m_L.GetString( 31202 - iPrevBin, "soukroma/sluzebni" );
						// Distance delta divided by 1000. For example, 15000 to 27345 shows
						// 12.345.
						LV_Data.Rows[ir].Cells["DISTANCE"].Value = ( lPrevDistance - lFirstDistance ) / (double)1000;
						LV_Data.Rows[ir].Cells["DURATION"].Value = CommonMethods.TimeSpanToString( dtPosPrev - dtPosFirst );

						ir++;
						// The new segment starts at this sample's time and distance. These are the
						// same values just used as the old segment's end.
						iPrevBin = iBin;
						lFirstDistance = lPrevDistance;
						dtPosFirst = dtPosPrev;
					}
				}

				dr.Close();

				// Emits the still-open last segment. MinValue here means the reader returned no
				// rows. A single row yields a zero-length entry.
				if (dtPosFirst > DateTime.MinValue)
				{
					// Like the rows inside the loop, this row is added at index ir, which still
					// points to the next free row.
					LV_Data.Rows.Add();
					LV_Data.Rows[ir].Cells["FROM"].Value = dtPosFirst;
					LV_Data.Rows[ir].Cells["TO"].Value = dtPosPrev;
					LV_Data.Rows[ir].Cells["TYPE"].Value = m_L.GetString( 31202 - iPrevBin, "soukroma/sluzebni" );
					LV_Data.Rows[ir].Cells["DISTANCE"].Value = ( lPrevDistance - lFirstDistance ) / (double)1000;
					LV_Data.Rows[ir].Cells["DURATION"].Value = CommonMethods.TimeSpanToString( dtPosPrev - dtPosFirst );
				}
			}
		}

		private void B_PrivateDrive_Click(object sender, EventArgs e)
		{
			// Both dates in the message come from the pickers in local time, in the same format
			// the pickers display.
			string sText = m_L.GetString( 31211, "soukroma jizda od {0} do {1}?" );

			// Declining the question returns before any database call is made.
			if (System.Windows.Forms.MessageBox.Show( String.Format( sText, DT_From.Value.ToString( "dd.MM.yyyy HH:mm:ss" ), DT_To.Value.ToString( "dd.MM.yyyy HH:mm:ss" ) ),
				"DrabeVia", MessageBoxButtons.YesNo, MessageBoxIcon.Question )
				!= DialogResult.Yes) return;

			// Picker values are local time and are sent as UTC, as LoadData also queries in UTC.
			string sCmd = String.Format( "execute etuser.CarData_UpdateBinIn @bin_in = {0}, @id_car = {1}, @date_from = '{2:yyyyMMdd HH:mm:ss}', @date_to = '{3:yyyyMMdd HH:mm:ss}', @or = 1",
				1 << m_bInput,
				m_iCarID,
				DT_From.Value.ToUniversalTime(),
				DT_To.Value.ToUniversalTime() );

			// If the call fails, the error is shown and LoadData is skipped, so the grid keeps its
			// previous rows.
			try
			{
				m_SQL.Exec( m_DBCP, sCmd, ProcType.None );

				// Reload so the grid shows the rewritten segments.
				LoadData();
			}
			catch (Exception ex)
			{
				m_L.ShowException( ex );
			}
		}

		private void B_OfficialDrive_Click(object sender, EventArgs e)
		{
			string sText = m_L.GetString( 31212, "sluzebni jizda od {0} do {1}?" );

			if (System.Windows.Forms.MessageBox.Show( String.Format( sText, DT_From.Value.ToString( "dd.MM.yyyy HH:mm:ss" ), DT_To.Value.ToString( "dd.MM.yyyy HH:mm:ss" ) ),
				"DrabeVia", MessageBoxButtons.YesNo, MessageBoxIcon.Question )
				!= DialogResult.Yes) return;

			// The mask is every bit except this input's, cut to 16 bits; for example, bit 2 gives
			// ~4 = -5, which is 65531 as ushort. It is sent with @or = 0.
			string sCmd = String.Format( "execute etuser.CarData_UpdateBinIn @bin_in = {0}, @id_car = {1}, @date_from = '{2:yyyyMMdd HH:mm:ss}', @date_to = '{3:yyyyMMdd HH:mm:ss}', @or = 0",
				(ushort)~( 1 << m_bInput ),
				m_iCarID,
				DT_From.Value.ToUniversalTime(),
				DT_To.Value.ToUniversalTime() );

			// Same error handling as the private-drive button: a failure leaves the grid
			// unchanged.
			try
			{
				m_SQL.Exec( m_DBCP, sCmd, ProcType.None );

				LoadData();
			}
			catch (Exception ex)
			{
				m_L.ShowException( ex );
			}
		}
	}
}

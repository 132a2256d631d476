/*
 * Configuration dialog that edits the stored login, language and smart-card reader, and installs,
 * removes, starts, stops or restarts the Windows service named after the running executable. The
 * Load handler reads the settings into an ETSettings object, which Save writes back. After every
 * service action, SetServiceStatus re-reads the service state and enables only the buttons that
 * fit it. The static Install and Uninstall methods work without the form, while the button
 * handlers wrap the same service calls and show a localized message when an exception occurs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ServiceProcess;
using System.Configuration.Install;
using System.IO;

using Common;

namespace ATR
{
	/// <summary>
	/// Settings dialog for the service. The service is always addressed by the executable's file
	/// name, so renaming the executable changes which service is controlled.
	/// </summary>
	public class ServiceConfig : Form
	{		
		/// <summary>
		/// Maps the language radio buttons to three-letter codes. If no button is checked, or the
		/// stored code is unknown, English ("ENU") is used.
		/// </summary>
		private string Lang
		{
			// All four buttons share the P_Language panel, so at most one of these tests can be
			// true.
			get
			{
				if( RB_CZ.Checked ) return "CSY";
				if( RB_EN.Checked ) return "ENU";
				if( RB_SK.Checked ) return "SKY";
				if( RB_PL.Checked ) return "PLK";
				return "ENU";
			}
			// Setting Checked on one button clears the others in the same panel, so nothing is
			// unchecked explicitly; any other code, including null, falls to the default branch.
			set
			{
				switch( value )
				{
				case "CSY": RB_CZ.Checked = true; break;
				case "ENU": RB_EN.Checked = true; break;
				case "SKY": RB_SK.Checked = true; break;
				case "PLK": RB_PL.Checked = true; break;
				default: RB_EN.Checked = true; break;
				}
			}
		}

		/// <summary>
		/// The flag is only stored here; the Load handler reads it to choose the settings source
		/// and which help controls are shown.
		/// </summary>
		public ServiceConfig(bool boDB)
		{
			InitializeComponent();
			m_boDB = boDB;
			
			// For example, "ATR.exe" gives the service name "ATR".
			m_ServiceName = Path.GetFileNameWithoutExtension(Application.ExecutablePath);			
		}


		/// <summary>
		/// Builds the settings and localizer, fills the fields and the reader list, then localizes
		/// the texts and sets the service buttons; any exception in these steps is shown and the
		/// form is closed.
		/// </summary>
		private void ServiceConfig_Load(object sender, EventArgs e)
		{
			try
			{
				// Without a database of its own, a fixed server string is passed; with one, null
				// is passed.
				m_Settings = new ETSettings( true, "TachoTel.xml", m_boDB ? null : "db.fleet-data.example,1433" );

				// The localizer is built from the database connection settings, so it must come
				// after m_Settings and before any GetString call, including the one in the catch
				// block.
				m_L = new Localizer( m_Settings.DBCP );
				Lang = m_Settings.DBCP.Lang;
				// With no stored login, the text boxes keep their empty designer values.
				if( m_Settings.UserInfo != null )
				{
					T_TTUser.Text = m_Settings.UserInfo.Uid; 
					T_TTPassword.Text = m_Settings.UserInfo.Password;
				}

				// Without a database, the database button is hidden and a tooltip explains where
				// the login comes from.
				if( ! m_boDB ) 
				{
					B_DbSet.Visible = false;
					ToolTip tt = new ToolTip();
					tt.SetToolTip( PB_QuestionMark, m_L.GetString( 43764, "uzivatelske jmeno a heslo ziskate po prirazeni prvni namontovane jednotky" ));
				}
				else PB_QuestionMark.Visible = false;

				// A null or empty reader list leaves the combo box empty and its SelectedIndex at
				// -1.
				SmartCardReader reader = new SmartCardReader();
				string[] asReaders = reader.Readers;
				if( asReaders != null && asReaders.Length > 0 ) 
				{
					LB_Reader.Items.AddRange( asReaders );
					// If the saved reader is no longer present, setting SelectedItem leaves the
					// index at -1, so the next line falls back to the first reader.
					if( m_Settings.Jalveren_SmartCardReader != null && m_Settings.Jalveren_SmartCardReader.Length > 0 )
						LB_Reader.SelectedItem = m_Settings.Jalveren_SmartCardReader;

					if( LB_Reader.SelectedIndex == -1 ) LB_Reader.SelectedIndex = 0;
				}

				// SetServiceStatus reads LB_Reader.SelectedIndex, so it must run after the reader
				// list is filled. With no readers, Start stays disabled.
				Localize();
				SetServiceStatus();
			}
			catch( Exception ex )
			{
				// m_L is still null when the failure happened before the localizer was built, so a
				// plain message box is used instead.
				if( m_L != null ) m_L.ShowException( ex );
				else MessageBox.Show( ex.Message );
				Close();
			}
		}

		/// <summary>
		/// Looks up each control's text by numeric id, passing the current designer text as the
		/// second argument; the title also gets the program version appended.
		/// </summary>
		private void Localize()
		{
			Text = m_L.GetString( 43769, Text ) + " - " + ATRCommon.Version( false );

			G_TT.Text = m_L.GetString( 11004, G_TT.Text );

			L_TTUser.Text = m_L.GetString( 13124, L_TTUser.Text );
			L_TTPassword.Text = m_L.GetString( 13125, L_TTPassword.Text );
			L_Language.Text = m_L.GetString( 13056, L_Language.Text );

			G_Service.Text = m_L.GetString( 43749, G_Service.Text );
			B_Install.Text = m_L.GetString( 43750, B_Install.Text );
			B_Uninstall.Text = m_L.GetString( 43751, B_Uninstall.Text );
			B_Start.Text = m_L.GetString( 43752, B_Start.Text );
			B_Stop.Text = m_L.GetString( 43753, B_Stop.Text );
			B_Restart.Text = m_L.GetString( 43754, B_Restart.Text );

			L_Reader.Text = m_L.GetString( 43678, L_Reader.Text );

			B_Save.Text = m_L.GetString( 10037, B_Save.Text );
			B_Cancel.Text = m_L.GetString( 10008, B_Cancel.Text );
		}
		
		/// <summary>
		/// Copies the dialog values into m_Settings and stores them with SaveDb; the form stays
		/// open afterwards, and a failure only shows the exception message.
		/// </summary>
		private void B_Save_Click(object sender, EventArgs e)
		{
			try
			{
				using( new CommonObjects.WaitCursor() )
				{
					// The language is written both globally and into the database connection
					// settings.
					m_Settings.Global_Language = m_Settings.DBCP.Lang = Lang;
					// A new user-info object replaces the old one on every save, even when both
					// fields are empty.
					m_Settings.UserInfo = new ETSettings.CUserInfo( T_TTUser.Text, T_TTPassword.Text );
					// With nothing selected, the previously saved reader is kept.
					if( LB_Reader.SelectedIndex != -1 ) m_Settings.Jalveren_SmartCardReader = (string)LB_Reader.SelectedItem;
					m_Settings.SaveDb();
				}
			}
			catch( Exception ex )
			{
				MessageBox.Show( ex.Message );
			}
		}

		private void B_Cancel_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Static, so it runs without the form. Install and Commit are called in sequence, and
		/// exceptions reach the caller.
		/// </summary>
		public static void Install()
		{
			// Runs the installer components found in the running executable; the empty array
			// passes no command-line options.
			AssemblyInstaller installer = new AssemblyInstaller( Application.ExecutablePath, new string[] { });
			installer.UseNewContext = true;
			installer.Install(null);
			installer.Commit(null);			
		}


		/// <summary>
		/// Uses the static Install and, on success, refreshes the buttons; an exception from any
		/// step inside the block shows a single localized message.
		/// </summary>
		private void B_Install_Click(object sender, EventArgs e)
		{
			try
			{
				using( new CommonObjects.WaitCursor() )
				{
					Install();
					SetServiceStatus();
				}
			}
			catch
			{
				MessageBox.Show( m_L.GetString( 13226, "Službu se nepodařilo nainstalovat" ), "EchoTrack" );
			}
		}

		/// <summary>
		/// Static counterpart of the uninstall button. A running service is stopped and awaited
		/// before its registration is removed.
		/// </summary>
		public static void Uninstall()
		{
			// The same name rule as the constructor, recomputed because this static method has no
			// instance.
			string sService = Path.GetFileNameWithoutExtension(Application.ExecutablePath);
			ServiceController sc = new ServiceController( sService );
			// If no service with this name is registered, reading Status throws and the exception
			// reaches the caller.
			if( sc.Status == ServiceControllerStatus.Running ) 
			{
				sc.Stop();	
				// WaitForStatus has no timeout here and blocks until the service reports Stopped.
				sc.WaitForStatus( ServiceControllerStatus.Stopped );
			}

			// ServiceInstaller.Uninstall removes the service registered under ServiceName; the
			// installer gets a new, empty context.
			ServiceInstaller installer = new ServiceInstaller();
			InstallContext context = new InstallContext( );
			installer.Context = context;
			installer.ServiceName = sService;
			installer.Uninstall(null);
		}

		private void B_Uninstall_Click(object sender, EventArgs e)
		{
			// Stops a running service first. If the stop fails, its error message is shown and the
			// uninstall is still attempted.
			B_Stop_Click( null, null );
			try
			{
				using( new CommonObjects.WaitCursor() )
				{
					// The same removal steps as the static Uninstall, but the stop was already
					// attempted above, so this block does not wait for the service itself.
					ServiceInstaller installer  = new ServiceInstaller();
					InstallContext context = new InstallContext( );
					installer.Context = context;
					installer.ServiceName = m_ServiceName;
					installer.Uninstall(null);
					SetServiceStatus();
				}
			}
			catch
			{
				MessageBox.Show( m_L.GetString( 13225, "Službu se nepodařilo odinstalovat" ), "EchoTrack" );
			}
		}

		private void B_Start_Click(object sender, EventArgs e)
		{
			try
			{
				// A new controller is created on each click, so Status is read fresh.
				ServiceController sc = new ServiceController( m_ServiceName );
				// Only a fully stopped service is started. A pending state does nothing and shows
				// no message.
				if( sc.Status == ServiceControllerStatus.Stopped ) 
				{
					using( new CommonObjects.WaitCursor() )
					{
						sc.Start();	
						// A service that does not reach Running within 30 s counts as not started.
						sc.WaitForStatus( ServiceControllerStatus.Running, TimeSpan.FromSeconds( 30 ) );
						SetServiceStatus();
					}
				}
			}
			catch
			{
				MessageBox.Show( m_L.GetString( 13222, "Službu se nepodařilo spustit. Zkontrolujte, zda je správně nainstalována." ), "EchoTrack" );
			}
		}

		/// <summary>
		/// Unlike Start, the wait here has no timeout, so the dialog blocks until the service
		/// reports Stopped; any state other than Running is left alone.
		/// </summary>
		private void B_Stop_Click(object sender, EventArgs e)
		{
			try
			{
				ServiceController sc = new ServiceController( m_ServiceName );
				if( sc.Status == ServiceControllerStatus.Running ) 
				{
					using( new CommonObjects.WaitCursor() )
					{
						sc.Stop();	
						sc.WaitForStatus( ServiceControllerStatus.Stopped );
						SetServiceStatus();
					}
				}
			}
			catch
			{				
				MessageBox.Show( m_L.GetString( 13223, "Při zastavování služby došlo k chybě" ), "EchoTrack" );
			}
		}

		private void B_Restart_Click(object sender, EventArgs e)
		{
			try
			{
				ServiceController sc = new ServiceController( m_ServiceName );
				using( new CommonObjects.WaitCursor() )
				{
					if( sc.Status == ServiceControllerStatus.Running ) 
					{
						sc.Stop();	
						// WaitForStatus returns only once the controller sees Stopped, so the
						// Status check below then takes the start branch.
						sc.WaitForStatus( ServiceControllerStatus.Stopped );
					}
					
					// This branch also covers a service that was already stopped. A service in a
					// pending state is neither stopped nor started; only the buttons are
					// refreshed.
					if( sc.Status == ServiceControllerStatus.Stopped ) 
					{
						sc.Start();	
						sc.WaitForStatus( ServiceControllerStatus.Running, TimeSpan.FromSeconds( 30 ) );
					}
					SetServiceStatus();
				}
			}
			catch
			{				
				MessageBox.Show( m_L.GetString( 13224, "Při restartu služby došlo k chybě" ), "EchoTrack" );
			}
		}

		/// <summary>
		/// Enables the service buttons from the current state. Without administrator rights, every
		/// button is disabled.
		/// </summary>
		private void SetServiceStatus()
		{
			// The admin check comes first, so for a user without administrator rights the service
			// is never queried.
			if( CommonMethods.IsAdministrator() )
			{
				ServiceController sc = new ServiceController( m_ServiceName );
				try
				{
					// Status throws when no service with this name is registered; the catch below
					// treats that as not installed and enables only Install.
					if( sc.Status == ServiceControllerStatus.Running ) 
					{				
						B_Restart.Enabled = B_Stop.Enabled = true;
						B_Start.Enabled = B_Install.Enabled = B_Uninstall.Enabled = false;
					}
					else
					{
						// Starting requires a selected reader.
						B_Start.Enabled = LB_Reader.SelectedIndex == -1 ? false : true;
						// Any non-running state, pending ones included, allows Uninstall but not
						// Stop or Restart; Install stays off because the service exists.
						B_Uninstall.Enabled = true;
						B_Restart.Enabled = B_Stop.Enabled = B_Install.Enabled = false;
					}
				}
				catch
				{
					B_Install.Enabled = true;
					B_Restart.Enabled = B_Uninstall.Enabled = B_Start.Enabled = B_Stop.Enabled = false;
				}
			}
			else
			{
				B_Install.Enabled = B_Restart.Enabled = B_Uninstall.Enabled = B_Start.Enabled = B_Stop.Enabled = false;

				// This help icon is hidden in the designer and shown only here, to explain why
				// every button is off.
				PB_ServiceManipulation.Visible = true;
				new ToolTip().SetToolTip(PB_ServiceManipulation, m_L.GetString( 43765, "manipulace se sluzbou je mozna pouze pri spusteni jako spravce" ));
			}
		}

		private void B_DbSet_Click(object sender, EventArgs e)
		{
			// This button is visible only when the instance has its own database, as set in the
			// Load handler.
			DBSetAtr dbs = new DBSetAtr( m_Settings.DBCP, m_L, true );
			// The database dialog may change the language, so the radio buttons are resynced.
			if( dbs.ShowDialog() == DialogResult.OK ) Lang = m_Settings.DBCP.Lang;
		}

		/// <summary>
		/// Null until the Load handler builds it; Save and the database dialog both use it.
		/// </summary>
		private ETSettings m_Settings;
		/// <summary>
		/// Set once in the constructor and used by each instance service call.
		/// </summary>
		private string m_ServiceName;
		/// <summary>
		/// Null until Load creates it; the catch in Load checks for that.
		/// </summary>
		private Localizer m_L;
		/// <summary>
		/// True when the instance has its own database; chooses the settings source and which help
		/// controls are visible.
		/// </summary>
		private bool m_boDB;


		#region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private System.Windows.Forms.GroupBox G_TT;
		private System.Windows.Forms.TextBox T_TTPassword;
		private System.Windows.Forms.Label L_TTPassword;
		private System.Windows.Forms.TextBox T_TTUser;
		private System.Windows.Forms.Label L_TTUser;
		private System.Windows.Forms.Button B_Save;
		private System.Windows.Forms.Button B_Cancel;
		private System.Windows.Forms.Label L_Reader;
		/// <summary>
		/// The drop-down list style allows only readers from the list, and SelectedIndex stays -1
		/// until one is chosen.
		/// </summary>
		private System.Windows.Forms.ComboBox LB_Reader;
		private System.Windows.Forms.GroupBox G_Service;
		private System.Windows.Forms.Button B_Stop;
		private System.Windows.Forms.Button B_Uninstall;
		private System.Windows.Forms.Button B_Start;
		private System.Windows.Forms.Button B_Install;
		private System.Windows.Forms.Button B_Restart;
		private System.Windows.Forms.Button B_DbSet;

		// Required designer variable.
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// The four language radio buttons share this panel, which makes them one group where
		/// checking one clears the others.
		/// </summary>
		private System.Windows.Forms.Panel P_Language;
        private System.Windows.Forms.RadioButton RB_SK;
        private System.Windows.Forms.RadioButton RB_CZ;
        private System.Windows.Forms.RadioButton RB_EN;
        private System.Windows.Forms.RadioButton RB_PL;
        private System.Windows.Forms.Label L_Language;
        /// <summary>
        /// Hidden in Load when the instance has its own database; otherwise it carries the login
        /// tooltip.
        /// </summary>
        private PictureBox PB_QuestionMark;
        /// <summary>
        /// Hidden by default and shown by SetServiceStatus only for a user without administrator
        /// rights.
        /// </summary>
        private PictureBox PB_ServiceManipulation;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.G_TT = new System.Windows.Forms.GroupBox();
			this.PB_QuestionMark = new System.Windows.Forms.PictureBox();
			this.P_Language = new System.Windows.Forms.Panel();
			this.RB_SK = new System.Windows.Forms.RadioButton();
			this.RB_CZ = new System.Windows.Forms.RadioButton();
			this.RB_EN = new System.Windows.Forms.RadioButton();
			this.RB_PL = new System.Windows.Forms.RadioButton();
			this.L_Language = new System.Windows.Forms.Label();
			this.T_TTPassword = new System.Windows.Forms.TextBox();
			this.L_TTPassword = new System.Windows.Forms.Label();
			this.T_TTUser = new System.Windows.Forms.TextBox();
			this.L_TTUser = new System.Windows.Forms.Label();
			this.B_Save = new System.Windows.Forms.Button();
			this.B_Cancel = new System.Windows.Forms.Button();
			this.L_Reader = new System.Windows.Forms.Label();
			this.LB_Reader = new System.Windows.Forms.ComboBox();
			this.G_Service = new System.Windows.Forms.GroupBox();
			this.PB_ServiceManipulation = new System.Windows.Forms.PictureBox();
			this.B_Restart = new System.Windows.Forms.Button();
			this.B_Stop = new System.Windows.Forms.Button();
			this.B_Uninstall = new System.Windows.Forms.Button();
			this.B_Start = new System.Windows.Forms.Button();
			this.B_Install = new System.Windows.Forms.Button();
			this.B_DbSet = new System.Windows.Forms.Button();
			this.G_TT.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.PB_QuestionMark)).BeginInit();
			this.P_Language.SuspendLayout();
			this.G_Service.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.PB_ServiceManipulation)).BeginInit();
			this.SuspendLayout();
			// 
			// G_TT
			// 
			this.G_TT.Controls.Add(this.PB_QuestionMark);
			this.G_TT.Controls.Add(this.P_Language);
			this.G_TT.Controls.Add(this.T_TTPassword);
			this.G_TT.Controls.Add(this.L_TTPassword);
			this.G_TT.Controls.Add(this.T_TTUser);
			this.G_TT.Controls.Add(this.L_TTUser);
			this.G_TT.Location = new System.Drawing.Point(12, 12);
			this.G_TT.Name = "G_TT";
			this.G_TT.Size = new System.Drawing.Size(224, 98);
			this.G_TT.TabIndex = 1;
			this.G_TT.TabStop = false;
			this.G_TT.Text = "JalveRen";
			// 
			// PB_QuestionMark
			// 
			this.PB_QuestionMark.Image = global::ATR.Properties.Resources.QuestionMark;
			this.PB_QuestionMark.Location = new System.Drawing.Point(198, 13);
			this.PB_QuestionMark.Name = "PB_QuestionMark";
			this.PB_QuestionMark.Size = new System.Drawing.Size(20, 20);
			this.PB_QuestionMark.TabIndex = 12;
			this.PB_QuestionMark.TabStop = false;
			// 
			// P_Language
			// 
			this.P_Language.Controls.Add(this.RB_SK);
			this.P_Language.Controls.Add(this.RB_CZ);
			this.P_Language.Controls.Add(this.RB_EN);
			this.P_Language.Controls.Add(this.RB_PL);
			this.P_Language.Controls.Add(this.L_Language);
			this.P_Language.Location = new System.Drawing.Point(4, 65);
			this.P_Language.Name = "P_Language";
			this.P_Language.Size = new System.Drawing.Size(214, 23);
			this.P_Language.TabIndex = 11;
			// 
			// RB_SK
			// 
			this.RB_SK.Appearance = System.Windows.Forms.Appearance.Button;
			this.RB_SK.AutoSize = true;
			this.RB_SK.Location = new System.Drawing.Point(147, 0);
			this.RB_SK.Name = "RB_SK";
			this.RB_SK.Size = new System.Drawing.Size(31, 23);
			this.RB_SK.TabIndex = 3;
			this.RB_SK.TabStop = true;
			this.RB_SK.Text = "SK";
			this.RB_SK.UseVisualStyleBackColor = true;
			// 
			// RB_CZ
			// 
			this.RB_CZ.Appearance = System.Windows.Forms.Appearance.Button;
			this.RB_CZ.AutoSize = true;
			this.RB_CZ.Location = new System.Drawing.Point(72, 0);
			this.RB_CZ.Name = "RB_CZ";
			this.RB_CZ.Size = new System.Drawing.Size(31, 23);
			this.RB_CZ.TabIndex = 1;
			this.RB_CZ.TabStop = true;
			this.RB_CZ.Text = "CZ";
			this.RB_CZ.UseVisualStyleBackColor = true;
			// 
			// RB_EN
			// 
			this.RB_EN.Appearance = System.Windows.Forms.Appearance.Button;
			this.RB_EN.AutoSize = true;
			this.RB_EN.Location = new System.Drawing.Point(109, 0);
			this.RB_EN.Name = "RB_EN";
			this.RB_EN.Size = new System.Drawing.Size(32, 23);
			this.RB_EN.TabIndex = 2;
			this.RB_EN.TabStop = true;
			this.RB_EN.Text = "EN";
			this.RB_EN.UseVisualStyleBackColor = true;
			// 
			// RB_PL
			// 
			this.RB_PL.Appearance = System.Windows.Forms.Appearance.Button;
			this.RB_PL.AutoSize = true;
			this.RB_PL.Location = new System.Drawing.Point(184, 0);
			this.RB_PL.Name = "RB_PL";
			this.RB_PL.Size = new System.Drawing.Size(30, 23);
			this.RB_PL.TabIndex = 4;
			this.RB_PL.TabStop = true;
			this.RB_PL.Text = "PL";
			this.RB_PL.UseVisualStyleBackColor = true;
			// 
			// L_Language
			// 
			this.L_Language.AutoSize = true;
			this.L_Language.Location = new System.Drawing.Point(3, 5);
			this.L_Language.Name = "L_Language";
			this.L_Language.Size = new System.Drawing.Size(55, 13);
			this.L_Language.TabIndex = 0;
			this.L_Language.Text = "Language";
			// 
			// T_TTPassword
			// 
			this.T_TTPassword.Location = new System.Drawing.Point(68, 39);
			this.T_TTPassword.Name = "T_TTPassword";
			this.T_TTPassword.Size = new System.Drawing.Size(124, 20);
			this.T_TTPassword.TabIndex = 3;
			this.T_TTPassword.UseSystemPasswordChar = true;
			// 
			// L_TTPassword
			// 
			this.L_TTPassword.AutoSize = true;
			this.L_TTPassword.Location = new System.Drawing.Point(6, 42);
			this.L_TTPassword.Name = "L_TTPassword";
			this.L_TTPassword.Size = new System.Drawing.Size(53, 13);
			this.L_TTPassword.TabIndex = 2;
			this.L_TTPassword.Text = "Password";
			// 
			// T_TTUser
			// 
			this.T_TTUser.Location = new System.Drawing.Point(68, 13);
			this.T_TTUser.Name = "T_TTUser";
			this.T_TTUser.Size = new System.Drawing.Size(124, 20);
			this.T_TTUser.TabIndex = 1;
			// 
			// L_TTUser
			// 
			this.L_TTUser.AutoSize = true;
			this.L_TTUser.Location = new System.Drawing.Point(6, 16);
			this.L_TTUser.Name = "L_TTUser";
			this.L_TTUser.Size = new System.Drawing.Size(29, 13);
			this.L_TTUser.TabIndex = 0;
			this.L_TTUser.Text = "User";
			// 
			// B_Save
			// 
			this.B_Save.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.B_Save.Location = new System.Drawing.Point(282, 166);
			this.B_Save.Name = "B_Save";
			this.B_Save.Size = new System.Drawing.Size(75, 23);
			this.B_Save.TabIndex = 2;
			this.B_Save.Text = "Save";
			this.B_Save.UseVisualStyleBackColor = true;
			this.B_Save.Click += new System.EventHandler(this.B_Save_Click);
			// 
			// B_Cancel
			// 
			this.B_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.B_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.B_Cancel.Location = new System.Drawing.Point(363, 166);
			this.B_Cancel.Name = "B_Cancel";
			this.B_Cancel.Size = new System.Drawing.Size(75, 23);
			this.B_Cancel.TabIndex = 3;
			this.B_Cancel.Text = "Close";
			this.B_Cancel.UseVisualStyleBackColor = true;
			this.B_Cancel.Click += new System.EventHandler(this.B_Cancel_Click);
			// 
			// L_Reader
			// 
			this.L_Reader.AutoSize = true;
			this.L_Reader.Location = new System.Drawing.Point(9, 116);
			this.L_Reader.Name = "L_Reader";
			this.L_Reader.Size = new System.Drawing.Size(42, 13);
			this.L_Reader.TabIndex = 4;
			this.L_Reader.Text = "Reader";
			// 
			// LB_Reader
			// 
			this.LB_Reader.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.LB_Reader.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.LB_Reader.FormattingEnabled = true;
			this.LB_Reader.Location = new System.Drawing.Point(12, 132);
			this.LB_Reader.Name = "LB_Reader";
			this.LB_Reader.Size = new System.Drawing.Size(426, 21);
			this.LB_Reader.TabIndex = 5;
			// 
			// G_Service
			// 
			this.G_Service.Controls.Add(this.PB_ServiceManipulation);
			this.G_Service.Controls.Add(this.B_Restart);
			this.G_Service.Controls.Add(this.B_Stop);
			this.G_Service.Controls.Add(this.B_Uninstall);
			this.G_Service.Controls.Add(this.B_Start);
			this.G_Service.Controls.Add(this.B_Install);
			this.G_Service.Location = new System.Drawing.Point(242, 12);
			this.G_Service.Name = "G_Service";
			this.G_Service.Size = new System.Drawing.Size(196, 98);
			this.G_Service.TabIndex = 6;
			this.G_Service.TabStop = false;
			this.G_Service.Text = "Service";
			// 
			// PB_ServiceManipulation
			// 
			this.PB_ServiceManipulation.Image = global::ATR.Properties.Resources.QuestionMark;
			this.PB_ServiceManipulation.Location = new System.Drawing.Point(6, 72);
			this.PB_ServiceManipulation.Name = "PB_ServiceManipulation";
			this.PB_ServiceManipulation.Size = new System.Drawing.Size(20, 20);
			this.PB_ServiceManipulation.TabIndex = 13;
			this.PB_ServiceManipulation.TabStop = false;
			this.PB_ServiceManipulation.Visible = false;
			// 
			// B_Restart
			// 
			this.B_Restart.Location = new System.Drawing.Point(99, 72);
			this.B_Restart.Name = "B_Restart";
			this.B_Restart.Size = new System.Drawing.Size(87, 23);
			this.B_Restart.TabIndex = 4;
			this.B_Restart.Text = "Restart";
			this.B_Restart.UseVisualStyleBackColor = true;
			this.B_Restart.Click += new System.EventHandler(this.B_Restart_Click);
			// 
			// B_Stop
			// 
			this.B_Stop.Location = new System.Drawing.Point(99, 43);
			this.B_Stop.Name = "B_Stop";
			this.B_Stop.Size = new System.Drawing.Size(87, 23);
			this.B_Stop.TabIndex = 3;
			this.B_Stop.Text = "Stop";
			this.B_Stop.UseVisualStyleBackColor = true;
			this.B_Stop.Click += new System.EventHandler(this.B_Stop_Click);
			// 
			// B_Uninstall
			// 
			this.B_Uninstall.Location = new System.Drawing.Point(6, 43);
			this.B_Uninstall.Name = "B_Uninstall";
			this.B_Uninstall.Size = new System.Drawing.Size(87, 23);
			this.B_Uninstall.TabIndex = 2;
			this.B_Uninstall.Text = "Uninstall";
			this.B_Uninstall.UseVisualStyleBackColor = true;
			this.B_Uninstall.Click += new System.EventHandler(this.B_Uninstall_Click);
			// 
			// B_Start
			// 
			this.B_Start.Location = new System.Drawing.Point(99, 14);
			this.B_Start.Name = "B_Start";
			this.B_Start.Size = new System.Drawing.Size(87, 23);
			this.B_Start.TabIndex = 1;
			this.B_Start.Text = "Start";
			this.B_Start.UseVisualStyleBackColor = true;
			this.B_Start.Click += new System.EventHandler(this.B_Start_Click);
			// 
			// B_Install
			// 
			this.B_Install.Location = new System.Drawing.Point(6, 14);
			this.B_Install.Name = "B_Install";
			this.B_Install.Size = new System.Drawing.Size(87, 23);
			this.B_Install.TabIndex = 0;
			this.B_Install.Text = "Install";
			this.B_Install.UseVisualStyleBackColor = true;
			this.B_Install.Click += new System.EventHandler(this.B_Install_Click);
			// 
			// B_DbSet
			// 
			this.B_DbSet.Location = new System.Drawing.Point(12, 166);
			this.B_DbSet.Name = "B_DbSet";
			this.B_DbSet.Size = new System.Drawing.Size(87, 23);
			this.B_DbSet.TabIndex = 5;
			this.B_DbSet.Text = "DB set";
			this.B_DbSet.UseVisualStyleBackColor = true;
			this.B_DbSet.Click += new System.EventHandler(this.B_DbSet_Click);
			// 
			// ServiceConfig
			// 
			this.AcceptButton = this.B_Save;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.B_Cancel;
			this.ClientSize = new System.Drawing.Size(450, 201);
			this.Controls.Add(this.B_DbSet);
			this.Controls.Add(this.G_Service);
			this.Controls.Add(this.L_Reader);
			this.Controls.Add(this.LB_Reader);
			this.Controls.Add(this.B_Cancel);
			this.Controls.Add(this.B_Save);
			this.Controls.Add(this.G_TT);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ServiceConfig";
			this.ShowIcon = false;
			this.Text = "ATR";
			this.Load += new System.EventHandler(this.ServiceConfig_Load);
			this.G_TT.ResumeLayout(false);
			this.G_TT.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.PB_QuestionMark)).EndInit();
			this.P_Language.ResumeLayout(false);
			this.P_Language.PerformLayout();
			this.G_Service.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.PB_ServiceManipulation)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
    }
}

/*
 * Defines data objects that are read from stored procedures through ETSQLClass readers and written
 * back as formatted execute strings. CAetr holds per-car or per-driver state with its detail and
 * message lists, CAetrData is a lighter snapshot of that state, and CAetrDataCollection keys those
 * snapshots by car. CAlarm, CAlarmCar, CAlarmSignal and CAlarms hold alarm definitions and their
 * items. CAetr keeps every loaded value in an Old* twin so Save can detect changes, and it queues
 * its writes into a CSqlCmdQueue. Dates are sent to the database as UTC text in yyyyMMdd HH:mm:ss
 * form and converted to local time when read.
 */
namespace Common {
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Text;
	using System.Windows.Forms;
	using MelnoVo;
	using static CommonMethods;

	public partial class CommonObjects {
		
		#region CAetr ---------------------------------------------------------------------

		/// <summary>
		/// Mutable record with two parallel tracks: the unsuffixed fields and those ending in 2.
		/// Detail and message lists come in pairs: the list loaded from the database and a *New
		/// list that the caller fills. Save diffs each *New list against its loaded partner.
		/// </summary>
		public class CAetr {
  		public int Id;
  		public int IdCar;
  		public int IdDriver;
  		
  		public int OldIdCar;
  		public int OldIdDriver;
  		public int IdLastDriver;
  		public int IdLastCodriver;
  		
  		/// <summary>
  		/// Remaining times are stored in the database as whole seconds; Save casts TotalSeconds to
  		/// int, so fractions of a second are dropped.
  		/// </summary>
  		public TimeSpan RemainRun;
  		public TimeSpan OldRemainRun;
  		
  		public TimeSpan RemainRun2;
  		public TimeSpan OldRemainRun2;

  		public TimeSpan RemainWere1;
  		public TimeSpan OldRemainWere1;

  		public TimeSpan RemainWere2;
  		public TimeSpan OldRemainWere2;
  		
  		public DateTime LastSample;
  		public DateTime LastWorkBegin;
  		public DateTime DateLastRepare;

  		public DateTime OldLastSample;
  		public DateTime OldLastWorkBegin;

  		public DateTime LastWorkBegin2;
  		public DateTime OldLastWorkBegin2;

  		public WorkBasic.Types ActualWork;
  		public WorkBasic.Types OldActualWork;

  		public WorkBasic.Types ActualWork2;
  		public WorkBasic.Types OldActualWork2;

			public CAetrDetailes Detailes;
			public CAetrDetailes DetailesNew;

			public CAetrDetailes DetaCars;
			public CAetrDetailes DetaCarsNew;
			
  		public CAetrDetailes Detailes2;
  		public CAetrDetailes Detailes2New;

  		public CAetrMessages Messages;
  		public CAetrMessages MessagesNew;

  		public CAetrMessages Messages2;
  		public CAetrMessages Messages2New;
			 
  		/// <summary>
  		/// Only the DB_CP constructor sets this. SaveDateRepare and the insert path of Save both
  		/// run their SQL through it.
  		/// </summary>
  		private DB_CP m_DBCP;
  		public DB_CP DBCP	{get {return m_DBCP;}}
  		
  		/// <summary>
  		/// Time from the start of the current work to the last sample; for example, a begin of
  		/// 08:00 and a sample of 10:30 give 2:30.
  		/// </summary>
  		public TimeSpan LastDuration{get{
				return LastSample - LastWorkBegin;
			}}

  		public TimeSpan LastDuration2{get{
				return LastSample - LastWorkBegin2;
			}}

  		/// <summary>
  		/// Reads one reader row whose column names carry prefix, so prefix "a_" reads "a_id". All
  		/// lists and the connection stay null, so Save needs an instance from the other
  		/// constructor.
  		/// </summary>
  		public CAetr(ETDataReader rd, string prefix){
  			Load(rd, prefix);
  			Detailes = null;
  			DetailesNew = null;
  			Detailes2 = null;
  			Detailes2New = null;
  			DetaCars = null;
  			DetaCarsNew = null;
  			Messages = null;
  			MessagesNew = null;
  			Messages2 = null;
  			Messages2New = null;
  			m_DBCP = null;
  		}
  		
  		/// <summary>
  		/// Looks up by car when iIdCar is not -1, otherwise by driver, and throws when both are -1.
  		/// If no row comes back, Load is not called: Id stays -1, the requested IdCar or IdDriver
  		/// is kept, and the dates stay DateTime.MinValue, which Save replaces.
  		/// </summary>
  		public CAetr(DB_CP DBCP, int iIdCar, int iIdDriver){
  			ETSQLClass SQL = new ETSQLClass();
  			m_DBCP = DBCP;
	  		Id = -1;
				ETDataReader dr;
				string sproc;
  			if(iIdCar != -1){
  				sproc = string.Format("execute ETUser.Aetr_Get @id_car = {0}", iIdCar);
  				IdCar = iIdCar;
  			} else if(iIdDriver != -1){
  				sproc = string.Format("execute ETUser.Aetr_Get @id_driver = {0}", iIdDriver);
  				IdDriver = iIdDriver;
  			} else {
  				throw new Exception("AETR - Bad parameters");
  			}
	  		dr = SQL.GetDr(DBCP, sproc, ProcType.OutputTable);
	  		if(dr.Read()){
		  		Load(dr, string.Empty);
	  		}
	  		dr.Close();

	  		// The lists are loaded with the Id found above, which can be -1; CAetrMessages returns
	  		// an empty list for a negative id. DetaCars starts one month before today's date.
	  		Detailes = new CAetrDetailes(DBCP, Id, 1);
	  		Detailes2 = new CAetrDetailes(DBCP, Id, 2);
	  		DetaCars = new CAetrDetailes(DBCP, Id, DateTime.Now.Date.AddMonths(-1));
	  		Messages = new CAetrMessages(DBCP, Id, 1);
	  		Messages2 = new CAetrMessages(DBCP, Id, 2);
				// The *New lists start empty and must be filled before Save compares them with the
				// loaded lists.
				DetailesNew = new CAetrDetailes();
				Detailes2New = new CAetrDetailes();
				DetaCarsNew = new CAetrDetailes();
				MessagesNew = new CAetrMessages();
				Messages2New = new CAetrMessages();
	  	}
  
			
			/// <summary>
			/// A row with id -1 fills fixed defaults: 100 days for every remaining time, 1 Jan 2000
			/// for every date, and None for work. Otherwise each value is copied into both the
			/// current field and its Old twin. DateLastRepare has no twin because SaveDateRepare
			/// writes it separately.
			/// </summary>
			private void Load(ETDataReader rd, string prefix){
  			Id = rd.GetInt32(prefix+"id");
  			if(Id == -1){
	  			IdCar = IdDriver = OldIdCar = OldIdDriver = IdLastDriver = IdLastCodriver = -1;
  				RemainRun = OldRemainRun = RemainRun2 = OldRemainRun2 = RemainWere1 = OldRemainWere1 = RemainWere2 = OldRemainWere2 = TimeSpan.FromDays(100);
  				LastWorkBegin = LastSample = DateLastRepare = OldLastSample = OldLastWorkBegin = LastWorkBegin2 = OldLastWorkBegin2 = new DateTime(2000, 1, 1);
  				OldActualWork2 = ActualWork = OldActualWork = ActualWork2 = WorkBasic.Types.None;
  			} else {
	  			IdCar = OldIdCar = rd.GetInt32(prefix+"id_car");
	  			IdDriver = OldIdDriver = rd.GetInt32(prefix+"id_driver");
	  			IdLastDriver = rd.GetInt32(prefix+"id_last_driver");
	  			IdLastCodriver = rd.GetInt32(prefix+"id_last_codriver");
	  			RemainRun = OldRemainRun = TimeSpan.FromSeconds(rd.GetInt32(prefix+"remain_run"));
	  			RemainRun2 = OldRemainRun2 = TimeSpan.FromSeconds(rd.GetInt32(prefix+"remain_run2"));
	  			RemainWere1 = OldRemainWere1 = TimeSpan.FromSeconds(rd.GetInt32(prefix+"remain_were1"));
	  			RemainWere2 = OldRemainWere2 = TimeSpan.FromSeconds(rd.GetInt32(prefix+"remain_were2"));
	  			LastSample = OldLastSample = rd.GetDateTime(prefix+"last_sample").ToLocalTime();
	  			LastWorkBegin = OldLastWorkBegin = rd.GetDateTime(prefix+"last_work_begin").ToLocalTime();
	  			LastWorkBegin2 = OldLastWorkBegin2 = rd.GetDateTime(prefix+"last_work_begin2").ToLocalTime();
					ActualWork = OldActualWork = (WorkBasic.Types)rd.GetInt32(prefix+"actual_work");
					ActualWork2 = OldActualWork2 = (WorkBasic.Types)rd.GetInt32(prefix+"actual_work2");
					DateLastRepare = rd.GetDateTime(prefix+"date_last_repare").ToLocalTime();
			}
		}
		
		/// <summary>
		/// Runs immediately rather than through a command queue, and writes only DateLastRepare.
		/// </summary>
		public void SaveDateRepare(){
			ETSQLClass SQL = new ETSQLClass();
			string sproc = string.Format("execute ETUser.Aetr_UpdateDateRepare @id = {0}, @date_last_repare = '{1:yyyyMMdd HH:mm:ss}'", Id, DateLastRepare.ToUniversalTime());
  		SQL.Exec(m_DBCP, sproc, ProcType.None);
		}
		
  	/// <summary>
  	/// Returns the result of the last detail-list save that ran, or true if none ran. When both
  	/// tracks save, the second result overwrites the first.
  	/// </summary>
  	public bool Save(CSqlCmdQueue SqlCmds, CarMJParams.WORK_SOURCE WorkSource, int locIdCar, int locIdAetr){
  		bool boRetVal = true;
  		// A record created without a database row still has DateTime.MinValue here. All three
  		// dates are set to 1 Jan 2000 so that a real date is written.
  		if(LastSample == DateTime.MinValue){
  			LastSample = LastWorkBegin = LastWorkBegin2 = new DateTime(2000, 1, 1).ToLocalTime();
  		}
  		string sproc;
  		ETSQLClass SQL = new ETSQLClass();
  		// The insert runs at once instead of being queued because the new Id it returns is used by
  		// the detail and message commands queued below. An existing record is updated only when
  		// one of the compared fields differs from its Old twin. IdLastDriver and IdLastCodriver
  		// are written when an update happens, but a change to them alone does not trigger one.
  		if(Id == -1){
  			//insert
  			sproc = string.Format("execute ETUser.Aetr_Insert @id_car = {0}, @id_driver = {1}, @remain_run = {2}, @last_sample = '{3:yyyyMMdd HH:mm:ss}', @actual_work = {4}, @last_work_begin = '{5:yyyyMMdd HH:mm:ss}', @id_last_driver = {6}, @id_last_codriver = {7}, @remain_run2 = {8}, @actual_work2 = {9}, @last_work_begin2 = '{10:yyyyMMdd HH:mm:ss}', @remain_were1 = {11}, @remain_were2 = {12}", 
  					IdCar, IdDriver, (int)RemainRun.TotalSeconds, LastSample.ToUniversalTime(), (int)ActualWork, LastWorkBegin.ToUniversalTime(), IdLastDriver, IdLastCodriver, (int)RemainRun2.TotalSeconds, (int)ActualWork2, LastWorkBegin2.ToUniversalTime(), (int)RemainWere1.TotalSeconds, (int)RemainWere2.TotalSeconds);
  			Id = SQL.GetScalar(m_DBCP, sproc, ProcType.OutputTable).ToInt32();
  		} else if(
  			IdCar != OldIdCar ||
  			IdDriver != OldIdDriver ||
  			RemainRun != OldRemainRun ||
  			RemainRun2 != OldRemainRun2 ||
  			RemainWere1 != OldRemainWere1 ||
  			RemainWere2 != OldRemainWere2 ||
  			LastSample != OldLastSample ||
  			ActualWork != OldActualWork ||
  			ActualWork2 != OldActualWork2 ||
  			LastWorkBegin != OldLastWorkBegin ||
  			LastWorkBegin2 != OldLastWorkBegin2
  			){
  			//update
  			SqlCmds.Add(ProcType.None, "execute ETUser.Aetr_Update @id = {0}, @id_car = {1}, @id_driver = {2}, @remain_run = {3}, @last_sample = '{4:yyyyMMdd HH:mm:ss}', @actual_work = {5}, @last_work_begin = '{6:yyyyMMdd HH:mm:ss}', @id_last_driver = {7}, @id_last_codriver = {8}, @remain_run2 = {9}, @actual_work2 = {10}, @last_work_begin2 = '{11:yyyyMMdd HH:mm:ss}', @remain_were1 = {12}, @remain_were2 = {13}", Id, IdCar, IdDriver, (int)RemainRun.TotalSeconds, LastSample.ToUniversalTime(), (int)ActualWork, LastWorkBegin.ToUniversalTime(), IdLastDriver, IdLastCodriver, (int)RemainRun2.TotalSeconds, (int)ActualWork2, LastWorkBegin2.ToUniversalTime(), (int)RemainWere1.TotalSeconds, (int)RemainWere2.TotalSeconds);
  		}
  		// A track is saved when the counts differ or the last entry's To differs; for example,
  		// five old and five new entries whose last To was extended are saved. Messages for a track
  		// are saved only together with its details.
  		if(DetailesNew.Count != Detailes.Count || (DetailesNew.Count > 0 && DetailesNew[DetailesNew.Count - 1].To != Detailes[Detailes.Count - 1].To)){
  			boRetVal = DetailesNew.Save(SqlCmds, Id, Detailes, WorkSource, 1);
				MessagesNew.Save(SqlCmds, Id, Messages, 1);
  		}
  		
  		if(Detailes2New.Count != Detailes2.Count || (Detailes2New.Count > 0 && Detailes2New[Detailes2New.Count - 1].To != Detailes2[Detailes2.Count - 1].To)){
  			boRetVal = Detailes2New.Save(SqlCmds, Id, Detailes2, WorkSource, 2);
				Messages2New.Save(SqlCmds, Id, Messages2, 2);
  		}

  		// With no stored car details, the whole new list is saved, starting at index 0 with
  		// DateTime.MaxValue as the bound.
  		if(DetaCars.Count == 0){
  			// save whole data
				DetaCarsNew.Save(SqlCmds, Id, DateTime.MaxValue, 0);
  		} else {
  			// save future data in old structure
  			bool boSaved = false;
  			// Walks stored entries from newest to oldest. For each one, it scans new entries from
  			// newest back until a new entry starts earlier. On equal From with equal To, the entry
  			// is unchanged, so both indexes step past it. Example: stored Froms 1,5,9 and new
  			// Froms 1,5,9,12 with matching Tos give i=3 and j=3, so saving starts at 12 with
  			// MaxValue as the bound. If no From matches, nothing is saved.
  			for(int i=DetaCars.Count-1; i>=0 && !boSaved; i--){
  				for(int j=DetaCarsNew.Count-1; j>=0; j--){
  					if(DetaCarsNew[j].From < DetaCars[i].From){
  						break;
  					}
  					if(DetaCarsNew[j].From == DetaCars[i].From){
  						if(DetaCarsNew[j].To == DetaCars[i].To){
  							i++;
  							j++;
  						}
  						DetaCarsNew.Save(SqlCmds, Id, i >= DetaCars.Count ? DateTime.MaxValue : DetaCars[i].From, j);
  						boSaved = true;
		  				break;
  					}
  				}
  			}
  		}
  		return boRetVal;
  	}
  	
  	/// <summary>
  	/// Midnight, local time, 40 days before today; for example, 10 March gives 30 January 00:00.
  	/// </summary>
  	public static DateTime GetFrom(){
	    DateTime dt = DateTime.Now;
	    return dt.Date.AddDays(-40);
  	}
  		
		}
		
		#endregion -------------------------------------------------------------------------

		#region CAetrData ------------------------------------------------------------------
		
		/// <summary>
		/// Snapshot of a record's current values, without Old twins, lists or driver ids. It is
		/// built either from a CAetr or from a reader row with unprefixed column names.
		/// </summary>
		public class CAetrData {
			public int IdCar;
			public TimeSpan RemainRun;
  		public TimeSpan RemainRun2;
  		
  		public TimeSpan RemainWere1;
  		public TimeSpan RemainWere2;
  		
  		public WorkBasic.Types ActualWork;
  		public WorkBasic.Types ActualWork2;
  		
  		public DateTime LastSample;
  		public DateTime LastWorkBegin;
  		public DateTime LastWorkBegin2;
  		
  		public TimeSpan LastDuration{get{
				return LastSample - LastWorkBegin;
			}}
			
			public CAetrData(CAetr aetr){
				IdCar = aetr.IdCar;
				RemainRun = aetr.RemainRun;
				RemainRun2 = aetr.RemainRun2;
				RemainWere1 = aetr.RemainWere1;
				RemainWere2 = aetr.RemainWere2;
				LastSample = aetr.LastSample;
				ActualWork = aetr.ActualWork;
				LastWorkBegin = aetr.LastWorkBegin;
				ActualWork2 = aetr.ActualWork2;
				LastWorkBegin2 = aetr.LastWorkBegin2;
			}
			
			public CAetrData(ETDataReader rd){
				IdCar = rd.GetInt32("id_car");
				RemainRun = TimeSpan.FromSeconds(rd.GetInt32("remain_run"));
				RemainWere1 = TimeSpan.FromSeconds(rd.GetInt32("remain_were1"));
				LastSample = rd.GetDateTime("last_sample").ToLocalTime();
				LastWorkBegin = rd.GetDateTime("last_work_begin").ToLocalTime();
				ActualWork = (WorkBasic.Types)rd.GetInt32("actual_work");
				RemainRun2 = TimeSpan.FromSeconds(rd.GetInt32("remain_run2"));
				RemainWere2 = TimeSpan.FromSeconds(rd.GetInt32("remain_were2"));
				LastWorkBegin2 = rd.GetDateTime("last_work_begin2").ToLocalTime();
				ActualWork2 = (WorkBasic.Types)rd.GetInt32("actual_work2");
			}
		}

		/// <summary>
		/// Keyed by IdCar; Dictionary.Add throws on a duplicate key, so two rows for the same car
		/// stop construction.
		/// </summary>
		public class CAetrDataCollection : Dictionary<int, CAetrData> {
			public CAetrDataCollection(DB_CP DBCP){
				ETSQLClass SQL = new ETSQLClass();
	  		ETDataReader dr = SQL.GetDr(DBCP, "execute etuser.Aetr_GetData", ProcType.OutputTable);
	  		while(dr.Read()){
	  			this.Add(new CAetrData(dr));
	  		}
	  		dr.Close();
			}
			public void Add(CAetrData ad){
				Add(ad.IdCar, ad);
			}
		}

		#endregion
		
		#region CAlarmCar ----------------------------------------------------------------
		
    /// <summary>
    /// Links an alarm to one car, with that car's history date, last alarm date and active flag.
    /// </summary>
    public class CAlarmCar {
	  	public int Id;
	  	public int IdCar;
	  	public DateTime DateHistory;
	  	public DateTime DateLastAlarm;
	  	public byte Active;
	  	public string Info;
	  	
	  	/// <summary>
	  	/// A new link has Id -1, both dates set to now, and is inactive.
	  	/// </summary>
	  	public CAlarmCar(int IdCar){
	  		Id = -1;
	  		this.IdCar = IdCar;
	  		DateLastAlarm = DateHistory = DateTime.Now;
	  		Active = 0;
	  		Info = string.Empty;
	  	}
	  	
	  	/// <summary>
	  	/// Info is not read from the row, so it stays null.
	  	/// </summary>
	  	public CAlarmCar(ETDataReader rd){
	  		Id = rd.GetInt32("id");
	  		IdCar = rd.GetInt32("id_car");
	  		DateHistory = rd.GetDateTime("date_history").ToLocalTime();
	  		Active = rd.GetByte("active");
	  		DateLastAlarm = rd.GetDateTime("date_last_alarm").ToLocalTime();
	  	}
	  	
	  	/// <summary>
	  	/// Updates by Id; IdCar and Info are not written.
	  	/// </summary>
	  	public void Save(DB_CP DBCP){
	  		ETSQLClass SQL = new ETSQLClass();
	  		string sproc = string.Format("execute ETUser.Alarm_UpdateCar @id = {0}, @date_history = '{1:yyyyMMdd HH:mm:ss}', @active = {2}, @date_last_alarm = '{3:yyyyMMdd HH:mm:ss}'", Id, DateHistory.ToUniversalTime(), Active, DateLastAlarm.ToUniversalTime());
	  		SQL.Exec(DBCP, sproc, ProcType.None);
	  	}
	  }
	  
	  #endregion -------------------------------------------------------------------------
	  
	  #region CAlarmSignal  --------------------------------------------------------------
	  
    public class CAlarmSignal {
	  	public int Id;
	  	public int IdSignal;
	  	public REL Relation;
	  	public REL Relation2;
	  	public string NameSignal;
	  	public string CidSignal;
	  	public double RelValue;
	  	public double RelValue2;
	  	public double dL;
	  	public TimeSpan tsMin;
	  	
	  	/// <summary>
	  	/// Stored as a byte in the relation column. END lies past the comparison operators, and
	  	/// RelString returns an empty string for it.
	  	/// </summary>
	  	public enum REL {
	  		LT = 1,
	  		LE = 2,
	  		EQ = 3,
	  		GE = 4,
	  		GT = 5,
	  		END = 6,
	  	};
	  	
	  	public static string RelString(CAlarmSignal.REL Relation){
	  		switch(Relation){
	  		case CAlarmSignal.REL.LT:
	  			return "<";
	  		case CAlarmSignal.REL.LE:
	  			return "<=";
	  		case CAlarmSignal.REL.EQ:
	  			return "=";
	  		case CAlarmSignal.REL.GE:
	  			return ">=";
	  		case CAlarmSignal.REL.GT:
	  			return ">";
	  		default:
	  			return string.Empty;
	  		}
	  	}
	  	public string RelationString{
	  		get{ return RelString(Relation);}
	  	}
	  	public CAlarmSignal(){
	  		Id = -1;
	  	}
	  	
	  	/// <summary>
	  	/// For the two extra signals, value packs two numbers: the whole part goes to dL and the
	  	/// fraction, taken as days, goes to tsMin. For example, 50.25 gives dL 50 and 6 hours.
	  	/// param_1 holds "relation|value"; with fewer than two parts the default "4|0" gives GE and
	  	/// 0. Other signals leave Relation2, RelValue2, dL and tsMin at their defaults.
	  	/// </summary>
	  	public CAlarmSignal(ETDataReader rd, Localizer L){
	  		Id = rd.GetInt32("id");
	  		IdSignal = rd.GetInt32("id_signal");
	  		Relation = (CAlarmSignal.REL) rd.GetByte("relation");
	  		RelValue = rd.GetDouble("value");
	  		if(IdSignal == 40580 || IdSignal == (int)EtCommonConstants.EXTRA_SIGNAL.SPEED){
	  			NameSignal = L.GetString(IdSignal, string.Empty);
	  			CidSignal = ((EtCommonConstants.EXTRA_SIGNAL)IdSignal).ToString();
	  			dL = Math.Floor(RelValue);
	  			tsMin = TimeSpan.FromDays(RelValue - dL);
					string[] s = rd.GetString("param_1").Split('|');
					if(s.Length < 2){
						s = "4|0".Split('|');
					}
					Relation2 = (CAlarmSignal.REL) byte.Parse(s[0]);
	  			RelValue2 = s[1].StringToDoubleEx();
	  		} else {
	  			NameSignal = L.GetString(rd.GetInt32("id_msg_signal"), string.Empty);
	  			CidSignal = rd.GetString("cid_signal");
	  		}
	  	}
	  }

		#endregion ----------------------------------------------------------------------
	  
		#region CAlarm --------------------------------------------------------------------
		
		public class CAlarm {
		  public enum TYPE{
		  	Invalid            = 0,
		  	Valid              = 1,
		  	RouteLeaving       = 2,
		  	DriveWithoutOrder  = 3,
		  	NoTachoCard        = 4,
		  	NoSetTachoCard     = 5,
		  };
			  
   		/// <summary>
   		/// Flags in three groups. The low bits and 0x100 to 0x400 are single channels. Bits 4-5 and
   		/// 6-7 form two-bit fields selected by UserEmailMask (48) and UserSmsMask (192). Zero means
   		/// Allways and both bits set means Never, so these fields must be compared through their
   		/// mask.
   		/// </summary>
   		public enum ACTION {
 				None               = 0,
 				
				OB                 = 1,
				Email              = 2,
				Sms                = 4,
				User               = 8,

				PhoneTerminal      = 0x100,
				PhoneCar           = 0x200,
				PhoneDriver        = 0x400,
				
				UserEmailMask      = 48,
				UserEmailAllways   = 0,
				UserEmailLogged    = 16,
				UserEmailUnlogged  = 32,
				UserEmailNever     = 48,
				
				UserSmsMask        = 192,
				UserSmsAllways     = 0,
				UserSmsLogged      = 64,
				UserSmsUnlogged    = 128,
				UserSmsNever       = 192
			};
			
			public TYPE AType;
			public ACTION Action;
			public int Id;
			public int IdPoint;
			public int TimeNoCard;
			public DateTime From;
			public DateTime To;
			public bool boFrom;
			public bool boTo;
			public string Name;
			public string NamePoint;
			public string Email;
			public string Phone;
			public bool Visible = true;
			public List<CAlarmCar> Cars;
			public List<CAlarmSignal> Signals;
			
			/// <summary>
			/// Requires Cars to be non-null. The User flag counts only when email or sms is not
			/// Never; for example, User with both masks set (8+48+192=248) gives false, while
			/// 8+48=56 gives true because the sms field is 0.
			/// </summary>
			public bool IsAction{ get{
				if(Cars.Count == 0){
					return false;
				}
				if((Action & ACTION.OB) != 0){
					return true;
				}
				if((Action & ACTION.Email) != 0) {
					return true;
				}
				if((Action & ACTION.Sms) != 0) {
					return true;
				}

				if((Action & ACTION.User) != 0) {
					if((Action & ACTION.UserEmailMask) != ACTION.UserEmailMask || (Action & ACTION.UserSmsMask) != ACTION.UserSmsMask){
						return true;
					}
				}
				if((Action & ACTION.PhoneTerminal) != 0) {
					return true;
				}
				if((Action & ACTION.PhoneCar) != 0) {
					return true;
				}
				if((Action & ACTION.PhoneDriver) != 0) {
					return true;
				}
				return false;
			}}
			
			public CAlarm(){
				Id = -1;
			}
			
			public CAlarm(ETDataReader rd) : this() {
				Load(rd);
			}
			
	   	/// <summary>
	   	/// A null date becomes now with its flag false, and Save omits that date. name_point is
	   	/// read only when a point is set. Cars and Signals are reset to null so LoadItems will
	   	/// query them.
	   	/// </summary>
	   	private void Load(ETDataReader rd){
	   		Id = rd.GetInt32("id");
	   		AType = (TYPE)rd.GetByte("type");
	   		Action = (ACTION)rd.GetInt32("action");
	   		IdPoint = rd.GetInt32("id_point");
	  		if(rd.IsDBNull("date_from")){
	  			From = DateTime.Now;
	  			boFrom = false;
	  		}else{
	   			From = rd.GetDateTime("date_from").ToLocalTime();
	  			boFrom = true;
	   		}
	   		if(rd.IsDBNull("date_to")){
	   			To = DateTime.Now;
	   			boTo = false;
	   		}else{
		   		To = rd.GetDateTime("date_to").ToLocalTime();
	   			boTo = true;
	   		}
	   		Name = rd.GetString("name");
	   		if(IdPoint == -1){
	   			NamePoint = string.Empty;
	   		} else {
		   		NamePoint = rd.GetString("name_point");
	   		}
	   		Email = rd.GetString("email");
	   		Phone = rd.GetString("phone");
	   		TimeNoCard = rd.GetInt32("time_no_card");
				this.Cars = null;
				this.Signals = null;
	  	}
	  	
	  	/// <summary>
	  	/// Queries only the lists that are still null, sharing one ETSQLClass created on first
	  	/// need, so a second call runs no queries.
	  	/// </summary>
	  	public void LoadItems(DB_CP DBCP, Localizer L) {
				// load cars and signals
				string sql;
				ETDataReader drInner;
				ETSQLClass SQL = null;
				
  			if(this.Cars == null){
		  		sql = string.Format("execute ETUser.Alarm_GetCars @id_alarm = {0}", Id);
		  		if(SQL == null){
			  		SQL = new ETSQLClass();
		  		}
		  		drInner = SQL.GetDr(DBCP, sql, ProcType.OutputTable);
		  		this.Cars = new List<CAlarmCar>();
		  		while(drInner.Read()){
		  			this.Cars.Add(new CAlarmCar(drInner));
		  		}
		  		drInner.Close();
	  		}
	  		if(this.Signals == null){
		  		sql = string.Format("execute ETUser.Alarm_GetSignals @id_alarm = {0}", Id);
		  		if(SQL == null){
			  		SQL = new ETSQLClass();
		  		}
		  		drInner = SQL.GetDr(DBCP, sql, ProcType.OutputTable);
		  		this.Signals = new List<CAlarmSignal>();
		  		while(drInner.Read()){
		  			this.Signals.Add(new CAlarmSignal(drInner, L));
		  		}
		  		drInner.Close();
	  		}
	  	}

      /// <summary>
      /// Doubles single quotes so the text stays inside one SQL literal; null stays null and
      /// formats as empty.
      /// </summary>
      private static string SqlText(string s){
	  		return s == null ? null : s.Replace("'", "''");
	  	}

      /// <summary>
      /// Alarm_Save returns the id, new or existing, which is stored before all items are deleted
      /// and re-inserted. Cars and Signals must therefore be loaded, or every item would be lost.
      /// param_1 is written as "relation2|value2", matching what the CAlarmSignal reader splits.
      /// </summary>
      public void Save(DB_CP DBCP){
	  		ETSQLClass SQL = new ETSQLClass();
	  		string sproc = string.Format("execute ETUser.Alarm_Save @id_alarm = {0}, @name = N'{1}', @type = {2}{3}{4}, @id_point = {5}, @action = {6}, @email = '{7}', @phone = '{8}', @time_no_card = {9}", Id, SqlText(Name), (byte)AType, boFrom ? ", @date_from = '" + From.ToUniversalTime().ToString("yyyyMMdd HH:mm:ss") + "'" : string.Empty, boTo ? ", @date_to = '" + To.ToUniversalTime().ToString("yyyyMMdd HH:mm:ss") + "'" : string.Empty,  IdPoint, (int)Action, SqlText(Email), SqlText(Phone), TimeNoCard);
	  		Id = SQL.GetScalar(DBCP, sproc, ProcType.OutputReturnTable).ToInt32();
	  		sproc = string.Format("execute ETUser.Alarm_DeleteItems @id_alarm = {0}", Id);
  			SQL.Exec(DBCP, sproc, ProcType.None);
  			foreach(CAlarmCar ac in this.Cars){
  				sproc = string.Format("execute ETUser.Alarm_SaveCar @id_alarm = {0}, @id_car = {1}, @date_history = '{2:yyyyMMdd HH:mm:ss}', @active = {3}", Id, ac.IdCar, ac.DateHistory.ToUniversalTime(), ac.Active);
	  			SQL.Exec(DBCP, sproc, ProcType.None);
  			}
  			foreach(CAlarmSignal sig in this.Signals){
  				sproc = string.Format("execute ETUser.Alarm_SaveSignal @id_alarm = {0}, @id_signal = {1}, @relation = {2}, @value = {3}, @param_1 = '{4}|{5}'", Id, sig.IdSignal, (byte)sig.Relation, sig.RelValue.DoubleToString(), (byte)sig.Relation2, sig.RelValue2);
	  			SQL.Exec(DBCP, sproc, ProcType.None);
  			}
	  	}
	  	
	  	/// <summary>
	  	/// Returns the first car with that IdCar, or null when there is none.
	  	/// </summary>
	  	public CAlarmCar GetCarById(int IdCar){
	  		foreach(CAlarmCar ac in this.Cars){
	  			if(ac.IdCar == IdCar){
	  				return ac;
	  			}
	  		}
	  		return null;
	  	}
	  }
    
		#endregion
		
		#region CAlarms --------------------------------------------------------------------
		
	  public partial class CAlarms : List<CAlarm>, Common.Forms.GridFilter.IColumnDefinition {
	  	/// <summary>
	  	/// Index of the selected alarm, with -1 for none; RemoveById keeps it pointing at the same
	  	/// alarm.
	  	/// </summary>
	  	private int m_iSelected;
	  	/// <summary>
	  	/// Loads every alarm header; Cars and Signals remain null until LoadItems.
	  	/// </summary>
	  	public CAlarms(DB_CP DBCP){
	  		m_iSelected = -1;
	  		string sproc = string.Format("execute ETUser.Alarm_Get");
	  		ETSQLClass SQL = new ETSQLClass();
	  		ETDataReader dr = SQL.GetDr(DBCP, sproc, ProcType.OutputTable);
	  		while(dr.Read()){
	  			Add(new CAlarm(dr));
	  		}
	  		dr.Close();
	  	}
	  	/// <summary>
	  	/// Loads alarms of one type for one car. Each gets a Cars list holding a single new,
	  	/// inactive link to that car, so IsAction works without LoadItems; Signals stays null.
	  	/// </summary>
	  	public CAlarms(DB_CP DBCP, int IdCar, CAlarm.TYPE Type){
	  		ETSQLClass SQL = new ETSQLClass();
	  		string sproc = string.Format("execute ETUser.Alarm_GetCarType @type = {0}, @id_car = {1}", (byte)Type, IdCar);
	  		ETDataReader dr = SQL.GetDr(DBCP, sproc, ProcType.OutputTable);
	  		while(dr.Read()){
	  			Add(new CAlarm(dr));
	  			base[Count - 1].Cars = new List<CAlarmCar>();
	  			base[Count - 1].Cars.Add(new CAlarmCar(IdCar));
	  		}
	  		dr.Close();
	  	}
	  	
	  	/// <summary>
	  	/// Linear search that returns -1 when the id is absent.
	  	/// </summary>
	  	public int GetIndexById(int id){
	  		for(int i=0; i<Count; i++){
	  			if(base[i].Id == id){
	  				return i;
	  			}
	  		}
	  		return -1;
	  	}
	  	/// <summary>
	  	/// Removes the first alarm with that id and does nothing when it is absent. Removing the
	  	/// selected alarm clears the selection, and removing an earlier one shifts it down; for
	  	/// example, selected 3 with 1 removed gives 2.
	  	/// </summary>
	  	public void RemoveById(int id){
	  		for(int i=0; i<Count; i++){
	  			if(base[i].Id == id){
	  				if(i == m_iSelected){
	  					m_iSelected = -1;
	  				} else if(i < m_iSelected){
	  					m_iSelected--;
	  				}
	  				RemoveAt(i);
	  				return;
	  			}
	  		}
	  	}
	  }
	  
	  #endregion -------------------------------------------------------------------------
   
		#region CAetrMessages -----------------------------------------------------------
		
	  public partial class CAetrMessages : List<CAetrMessage> {
	  	public CAetrMessages(DB_CP DBCP, int iIdAetr, int iDet) : this() {
	  		ETSQLClass SQL = new ETSQLClass();
	  		if(iIdAetr < 0){
	  			return;
	  		}
	  		ETDataReader dr;
	  		string sproc = string.Format(
	  			"execute ETUser.Aetr_GetMessages @id_aetr = {0}, @id_lang = {1}{2}", 
		  		iIdAetr, DBCP.LangID,
	  			iDet == 1 ? string.Empty : ", @iDet = 2");
	  		dr = SQL.GetDr(DBCP, sproc, ProcType.OutputTable);
	  		while(dr.Read()){
	  			Add(new CAetrMessage(dr));
	  		}
	  		dr.Close();
	  		// BC and FC are parallel background and foreground tables of nine entries each, paired
	  		// by index; for example, index 1 is white on red.
	  		BC = new Color[]{
	  			Color.White,
	  			Color.Red,
	  			Color.Yellow,
	  			Color.Yellow,
	  			Color.Yellow,
	  			Color.Magenta,
	  			Color.Magenta,
	  			Color.Magenta,
	  			Color.Magenta
	  		};
	  		FC = new Color[]{
	  			Color.Black,
	  			Color.White,
	  			Color.Black,
	  			Color.Black,
	  			Color.Black,
	  			Color.White,
	  			Color.White,
	  			Color.White,
	  			Color.White
	  		};
	  	}

	  	private static string SqlText(string s){
	  		return s == null ? null : s.Replace("'", "''");
	  	}

	  	/// <summary>
	  	/// Compares the date to the second followed by a two-digit code, so messages in the same
	  	/// second order by code; "03" sorts before "12".
	  	/// </summary>
	  	private static int CompareDate(CAetrMessage a, CAetrMessage b){
	  		return (a.Date.ToString("yyyyMMddHHmmss") + ((int)a.Code).ToString("00")).CompareTo(b.Date.ToString("yyyyMMddHHmmss") + ((int)b.Code).ToString("00"));
	  	}
	  	
	  	public void SortDate(){
	  		Sort(CompareDate);
	  	}
	  	
	  	/// <summary>
	  	/// Sorts the new messages, then skips new ones older than the first stored one and stored
	  	/// ones older than the first remaining new one. It steps over pairs with equal Date and
	  	/// Code. OldMessages is not sorted here and is taken to be in date order.
	  	/// </summary>
	  	public void Save(CSqlCmdQueue SqlCmds, int IdAetr, CAetrMessages OldMessages, int iDet){
	  		if(Count == 0){
	  			return;
	  		}
	  		int i = 0;
				SortDate();
	  		
	  		if(OldMessages.Count > 0){
	  			while(i < Count && this[i].Date < OldMessages[0].Date){
	  				i++;
	  			}
	  		}
	  		// All new messages are older than the stored ones, so nothing is written.
	  		if(i == Count){
	  			return;
	  		}
	  		int j = 0;
	  		while(j < OldMessages.Count){
	  			if(OldMessages[j].Date < this[i].Date){
	  				j++;
	  				continue;
	  			}
	  			break;
	  		}
	  		while(i < this.Count && j < OldMessages.Count){
	  			if(this[i].Date == OldMessages[j].Date && this[i].Code == OldMessages[j].Code){
	  				i++;
	  				j++;
	  				continue;
	  			}
	  			break;
	  		}
	  		// At the first mismatch, the delete is queued with that stored message's date and
	  		// code. For example, stored A,B,C against new A,B,D deletes with C's values and
	  		// inserts D.
	  		if(j < OldMessages.Count){
	  			SqlCmds.Add(ProcType.None, "execute ETUser.Aetr_DeleteMessages @id_aetr={0}, @date='{1:yyyyMMdd HH:mm:ss}', @code={2}{3}", IdAetr, OldMessages[j].Date.ToUniversalTime(), (int)OldMessages[j].Code, iDet == 1 ? string.Empty : ", @iDet = 2");
	  		}
	  		// Every remaining new message is inserted with order 0 and the track number in @iDet.
	  		while(i < Count){
		  		SqlCmds.Add(ProcType.None, "execute ETUser.Aetr_InsertMessage @id_aetr={0}, @order={1}, @code={2}, @id_msg={3}, @date='{4:yyyyMMdd HH:mm:ss}', @iDet={5}, @pars='{6}'", IdAetr, 0, (int)this[i].Code, this[i].IdMsg, this[i].Date.ToUniversalTime(), iDet, SqlText(this[i].Pars));
	  			i++;
	  		}
	  	}
	  }

		#endregion ----------------------------------------------------------------------
		
	} // CommonObjects
}

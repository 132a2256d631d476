/*
 * Loads vehicle data from stored procedures into in-memory collections and writes some of it back.
 * Each collection constructor runs one query through ETSQLClass, adds one item per reader row,
 * then closes the reader, so the collection is fully populated once it is constructed. CarMJParams
 * starts from built-in defaults, and Load then overwrites one field for each name/value row, so
 * any parameter missing from the result keeps its default. CarSettingsGroupParams stores its
 * values as strings in an array indexed by one of two enums, chosen by the type number, and
 * converts them on access.
 */
using System;
using System.Data;
using System.Drawing;
using System.Collections.Generic;
using System.Text;
using static Common.Forms.GridFilter;
using static Common.CommonMethods;

namespace Common {
	public partial class CommonObjects {
		#region classes for car

		public partial class Cars : List<CarInfo>, Forms.GridFilter.IColumnDefinition
		{
			#region IColumnDefinition Members

			/// <summary>
			/// Supplies a grid cell value by column key. A null key returns the whole CarInfo and
			/// an unknown key returns null. The select column is always false here, so the grid's
			/// own selection state is not taken from the car.
			/// </summary>
			public object Rows(int i, string name)
			{
				if (name == null)
					return this[i];

				switch (name)
				{
					case "select":
						return false;
					case "settingsgroup":
						return this[i].NameSettingsGroup;
					case "settingsgroup2":
						return this[i].NameSettingsGroup2;
					case "group":
						return this[i].Group;
					case "name":
						return this[i].Name;
					case "spz":
						return this[i].SPZ;
					case "model":
						return this[i].Model;
					case "protocol":
						// Protocol ids of zero or below show as an empty cell rather than a
						// number: an id of 3 gives "3" and an id of 0 gives "".
						return this[i].IdProtocol > 0 ? this[i].IdProtocol.ToString() : "";
					case "phone":
						return this[i].Phone;
					case "muname":
						return this[i].MUName;
				}

				return null;
			}

			public int RowCountAll
			{
				get { return Count; }
			}

			public int SelectedRow
			{
				get
				{
					return m_iSelected;
				}
				set
				{
					m_iSelected = value;
				}
			}

			/// <summary>
			/// Acts as both setter and getter. A non-null b must be a boxed bool, or the cast
			/// throws, and it is stored on the car before the flag is returned. A null b only reads
			/// the flag.
			/// </summary>
			public bool RowVisible(int i, object b)
			{
				if (b != null)
					this[i].Visible = (bool)b;

				return this[i].Visible;
			}

			public int Id(int i)
			{
				return this[i].Id;
			}

			#endregion
		}
		/// <summary>
		/// Colour pair for one car group, exposed through IColorSet with a settable foreground (FC)
		/// and background (BC). Name is read-only. The note fields are loaded, but
		/// CarGroups.SaveColors writes only the id, name and colours.
		/// </summary>
		public class CarGroup: IColorSet
		{
			public int ID;
			public int IdNote;

			private Color m_FC;
			private Color m_BC;
			private string m_Name;
			private string m_Note;

			public System.Drawing.Color FC
			{
				get { return m_FC; }
				set { m_FC = value; }
			}

			public System.Drawing.Color BC
			{
				get { return m_BC; }
				set { m_BC = value; }
			}

			public string Name
			{
				get { return m_Name; }
			}

			/// <summary>
			/// Reads one row of Car_GetGroups by column name. The colour columns arrive as integers
			/// and are converted through ETConvert.
			/// </summary>
			public CarGroup(ETDataReader rd)
			{
				ID = rd.GetInt32("ID");
				m_Name = rd.GetString("NAZEV");
				m_FC = ETConvert.VBintToColor(rd.GetInt32("ForeColor"));
				m_BC = ETConvert.VBintToColor(rd.GetInt32("BackColor"));
				IdNote = rd.GetInt32("id_pozn");
				m_Note = rd.GetString("note");
			}

			/// <summary>
			/// Returns the name so that list controls display the group by its name.
			/// </summary>
			public override string ToString()
			{
				return Name;
			}
		}

		public class CarGroups : List<CarGroup>, IColorSets
		{
			private DB_CP m_DBCP;

			/// <summary>
			/// Keeps the connection parameters because SaveColors needs m_DBCP later for the user
			/// id.
			/// </summary>
			public CarGroups(DB_CP DBCP)
			{
				ETSQLClass sqlClass = new ETSQLClass();
				string sql = "execute Car_GetGroups";

				m_DBCP = DBCP;
				ETDataReader dr = sqlClass.GetDr(DBCP, sql, ProcType.OutputTable);
				while (dr.Read())
				{
					this.Add(new CarGroup(dr));
				}
				dr.Close();
			}

			#region IColorSets Members

			public IColorSet GetItem(int i)
			{
				return this[i];
			}

			public int IdMsg
			{
				get { return 40254; }
			}

			/// <summary>
			/// Writes every group back with one statement each, including groups whose colours did
			/// not change. Single quotes in the name are doubled so the name stays inside its
			/// N'...' literal: O'Neil becomes O''Neil. A null name formats as nothing between the
			/// quotes.
			/// </summary>
			public void SaveColors()
			{
				ETSQLClass sql = new ETSQLClass();
				foreach (CarGroup cg in this)
				{
					string s = string.Format("execute ETUser.Car_SaveGroup @id = {0}, @nazev = N'{1}', @bc = {2}, @fc = {3}, @id_user = {4}",
						cg.ID, cg.Name == null ? null : cg.Name.Replace("'", "''"),
						ETConvert.ColorToVBint(cg.BC),
						ETConvert.ColorToVBint(cg.FC),
						m_DBCP.UserID);
					sql.Exec(m_DBCP, s, ProcType.None);
				}
			}
			#endregion
		}
		
		public class CarIo
		{
			public int Id;
			public int IdSignal;
			public int IdIo;
			public string Cid;
			public string Name;

			/// <summary>
			/// Id -1 marks the not-found result that CarIos.Find returns.
			/// </summary>
			public CarIo()
			{
				Id = -1;
			}

			public CarIo(ETDataReader rd)
			{
				Id = rd.GetInt32("id");
				IdIo = rd.GetInt32("id_cis");
				IdSignal = rd.GetInt32("id_signal");
				Cid = rd.GetString("cid");
				Name = rd.GetString("nazev");
			}

			public override string ToString()
			{
				return Name;
			}
		}
		public class CarIos : List<CarIo>
		{
			public CarIos(DB_CP DBCP, int IdCar) {
				ETSQLClass sqlc = new ETSQLClass();
				string sql = string.Format("execute ETUser.Car_GetIO @id_car={0}, @id_lang={1}", IdCar, DBCP.LangID);
				ETDataReader dr = sqlc.GetDr(DBCP, sql, ProcType.OutputReturnTable);
				// When the car has no IO rows, the same procedure is called with car id -1 and its
				// rows are loaded instead.
				if (!dr.HasRows)
				{
					sql = string.Format("execute ETUser.Car_GetIO @id_car={0}, @id_lang={1}", -1, DBCP.LangID);
					dr = sqlc.GetDr(DBCP, sql, ProcType.OutputReturnTable);
				}

				while (dr.Read())
				{
					this.Add(new CarIo(dr));
				}
				dr.Close();
			}

			/// <summary>
			/// Compares Cid case-insensitively by lowercasing both sides, so the argument and every
			/// stored Cid must be non-null. When nothing matches, it returns a new CarIo with Id -1
			/// instead of null, so callers check Id rather than null.
			/// </summary>
			public CarIo Find(string Cid)
			{
				foreach (CarIo ci in this)
				{
					if (ci.Cid.ToLower() == Cid.ToLower())
						return ci;
				}

				return new CarIo();
			}
		}

		/// <summary>
		/// Per-car device and vehicle parameters. The constructor fills defaults, and Load applies
		/// one stored name/value row at a time on top of them.
		/// </summary>
		public class CarMJParams
		{
			/// <summary>
			/// Matches the five slots allocated for TT_Cards in the default constructor.
			/// </summary>
			public const int COUNT_TT_CARD = 5;

			public struct CIP
			{
				public string Address;
				public int Port;
				public int Flag;
			};

			public struct CPhone
			{
				public string Number;
				public int Flag;
				public int DaySMS;
			};

			public struct CAPN
			{
				public string Apn;
				public string User;
				public string Password;
			};


			#region zdroje pro spusteni tankovani
			/// <summary>
			/// zdroje pro spusteni tankovani
			/// </summary>
			public enum WORK_SOURCE
			{
				None = 0,
				/// <summary>
				/// automatic - snimani v 5timinutovych intervalech
				/// </summary>
				Automatic,
				/// <summary>
				/// terminal
				/// </summary>
				Terminal,
				/// <summary>
				/// terminal - automaticky
				/// </summary>
				TerminalAutomatic,
				/// <summary>
				/// tachograf
				/// </summary>
				Tachograph
			};
			#endregion

			#region zdroje pro rozpoznani ridice
			/// <summary>
			/// Zdroje pro rozpoznani ridice
			/// </summary>
			public enum DRIVER_SOURCE
			{
				None = 0,
				Term,
				/// <summary>
				/// automaticky - telefonem z tachy nebo dallasem - je uzamcen
				/// </summary>
				Tacho,
				/// <summary>
				/// dallasem
				/// </summary>
				Dallas,
				/// <summary>
				/// plachtou
				/// </summary>
				Dpe
			};
			#endregion

			/// <summary>
			/// Assigned only by the constructor that queries by car id; Save uses it.
			/// </summary>
			private DB_CP m_DBCP;

			public int IdCar;
			public string Avr;
			public string Protocol;

			public string FwType;
			public string FwVersion;
			public string Imei;
			public string Hw;
			public string Modem;
			public string ModulIO;
			public string SN;
			public string TerminalVersion;
			public string TerminalHw;
			public string TerminalLang;

			public string WeightZoneS;
			public string EcoRevolutionsS;

			/// <summary>
			/// grupa (od 6. stridy) radic 'FLAG_PROPERTIES'
			/// zatim pouzivam pro: Fuel Defect 1 se zobrazen jako Fuel defect 2
			/// </summary>
			int PropertiesFlag;

			public WORK_SOURCE WorkSource;
			public DRIVER_SOURCE DriverSource;
			public bool ConfigValid;

			public bool[] FuelSourceAnalog;

			public int OperatorStatus;
			public int SmsCount;
			public int SmsNumberNormal;
			public int MemPercent;
			public int MemRecords;
			public int CanFuelSaturationCoeff;
			public int MaxTransmission;
			public int MaxRevolutions;
			public int AdBlueSize;
			public int EmissionClass;
			public int AxleCount;
			public int PneuCount;
			public int TotalWeight;
			public int SeviceInterval;
			public int Adr;
			public int TachoType;
			public int TachoProducer;
			public int ConsNorm;
			public int RevFree;
			/// <summary>
			/// Bit flags parsed from the ITEM_CFG row; IsAzimuth tests the 0x4000 bit.
			/// </summary>
			uint m_ItemCfg;

			public DateTime MemPercentTime;
			public DateTime MemLoadTime;
			public DateTime MemClearTime;
			public TimeSpan PeriodOff;
			public TimeSpan PeriodOn;
			public TimeSpan PeriodDriveQ;

			public CIP[] IPs;
			public CPhone[] Phones;
			public CAPN APN;

			public int[] WeightZone;
			public int[] EcoRevolutions;
			public string[] TT_Cards;

			/// <summary>
			/// Classifies a weight against two thresholds: below WeightZone[0] is zone 0, below
			/// WeightZone[1] is zone 1, otherwise zone 2. With the defaults 6500|9000, a weight of
			/// 7000 gives 1 and 9500 gives 2. A zero upper threshold, which a failed WEIGHT_ZONE
			/// parse leaves behind, puts every weight in zone 0.
			/// </summary>
			public int WeightZoneIndex(double dWeight)
			{
				if (WeightZone[1] == 0 || dWeight < WeightZone[0])
					return 0;
				if (dWeight < WeightZone[1])
					return 1;
				return 2;
			}

			public double ConsumptionHourMin;
			public double ConsumptionHourMax;

			public string EmissionClassS
			{
				get { return EmissionClassSS(EmissionClass); }
			}

			/// <summary>
			/// Class 55 is shown as EURO_EEV. Any other number is appended to EURO_, so the default
			/// 5 yields EURO_5.
			/// </summary>
			public static string EmissionClassSS(int iec)
			{
				return iec == 55 ? "EURO_EEV" : ("EURO_" + iec.ToString());
			}

			/// <summary>
			/// Tests bit 0 of the FLAG_PROPERTIES value.
			/// </summary>
			public bool FlagFuelDefect1
			{
				get { return (PropertiesFlag & 1) != 0; }
			}

			/// <summary>
			/// Twice the stored period: the default 1800 s off period gives one hour.
			/// </summary>
			public TimeSpan DoublePeriodOff
			{
				get { return PeriodOff + PeriodOff; }
			}

			public TimeSpan DoublePeriodOn
			{
				get { return PeriodOn + PeriodOn; }
			}

			public bool IsAzimuth
			{
				get { return (m_ItemCfg & 0x4000) != 0; }
			}

			/// <summary>
			/// Only SMS_NUMBER_NORMAL can be written, and any other name throws. It sends the value
			/// through m_DBCP, which only the query constructor assigns.
			/// </summary>
			public void Save(string ParamName)
			{
				string sql = null;
				switch (ParamName)
				{
					case "SMS_NUMBER_NORMAL":
						sql = string.Format("ETuser.Car_SetMJParams @id_car={0}, @name='SMS_NUMBER_NORMAL', @type='SMS', @real_value = '{1}'", IdCar, SmsNumberNormal);
						break;
				}
				if (sql != null)
				{
					ETSQLClass sqc = new ETSQLClass();
					sqc.Exec(m_DBCP, sql, ProcType.OutputReturn);
				}
				else
				{
					throw new Exception("Bad param name for update T_MJ_PARAM");
				}
			}

			/// <summary>
			/// Baseline that Load overwrites. OperatorStatus and SmsCount start at int.MinValue,
			/// and Load never changes them. ConsumptionHourMin and ConsumptionHourMax start at -1,
			/// the same value Load restores when a CONSUMPTION_HOUR row is malformed.
			/// </summary>
			public CarMJParams()
			{
				m_ItemCfg = 0;
				// There are eight IP slots and fifteen phone slots. The ndx column of IP rows
				// indexes IPs directly, so it must be between 0 and 7.
				IPs = new CIP[8];
				Phones = new CPhone[15];
				// APN is a struct field on this class, so its members can be assigned in place.
				APN.Apn = APN.User = APN.Password = null;
				TerminalLang = Avr = Protocol = Hw = FwType = FwVersion = Imei = Modem = ModulIO = SN = TerminalVersion = TerminalHw = null;
				ConfigValid = false;

				WorkSource = CarMJParams.WORK_SOURCE.None;
				DriverSource = CarMJParams.DRIVER_SOURCE.None;
				OperatorStatus = SmsCount = int.MinValue;
				PeriodOff = TimeSpan.FromSeconds(1800);
				PeriodOn = TimeSpan.FromSeconds(120);
				PeriodDriveQ = TimeSpan.FromMinutes(10);
				MemPercent = MemRecords = 0;
				MemPercentTime = MemLoadTime = MemClearTime = DateTime.MinValue;
				CanFuelSaturationCoeff = -5;
				MaxTransmission = 12;
				MaxRevolutions = 1500;
				SmsNumberNormal = 1;
				AdBlueSize = 82;
				RevFree = 900;
				// WeightZone and WeightZoneS, like the EcoRevolutions pair below, hold the same
				// two numbers in parsed form and as pipe-joined text.
				WeightZone = new int[2] { 6500, 9000 };
				WeightZoneS = "6500|9000";
				EcoRevolutions = new int[2] { 1100, 1500 };
				EcoRevolutionsS = "1100|1500";
				for (int i = 0; i < IPs.Length; i++)
					IPs[i].Address = null;
				for (int i = 0; i < Phones.Length; i++)
					Phones[i].Number = null;
				ConsumptionHourMin = ConsumptionHourMax = -1;
				FuelSourceAnalog = new bool[4];
				EmissionClass = 5;
				Adr = 0;
				AxleCount = 4;
				PneuCount = 6;
				TotalWeight = 15000;
				SeviceInterval = 15000;
				TachoType = 1;
				TachoProducer = 1;
				ConsNorm = 29;
				TT_Cards = new string[5];
				PropertiesFlag = 0;
			}

			public CarMJParams(DB_CP DBCP, int iCarID, string ParamName)
				: this()
			{
				m_DBCP = DBCP;
				IdCar = iCarID;
				string s = string.Format(
					"execute etuser.Car_GetMJParams @id_car = {0}{1}",
					iCarID,
					ParamName == null || ParamName.Length == 0 ?
						string.Empty :
						string.Format(", @name = N'{0}'", ParamName.Replace("'", "''"))
						);
				ETSQLClass sql = new ETSQLClass();
				ETDataReader rd = sql.GetDr(DBCP, s, ProcType.OutputReturnTable);
				while (rd.Read())
				{
					Load(rd);
				}
				rd.Close();
			}

			/// <summary>
			/// Builds from the reader's current row only, without advancing the reader. m_DBCP is
			/// not assigned here.
			/// </summary>
			public CarMJParams(ETDataReader rd)
				: this()
			{
				Load(rd);
			}

			/// <summary>
			/// Dispatches on the upper-cased row name and updates one field; unknown names are
			/// ignored. Most entries read edit_value. The SMS, memory and CAN saturation entries
			/// read real_value, and the memory timestamps come from real_time as an OLE Automation
			/// date converted to local time. The try-guarded cases fall back to a fixed value on
			/// bad text, while the unguarded conversions let the exception propagate to the caller.
			/// </summary>
			public void Load(ETDataReader rd)
			{
				IdCar = rd.GetInt32("id_car");
				switch (rd.GetString("name").ToUpper())
				{
					default:
						break;
					case "COMM_PROTOCOL":
						Protocol = rd.GetString("edit_value");
						break;
					case "SAVE_DATA_PERIOD_OFF":
						PeriodOff = TimeSpan.FromSeconds(Convert.ToInt32(rd.GetString("edit_value")));
						break;
					case "SAVE_DATA_PERIOD_ON":
						PeriodOn = TimeSpan.FromSeconds(Convert.ToInt32(rd.GetString("edit_value")));
						break;
					case "SMS_NUMBER_NORMAL":
						SmsNumberNormal = Convert.ToInt32(rd.GetString("real_value"));
						break;
					case "WORK_SOURCE":
						// Casting an integer to the enum accepts any number, even one outside the
						// defined members. Only non-numeric text falls back to None.
						try { WorkSource = (WORK_SOURCE)Convert.ToInt32(rd.GetString("edit_value")); }
						catch (Exception) { WorkSource = WORK_SOURCE.None; }
						break;
					case "DRIVER_SOURCE":
						// Maps the stored text codes exactly and case-sensitively: PLACHTA becomes
						// Dpe, and any unlisted code becomes None.
						switch (rd.GetString("edit_value"))
						{
							case "TERM":
								DriverSource = DRIVER_SOURCE.Term;
								break;
							case "TACHO":
								DriverSource = DRIVER_SOURCE.Tacho;
								break;
							case "DALLAS":
								DriverSource = DRIVER_SOURCE.Dallas;
								break;
							case "PLACHTA":
								DriverSource = DRIVER_SOURCE.Dpe;
								break;
							default:
								DriverSource = DRIVER_SOURCE.None;
								break;
						}
						break;
					case "MEM_FILL":
						MemPercent = Convert.ToInt32(rd.GetString("real_value"));
						MemPercentTime = DateTime.FromOADate(rd.GetDouble("real_time")).ToLocalTime();
						break;
					case "MEM_RECORD_COUNT":
						MemRecords = Convert.ToInt32(rd.GetString("real_value"));
						break;
					case "MEM_LOAD":
						MemLoadTime = DateTime.FromOADate(rd.GetDouble("real_time")).ToLocalTime();
						break;
					case "MEM_CLEAR":
						MemClearTime = DateTime.FromOADate(rd.GetDouble("real_time")).ToLocalTime();
						break;
					case "CAN_FUEL_SAT_COEFF":
						CanFuelSaturationCoeff = Convert.ToInt32(rd.GetString("real_value"));
						break;
					case "MAX_TRANSMISSION":
						try { MaxTransmission = Convert.ToInt32(rd.GetString("edit_value")); }
						catch (Exception) { MaxTransmission = 0; }
						break;
					case "MAX_REVOLUTIONS":
						try { MaxRevolutions = Convert.ToInt32(rd.GetString("edit_value")); }
						catch (Exception) { MaxRevolutions = 0; }
						break;
					case "ECO_REVOLUTIONS":
						try
						{
							EcoRevolutionsS = rd.GetString("edit_value");
							// Expects exactly two pipe-separated integers, such as "1100|1500". A
							// different number of parts or a non-numeric part sets both values to
							// 0, while EcoRevolutionsS keeps the raw text.
							string[] split = EcoRevolutionsS.Split(new char[] { '|' });
							if (split.Length != 2)
								throw new Exception();
							EcoRevolutions[0] = Convert.ToInt32(split[0]);
							EcoRevolutions[1] = Convert.ToInt32(split[1]);
						}
						catch (Exception) { EcoRevolutions[0] = EcoRevolutions[1] = 0; }
						break;
					case "WEIGHT_ZONE":
						try
						{
							WeightZoneS = rd.GetString("edit_value");
							// Follows the same two-part rule: "6000|8000" sets 6000 and 8000, and
							// a malformed value zeroes both, which makes WeightZoneIndex return 0
							// for every weight.
							string[] split = WeightZoneS.Split(new char[] { '|' });
							if (split.Length != 2)
								throw new Exception();
							WeightZone[0] = Convert.ToInt32(split[0]);
							WeightZone[1] = Convert.ToInt32(split[1]);
						}
						catch (Exception) { WeightZone[0] = WeightZone[1] = 0; }
						break;
					case "DRIVEQ_SAVEINTERVAL":
						try { PeriodDriveQ = TimeSpan.FromMinutes(Convert.ToInt32(rd.GetString("edit_value"))); }
						catch (Exception) { PeriodDriveQ = TimeSpan.FromMinutes(10); }
						break;
					case "ADBLUE_SIZE":
						try { AdBlueSize = Convert.ToInt32(rd.GetString("edit_value")); }
						catch (Exception) { AdBlueSize = 80; }
						break;
					case "REV_FREE":
						try { RevFree = Convert.ToInt32(rd.GetString("edit_value")); }
						catch (Exception) { RevFree = 900; }
						break;
					case "ITEM_CFG":
						// If the text does not parse, the previous value is kept, which is 0 after
						// the default constructor.
						try { m_ItemCfg = Convert.ToUInt32(rd.GetString("edit_value")); }
						catch (Exception) { }
						break;
					case "CONSUMPTION_HOUR":
						try
						{
							// The stored values are in tenths: "85|120" gives 8.5 and 12.0. A
							// malformed pair resets both to -1.
							string[] split = rd.GetString("edit_value").Split(new char[] { '|' });
							if (split.Length != 2)
								throw new Exception();
							ConsumptionHourMin = int.Parse(split[0]) / 10.0;
							ConsumptionHourMax = int.Parse(split[1]) / 10.0;
						}
						catch (Exception) { ConsumptionHourMin = ConsumptionHourMax = -1; }
						break;
					case "FUEL_SOURCE_ANALOG":
						// Parses a '+'-joined list such as "ANA_IN_1+ANA_IN_3" after upper-casing
						// it, which marks slots 0 and 2. The loop stops at the first token that is
						// not ANA_IN_ followed by one character. The digit must be 1 to 4 to fit
						// the four-slot array.
						if (!rd.IsDBNull("edit_value"))
						{
							string[] split = rd.GetString("edit_value").ToUpper().Split(new char[] { '+' });
							foreach (string s in split)
							{
								if (s.Length != 8 || s.Substring(0, 7) != "ANA_IN_")
									break;
								FuelSourceAnalog[int.Parse(s.Substring(7, 1)) - 1] = true;
							}
						}
						break;
					case "TD_EMISSION_CLASS":
						try { EmissionClass = int.Parse(rd.GetString("edit_value")); }
						catch (Exception) { EmissionClass = 5; }
						break;

					case "TD_ADR":
						try { Adr = int.Parse(rd.GetString("edit_value")); }
						catch (Exception) { Adr = 0; }
						break;

					case "TD_AXLE_COUNT":
						try { AxleCount = int.Parse(rd.GetString("edit_value")); }
						catch (Exception) { AxleCount = 2; }
						break;

					case "TD_PNEU_COUNT":
						try { PneuCount = int.Parse(rd.GetString("edit_value")); }
						catch (Exception) { PneuCount = 6; }
						break;

					case "TD_TOTAL_WEIGHT":
						try { TotalWeight = int.Parse(rd.GetString("edit_value")); }
						catch (Exception) { TotalWeight = 15000; }
						break;

					case "TD_SERVICE_INTERVAL":
						try { SeviceInterval = int.Parse(rd.GetString("edit_value")); }
						catch (Exception) { SeviceInterval = 15000; }
						break;

					case "TD_TACHO_TYPE":
						try { TachoType = int.Parse(rd.GetString("edit_value")); }
						catch (Exception) { TachoType = 1; }
						break;

					case "TD_TACHO_PRODUCER":
						try { TachoProducer = int.Parse(rd.GetString("edit_value")); }
						catch (Exception) { TachoProducer = 1; }
						break;

					case "TD_CONS_NORM":
						try { ConsNorm = int.Parse(rd.GetString("edit_value")); }
						catch (Exception) { ConsNorm = 29; }
						break;

					case "HARDWARE":
						Hw = rd.GetString("edit_value");
						break;

					case "FIRMWARE_TYPE":
						FwType = rd.GetString("edit_value");
						break;

					case "FIRMWARE_VERSION":
						FwVersion = rd.GetString("edit_value");
						break;

					case "IP_ADDRESS":
						// An IP address, its port and its flags arrive as separate rows that share
						// the same ndx slot.
						IPs[rd.GetInt32("ndx")].Address = rd.GetString("edit_value");
						break;

					case "IP_PORT":
						IPs[rd.GetInt32("ndx")].Port = int.Parse(rd.GetString("edit_value"));
						break;

					case "IP_FLAGS":
						IPs[rd.GetInt32("ndx")].Flag = int.Parse(rd.GetString("edit_value"));
						break;

					case "GPRS_APN":
						APN.Apn = rd.GetString("edit_value");
						break;
					case "GPRS_APN_PASSWORD":
						APN.Password = rd.GetString("edit_value");
						break;
					case "GPRS_APN_USER":
						APN.User = rd.GetString("edit_value");
						break;
					case "TT_CARD":
						// Uses ndx as the card slot, so it must be between 0 and 4.
						TT_Cards[rd.GetInt32("ndx")] = rd.GetString("edit_value");
						break;
					case "FLAG_PROPERTIES":
						PropertiesFlag = int.Parse(rd.GetString("edit_value"));
						break;
				}
			}
		}

		/// <summary>
		/// Parameter sets keyed by car id, each loaded from one row of a single named parameter.
		/// </summary>
		public class CarMJParamsCollection : Dictionary<int, CarMJParams>
		{
			/// <summary>
			/// Skips a parameter set whose IdCar is -1. A second row for a car id already present
			/// makes Dictionary.Add throw ArgumentException.
			/// </summary>
			private void Add(CarMJParams cmj)
			{
				if (cmj.IdCar != -1)
					this.Add(cmj.IdCar, cmj);
			}
			/// <summary>
			/// Requests one parameter name for all cars, with quotes doubled. A null name formats
			/// as an empty N'' value.
			/// </summary>
			public CarMJParamsCollection(DB_CP DBCP, string sParamName)
			{
				string sql = string.Format(
					"execute etuser.Car_GetMJParams @name = N'{0}'",
					sParamName == null ? null : sParamName.Replace("'", "''")
						);
				ETSQLClass sqlc = new ETSQLClass();
				ETDataReader rd = sqlc.GetDr(DBCP, sql, ProcType.OutputReturnTable);
				while (rd.Read())
					Add(new CarMJParams(rd));
				rd.Close();
			}
			/// <summary>
			/// Returns a new default CarMJParams for an unknown id instead of throwing
			/// KeyNotFoundException. The default is not stored, so each miss creates a new
			/// instance. Access through a base Dictionary reference bypasses this indexer.
			/// </summary>
			public new CarMJParams this[int i]
			{
				get
				{
					return !ContainsKey(i) ? new CarMJParams() : base[i];
				}
			}

		}
		#endregion

		#region class for group of car params

		/// <summary>
		/// Threshold values for one settings group, kept as strings and read as doubles through the
		/// TYPE indexer.
		/// </summary>
		public class CarSettingsGroupParams
		{
			#region speed control
			/// <summary>
			/// indexy parametru na terminalu
			/// </summary>
			public enum TYPE
			{
				FreeWheelMax,
				FreeRunMin,
				SpeedControlMin,
				SpeedControlMax,
				MaxSpeed1Max,
				MaxSpeed1Dist,
				MaxSpeed2Max,
				MaxRev1Max,
				MaxRev1Dist,
				MaxRev2Max,
				MaxTransMin,
				PermanentBrakeMin,
				BrakeMax,
				StopsCount,

				//koncova hranice
				END
			};
			#endregion

			#region markovacka
			/// <summary>
			/// indexy parametru v markovacce
			/// </summary>
			public enum TYPE_MARK
			{
				/// <summary>
				/// free wheel
				/// </summary>
				FreeWheel_T,
				/// <summary>
				/// eko rozjezd
				/// </summary>
				EcoRun_D,
				/// <summary>
				/// noneko rozjezd
				/// </summary>
				NoecoRun_C,
				/// <summary>
				/// dojezdnut az k rychlosti 0
				/// </summary>
				FreeRun_D,
				/// <summary>
				/// prekroceni max rychlosti
				/// </summary>
				MaxSpeed_C,
				/// <summary>
				/// distance prekroceni max rychlosti
				/// </summary>
				MaxSpeed_D,
				/// <summary>
				/// prekroceni max otacek
				/// </summary>
				MaxRev_C,
				/// <summary>
				/// distance prekroceni otacek
				/// </summary>
				MaxRev_D,
				/// <summary>
				/// odchylka mereni konstantni rychlosti
				/// </summary>
				SpeedCtrl_D,
				/// <summary>
				/// rizene brzdeni
				/// </summary>
				Brake_N,
				/// <summary>
				/// dlouha zastaveni na krizovatkach
				/// </summary>
				StopLong_N,
				/// <summary>
				/// dlouha zastaveni - vykladka zbozi
				/// </summary>
				StopDeliv_N,
				/// <summary>
				/// nadmerne zrychleni
				/// </summary>
				MaxAcc_D,
				/// <summary>
				/// nespravne radeni
				/// </summary>
				MaxGear_D,
				/// <summary>
				/// merena rychlost maxima
				/// </summary>
				SpeedCtrl_C,
				END
			};
			#endregion

			/// <summary>
			/// The array size depends on the type: 14 slots for TYPE when iType is 1, and 15 for
			/// TYPE_MARK otherwise.
			/// </summary>
			private string[] m_Values;
			/// <summary>
			/// The getter parses the string through ETConvert. The setter stores value.ToString(),
			/// so the text uses the current culture's number format.
			/// </summary>
			public double this[TYPE t]
			{
				get
				{
					return ETConvert.StringToDouble(m_Values[(int)t]);
				}
				set
				{
					m_Values[(int)t] = value.ToString();
				}
			}
			public string this[int i]
			{
				get { return m_Values[i]; }
				set { m_Values[i] = value; }
			}
			/// <summary>
			/// Finds the slot whose enum member name exactly equals the row name; a name that
			/// matches no member is dropped. For an iType other than 1 or 2, the loop runs over the
			/// TYPE_MARK length, but neither test can match.
			/// </summary>
			private void Set(string name, string value, int iType)
			{
				int n = iType == 1 ? (int)TYPE.END : (int)TYPE_MARK.END;
				for (int i = 0; i < n; i++)
				{
					if ((iType == 1 && ((TYPE)i).ToString() == name) ||
						(iType == 2 && ((TYPE_MARK)i).ToString() == name))
					{
						m_Values[i] = value;
						return;
					}
				}
			}
			public CarSettingsGroupParams()
				: this(1)
			{
			}
			public CarSettingsGroupParams(int iType)
			{
				int n = iType == 1 ? (int)TYPE.END : (int)TYPE_MARK.END;
				m_Values = new string[n];
			}

			/// <summary>
			/// nacte defaultni hodnoty do pole punktu
			/// </summary>
			public void LoadDefault()
			{
				this[TYPE.BrakeMax] = 25;
				this[TYPE.FreeRunMin] = 10;
				this[TYPE.FreeWheelMax] = 5;
				this[TYPE.MaxRev1Dist] = 2;
				this[TYPE.MaxRev1Max] = 3;
				this[TYPE.MaxRev2Max] = 2000;
				this[TYPE.MaxSpeed1Dist] = 2;
				this[TYPE.MaxSpeed1Max] = 10;
				this[TYPE.MaxSpeed2Max] = 100;
				this[TYPE.MaxTransMin] = 70;
				this[TYPE.PermanentBrakeMin] = 10;
				this[TYPE.SpeedControlMax] = 35;
				this[TYPE.SpeedControlMin] = 5;
				this[TYPE.StopsCount] = 5;
			}
			/// <summary>
			/// Loads group-level values only: car and driver are -1 and the type is 1.
			/// </summary>
			public void Load(DB_CP DBCP, int IdGroup)
			{
				Load(DBCP, IdGroup, -1, -1, 1);
			}
			public void Load(DB_CP DBCP, int IdGroup, int IdCar, int IdDriver, int iType)
			{
				// Defaults are applied first, so any item the query does not return keeps its
				// default value.
				LoadDefault();
				ETSQLClass sqlClass = new ETSQLClass();
				string sql = string.Format("execute ETUser.EQSettings_GetItems @id_group = {0}, @id_car = {1}, @id_driver = {2}, @type = {3}",
					IdGroup, IdCar, IdDriver, iType);
				ETDataReader dr = sqlClass.GetDr(DBCP, sql, ProcType.OutputTable);
				while (dr.Read())
				{
					Set(dr.GetString("name"), dr.GetString("value"), iType);
				}
				dr.Close();
			}
			/// <summary>
			/// Saves the group header first. The returned scalar becomes the group id and is passed
			/// back through ref, so a newly created group's id reaches the caller before its items
			/// are saved. Each TYPE item is then saved under its enum name, with the value
			/// formatted by the double indexer.
			/// </summary>
			public void Save(DB_CP DBCP, ref int IdGroup, string name)
			{
				ETSQLClass sqlClass = new ETSQLClass();
				string sql = string.Format("execute ETUser.EQSettings_SaveGroup @id = {0}, @name = N'{1}'",
					IdGroup, name == null ? null : name.Replace("'", "''"));
				IdGroup = sqlClass.GetScalar(DBCP, sql, ProcType.OutputReturnTable).ToInt32();
				for (int i = 0; i < (int)TYPE.END; i++)
				{
					sql = string.Format("execute ETUser.EQSettings_SaveItem @id_group = {0}, @name = '{1}', @value = N'{2}'",
						IdGroup, ((TYPE)i).ToString(), this[(TYPE)i]);
					sqlClass.Exec(DBCP, sql, ProcType.None);
				}
			}
		}

		public class CarSettingsGroup
		{
			public int Id;
			public string Name;

			/// <summary>
			/// Takes only the id and the name from a row of EQSettings_GetGroup.
			/// </summary>
			public CarSettingsGroup(ETDataReader rd)
			{
				Id = rd.GetInt32("id");
				Name = rd.GetString("name");
			}
		}

		public class CarSettingsGroups : List<CarSettingsGroup>
		{
			public CarSettingsGroups(DB_CP DBCP)
				: this(DBCP, 1)
			{
			}
			/// <summary>
			/// Lists the settings groups of one type; the parameterless overload uses type 1.
			/// </summary>
			public CarSettingsGroups(DB_CP DBCP, int iType)
			{
				ETSQLClass sqlClass = new ETSQLClass();
				string sql = string.Format("execute ETUser.EQSettings_GetGroup @type = {0}", iType);
				ETDataReader dr = sqlClass.GetDr(DBCP, sql, ProcType.OutputTable);
				while (dr.Read())
				{
					Add(new CarSettingsGroup(dr));
				}
				dr.Close();
			}
		}

		public partial class CCentreList : Dictionary<string, object> {
			public CCentreList() {
			}
			/// <summary>
			/// Splits lorlalor_centre on '|' into keys with null values, skipping empty pieces and
			/// repeated keys: "A||B|A" yields the keys A and B.
			/// </summary>
			public CCentreList(ETDataReader rd)
				: base() {
				string[] s = rd.GetString("lorlalor_centre").Split('|');
				foreach (string c in s) {
					if (c.Length > 0 && !ContainsKey(c))
						Add(c, null);
				}
			}
		}

		#endregion
	}
}

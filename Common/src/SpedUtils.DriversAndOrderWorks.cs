/*
 * Reads driver, driver job, location and order work rows from stored procedures and keeps them in
 * list types used by grids and list views. Each loading constructor formats an execute statement,
 * reads rows through an ETDataReader and closes the reader afterwards. Each row type copies named
 * columns in its Load method or its constructor. Drivers keeps a hashtable from driver ID to list
 * position, which its Add, RemoveAt and Clear keep in step; Drivers and COrderWorksPlanned
 * implement GridFilter.IColumnDefinition. For a DataGridView of order works, an LVInit method
 * builds the columns, LVFill adds and tags the rows, and a draw method then writes the cells.
 */
using System;
using System.Collections;
using System.Data;
using static Common.CommonObjects;
using System.Windows.Forms;
using System.Collections.Generic;
using static Common.Forms.GridFilter;
namespace Common
{
	public partial class SpedUtils
	{

		public partial class DriverJob
		{
			/// <summary>
			/// Copies one reader row into the job. The int in type is cast straight to
			/// DriverJobType with no range check. date_from and date_to go through ToLocalTime,
			/// which treats a value of Unspecified kind as UTC.
			/// </summary>
			public DriverJob(ETDataReader rd)
			{
				ID = rd.GetInt32("id");
				DriverID = rd.GetInt32("id_driver");
				Flags = rd.GetInt32("flags");
				Type = (DriverJobType)rd.GetInt32("type");
				From = rd.GetDateTime("date_from").ToLocalTime();
				To = rd.GetDateTime("date_to").ToLocalTime();
				Name = rd.GetString("name");
				Note = rd.GetString("note");
				CarID = rd.GetInt32("id_car");
				CarName = rd.GetString("name_car");
			}
		}

		public class DriverJobs : List<DriverJob>
		{
			public DriverJobs()
			{
			}

			/// <summary>
			/// Runs Sped_DriverGetJobs for one driver with the connection's UserID. It appends one
			/// DriverJob per returned row, in reader order, and closes the reader after the last
			/// row.
			/// </summary>
			public DriverJobs(DB_CP DBCP, int DriverID)
			{
				ETSQLClass sql = new ETSQLClass();
				ETDataReader dr;
				string Stmt = string.Format("execute Sped_DriverGetJobs @id_driver = {0}, @id_user = {1}", DriverID, DBCP.UserID);
				dr = sql.GetDr(DBCP, Stmt, ProcType.OutputTable);
				while (dr.Read())
				{
					this.Add(new DriverJob(dr));
				}
				dr.Close();
			}
		}

		/// <summary>
		/// Holds one driver row. The parameterless constructor sets ID to -1, and Jobs stays null
		/// after Load until SetJobs fills it.
		/// </summary>
		public class DriverInfo : IId
		{
			public int ID;
			public int Flags;
			public int CarID;
			public int RemainHoliday;
			public int CarIdReal;
			public string Name;
			public string Info;
			public string CarName;
			public string Note;
			public string Location;
			public string Phone;
			public string CID;
			public string CarRealName;
			public string CarRealSpz;
			public DateTime DateFromCar;
			public DriverJobs Jobs;
			public CAetr Aetr;
			/// <summary>
			/// Read and written through Drivers.RowVisible; it starts true.
			/// </summary>
			public bool Visible = true;

			/// <summary>
			/// Replaces Jobs with a fresh query result. The previous list is cleared first, so any
			/// other reference to it sees an empty list afterwards.
			/// </summary>
			public void SetJobs(DB_CP DBCP)
			{
				if (Jobs != null)
				{
					Jobs.Clear();
				}
				Jobs = new DriverJobs(DBCP, this.ID);
			}

			public DriverInfo()
			{
				ID = -1;
			}

			public DriverInfo(ETDataReader rd)
			{
				Load(rd);
			}

			/// <summary>
			/// Loads a single driver through Sped_DriverGet and uses only the first row. When no
			/// row comes back, every field keeps its default, so ID is 0 here rather than the -1
			/// set by the parameterless constructor.
			/// </summary>
			public DriverInfo(DB_CP DBCP, int IdDriver)
			{
				ETSQLClass sql = new ETSQLClass();
				ETDataReader dr;
				string Stmt = string.Format("execute etuser.Sped_DriverGet @id = {0}, @id_user = {1}", IdDriver, DBCP.UserID);
				dr = sql.GetDr(DBCP, Stmt, ProcType.OutputTable);
				if (dr.Read())
				{
					Load(dr);
				}
				dr.Close();
			}

			/// <summary>
			/// Copies named columns into the fields and builds Aetr from the columns prefixed with
			/// aetr_. Info is reset to empty and Jobs to null, so reloading a driver drops its jobs
			/// until SetJobs runs again.
			/// </summary>
			public void Load(ETDataReader rd)
			{
				ID = rd.GetInt32("id");
				CID = rd.GetString("cid");
				Flags = rd.GetInt32("flags");
				Name = rd.GetString("name");
				Location = rd.GetString("location");
				Phone = rd.GetString("phone");
				Note = rd.GetString("note");
				CarID = rd.GetInt32("id_car");
				CarIdReal = rd.GetInt32("id_car_real");
				CarName = rd.GetString("car");
				CarRealName = rd.GetString("car_real_name");
				CarRealSpz = rd.GetString("car_real_spz");
				RemainHoliday = rd.GetInt32("remain_holiday");
				Aetr = new CAetr(rd, "aetr_");
				Info = string.Empty;
				Jobs = null;
			}

			public override string ToString()
			{
				return this.Name;
			}

			public int GetId
			{
				get { return ID; }
			}
		}

		/// <summary>
		/// A driver list indexed by ID for lookups, exposed to a GridFilter as rows with four
		/// columns.
		/// </summary>
		public class Drivers : List<DriverInfo>, Forms.GridFilter.IColumnDefinition
		{

			/// <summary>
			/// Grid selection index, -1 for none. Clear resets it and RemoveAt shifts it.
			/// </summary>
			private int m_iSelected;
			/// <summary>
			/// Maps each driver ID to its position in the list; it is kept in step only by the Add,
			/// RemoveAt and Clear declared below.
			/// </summary>
			private Hashtable datah;

			/// <summary>
			/// Looks the position up in datah. For an ID that was never added the hashtable gives
			/// null, and unboxing that to int throws.
			/// </summary>
			public DriverInfo ByID(int ID)
			{
				return this[(int)datah[ID]];
			}
			/// <summary>
			/// Same lookup as ByID, but returns -1 for an unknown ID instead of throwing.
			/// </summary>
			public int IndexById(int Id)
			{
				if (!datah.ContainsKey(Id))
				{
					return -1;
				}
				return (int)datah[Id];
			}

			public new void Clear()
			{
				m_iSelected = -1;
				datah.Clear();
				base.Clear();
			}
			/// <summary>
			/// A driver whose ID is already present is ignored, so the first one added wins.
			/// Otherwise its position is the current Count, recorded before base.Add appends it at
			/// exactly that index.
			/// </summary>
			public new void Add(DriverInfo di)
			{
				if (datah.ContainsKey(di.ID))
				{
					return;
				}
				datah.Add(di.ID, Count);
				base.Add(di);
			}
			/// <summary>
			/// Keeps datah consistent after a removal: the removed ID is dropped and every later
			/// driver is renumbered to its new position.
			/// </summary>
			public new void RemoveAt(int i)
			{
				datah.Remove(this[i].ID);
				// A selection on the removed row is cleared; a selected row after it is
				// shifted down with the list.
				if (i == m_iSelected)
				{
					m_iSelected = -1;
				}
				else if (i < m_iSelected)
				{
					m_iSelected--;
				}
				base.RemoveAt(i);
				// Entries after i have moved down by one. For IDs 7, 9, 4, removing index 0
				// rewrites 9 to 0 and 4 to 1.
				for (int j = i; j < Count; j++)
				{
					datah[this[j].ID] = j;
				}
			}

			public Drivers()
			{
				m_iSelected = -1;
				datah = new Hashtable();
			}

			public Drivers(DB_CP DBCP, int iDriverID) : this(DBCP, iDriverID, DBCP.UserID)
			{
			}

			/// <summary>
			/// Fills the list from Sped_DriverGet for the given driver and user. Rows go through
			/// the ID-checking Add, so a repeated ID in the result keeps only its first row.
			/// </summary>
			public Drivers(DB_CP DBCP,
				int iDriverID,
				int iUserID) : this()
			{
				ETSQLClass sql = new ETSQLClass();
				ETDataReader dr;
				string Stmt = string.Format("execute Sped_DriverGet @id = {0}, @id_user = {1}", iDriverID, iUserID);
				dr = sql.GetDr(DBCP, Stmt, ProcType.OutputTable);
				while (dr.Read())
				{
					this.Add(new DriverInfo(dr));
				}
				dr.Close();
			}

			~Drivers()
			{
				this.Clear();
			}

			/// <summary>
			/// Linear scan that returns the first position holding the ID, or -1. Unlike IndexById,
			/// it does not consult datah.
			/// </summary>
			public int GetIndexById(int id)
			{
				for (int i = 0; i < this.Count; i++)
				{
					if (this[i].ID == id)
					{
						return i;
					}
				}
				return -1;
			}

			/// <summary>
			/// Removes only the first match. It goes through RemoveAt so the index and the
			/// selection are adjusted; an unknown ID does nothing.
			/// </summary>
			public void RemoveById(int id)
			{
				for (int i = 0; i < Count; i++)
				{
					if (this[i].ID == id)
					{
						this.RemoveAt(i);
						break;
					}
				}
			}
			
			#region GridFilter.IColumnDefinition Members

			/// <summary>
			/// Builds a new list of four column definitions on each access. The column names must
			/// match the cases handled in Rows.
			/// </summary>
			public List<Forms.GridFilter.CColumnDefinition> Columns
			{
				get
				{
					List<Forms.GridFilter.CColumnDefinition> lCCD = new List<Forms.GridFilter.CColumnDefinition>();
					lCCD.Add(new Forms.GridFilter.CColumnDefinition("order", null, 10301, 40, typeof(int)));
					lCCD.Add(new Forms.GridFilter.CColumnDefinition("name", null, 10361, 300, typeof(string)));
					lCCD.Add(new Forms.GridFilter.CColumnDefinition("cid", null, 10238, 100, typeof(string)));
					lCCD.Add(new Forms.GridFilter.CColumnDefinition("phone", null, 10307, 200, typeof(string)));

					return lCCD;
				}
			}


			/// <summary>
			/// Returns the cell value for row i and the named column. "order" is the 1-based
			/// position, so row 0 shows 1. A null name returns the DriverInfo itself, and any other
			/// unknown name returns null.
			/// </summary>
			public object Rows(int i, string name)
			{
				switch (name)
				{
					case "order":
						return i + 1;
					case "name":
						return this[i].Name;
					case "cid":
						return this[i].CID;
					case "phone":
						return this[i].Phone;
					case null:
						break;
					default:
						return null;
				}
				return this[i];
			}

			public int RowCountAll
			{
				get
				{
					return this.Count;
				}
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
			/// A non-null b sets the row's visibility and must be a boxed bool, or the cast throws.
			/// A null b only reads the value. Either way the current value is returned.
			/// </summary>
			public bool RowVisible(int i, object b)
			{
				if (b != null)
				{
					this[i].Visible = (bool)b;
				}
				return this[i].Visible;
			}

			/// <summary>
			/// Maps a grid row to its driver ID, the reverse of IndexById.
			/// </summary>
			public int Id(int i)
			{
				return this[i].ID;
			}

			#endregion
		}
		
		/// <summary>
		/// A place read either from its own query or from columns embedded in another row under a
		/// prefix and a direction suffix.
		/// </summary>
		public class LocationInfo
		{
			public int CountryID;
			public int LocationID;
			public string Location;
			public string Postcode;
			public string CountryCode;
			public string Country;
			public string City;
			public string Street;
			public string StreetNumber;
			public DateTime Date;

			/// <summary>
			/// Reads the location with Sped_LocationGetData and calls Load with no prefix or
			/// direction, so Load takes the id column and the street fields and stamps Date with
			/// the current time. If no row comes back, the fields keep their defaults.
			/// </summary>
			public LocationInfo(DB_CP DBCP, Localizer L, int IdLocation)
			{
				ETSQLClass sql = new ETSQLClass();
				ETDataReader dr;
				string Stmt = string.Format("execute ETUser.Sped_LocationGetData @id = {0}", IdLocation);
				dr = sql.GetDr(DBCP, Stmt, ProcType.OutputTable);
				if (dr.Read())
				{
					Load(dr, null, null, L);
				}
				dr.Close();
			}
			public LocationInfo(ETDataReader rd,
				string sDirection,
				string prefix,
				Localizer L)
			{
				Load(rd, sDirection, prefix, L);
			}

			/// <summary>
			/// Column names are built as prefix + base name + '_' + direction. For prefix "p_" and
			/// direction "from", the city is read from p_city_from.
			/// </summary>
			public void Load(ETDataReader rd,
				string sDirection,
				string prefix,
				Localizer L)
			{
				if (prefix == null)
				{
					prefix = string.Empty;
				}
				// Only null counts as no direction. An empty string becomes "_", which makes every
				// name end in an underscore and selects the embedded-row branches below.
				if (sDirection != null)
				{
					sDirection = '_' + sDirection;
				}
				else
				{
					sDirection = string.Empty;
				}
				CountryID = rd.GetInt32(prefix + "id_country" + sDirection);
				// With neither prefix nor suffix, the row is a location record itself, whose key
				// column is plain id; embedded locations use id_location.
				if ((prefix.Length + sDirection.Length) == 0)
				{
					LocationID = rd.GetInt32("id");
				}
				else
				{
					LocationID = rd.GetInt32(prefix + "id_location" + sDirection);
				}
				City = rd.GetString(prefix + "city" + sDirection);
				Location = rd.GetString(prefix + "location" + sDirection);
				Postcode = rd.GetString(prefix + "postcode" + sDirection);
				CountryCode = rd.GetString(prefix + "country_code" + sDirection).Trim();
				// The country name comes from the localizer, with key CountryID + 500 and the
				// trimmed code as the second argument.
				Country = L.GetString(CountryID + 500, CountryCode);
				// Street fields are read only for the plain location record, which gets Date set
				// to now. Embedded locations leave Street and StreetNumber null and read their own
				// date column.
				if ((prefix.Length + sDirection.Length) == 0)
				{
					Date = DateTime.Now;
					Street = rd.GetString(prefix + "street" + sDirection);
					StreetNumber = rd.GetString(prefix + "street_number" + sDirection);
				}
				else
				{
					Date = rd.GetDateTime(prefix + "date" + sDirection).ToLocalTime();
				}
			}
			/// <summary>
			/// Postcode plus a space when the postcode is not empty, then City, or Location when
			/// City is empty. Postcode 12345 with an empty City and Location Abc gives "12345 Abc".
			/// </summary>
			public string Name
			{
				get
				{
					return string.Format("{0}{1}",
						Postcode == string.Empty ? string.Empty : Postcode + " ",
						(this.City.Length > 0) ? this.City : this.Location);
				}
			}
			public string NameCountry
			{
				get
				{
					return this.CountryCode + ", " + this.Name;
				}
			}

			/// <summary>
			/// Country code, then, only if City is not empty, a comma and Location, falling back to
			/// City when Location is empty. This prefers Location, while Name prefers City: code
			/// CZ, City A and Location B give "CZ, B".
			/// </summary>
			public override string ToString()
			{
				return string.Format("{0}{1}", this.CountryCode, this.City.Length == 0 ? string.Empty : ", " + ((this.Location.Length > 0) ? this.Location : this.City));
			}
		}

		/// <summary>
		/// One work step of an order, such as a LOAD or an UNLOAD, with its place, date, cargo and
		/// the order it belongs to.
		/// </summary>
		public class OrderWork
		{
			public int Id;
			public int IdOrder;
			public int IdOrderIn;
			public int WorkCodeOrder;
			public int IdPlace;
			public string WorkCode;
			public string Code;
			public string Location;
			public string Postcode;
			public string CountryCode;
			public string Country;
			public DateTime Date;
			public double Weight;
			public double Volume;
			public string Note;
			public int Temperature;
			public int Temperature2;
			public int ChangePallet;
			public int IdCountry;
			public string City;
			public string Street;
			public string Commodity;
			public int IdCommodity;
			public string OrderInName;
			public string OrderInCustomer;
			public int IdOrderInWork;
			public double CommodityAmount;
			public int IdCommodityUnit;
			public double Pallet;
			public int IdLoad;
			public int Invoiced;
			public int IdAdr;
			public DBStatus DBStatus;

			/// <summary>
			/// Same rule as LocationInfo.Name: an optional postcode and space, then City, or
			/// Location when City is empty.
			/// </summary>
			public string Name
			{
				get
				{
					return string.Format("{0}{1}",
						Postcode == string.Empty ? string.Empty : Postcode + " ",
						(this.City.Length > 0) ? this.City : this.Location);
				}
			}

			/// <summary>
			/// Copies one works row. When boIn is true, id_order_in is not read and IdOrderIn stays
			/// 0. The country name is looked up through the localizer as in LocationInfo.
			/// </summary>
			public OrderWork(ETDataReader rd, Localizer L, bool boIn)
			{
				Id = rd.GetInt32("id");
				IdOrder = rd.GetInt32("id_order");
				if (!boIn)
				{
					IdOrderIn = rd.GetInt32("id_order_in");
				}
				WorkCodeOrder = rd.GetInt32("work_code_order");
				WorkCode = rd.GetString("work_code");

				Code = rd.GetString("code");
				Date = rd.GetDateTime("date").ToLocalTime();
				IdPlace = rd.GetInt32("id_place");
				IdCountry = rd.GetInt32("id_country");
				Location = rd.GetString("location");
				City = rd.GetString("city");
				Street = rd.GetString("street");
				Postcode = rd.GetString("postcode");
				CountryCode = rd.GetString("country_code").Trim();
				Country = L.GetString(500 + IdCountry, CountryCode);

				Weight = rd.GetDouble("weight");
				Volume = rd.GetDouble("volume");
				Note = rd.GetString("note");
				Temperature = rd.GetInt32("temperature");
				Temperature2 = rd.GetInt32("temperature2");
				ChangePallet = rd.GetInt32("change_pallet");
				Commodity = rd.GetString("commodity");
				IdCommodity = rd.GetInt32("id_commodity");
				OrderInName = rd.GetString("order_in_name");
				OrderInCustomer = rd.GetString("order_in_customer");
				IdOrderInWork = rd.GetInt32("id_order_in_work");
				CommodityAmount = rd.GetDouble("commodity_amount");
				IdCommodityUnit = rd.GetInt32("id_commodity_unit");
				Pallet = rd.GetDouble("pallet");
				IdLoad = rd.GetInt32("id_load");
				IdAdr = rd.GetInt32("id_adr");
			}
			public OrderWork(int id)
			{
				Id = id;
			}
			public OrderWork()
			{
			}
			/// <summary>
			/// Returns a new OrderWork filled field by field. A field added to the class carries
			/// over only if it is also assigned here.
			/// </summary>
			public OrderWork Copy()
			{
				OrderWork ow = new OrderWork();
				ow.City = this.City;
				ow.Code = this.Code;
				ow.Commodity = this.Commodity;
				ow.CommodityAmount = this.CommodityAmount;
				ow.Country = this.Country;
				ow.CountryCode = this.CountryCode;
				ow.Date = this.Date;
				ow.ChangePallet = this.ChangePallet;
				ow.Id = this.Id;
				ow.IdCommodity = this.IdCommodity;
				ow.IdCommodityUnit = this.IdCommodityUnit;
				ow.IdCountry = this.IdCountry;
				ow.IdOrder = this.IdOrder;
				ow.IdOrderIn = this.IdOrderIn;
				ow.IdOrderInWork = this.IdOrderInWork;
				ow.IdPlace = this.IdPlace;
				ow.Location = this.Location;
				ow.Note = this.Note;
				ow.OrderInCustomer = this.OrderInCustomer;
				ow.OrderInName = this.OrderInName;
				ow.Pallet = this.Pallet;
				ow.Postcode = this.Postcode;
				ow.DBStatus = this.DBStatus;
				ow.Street = this.Street;
				ow.Temperature = this.Temperature;
				ow.Temperature2 = this.Temperature2;
				ow.Volume = this.Volume;
				ow.Weight = this.Weight;
				ow.WorkCode = this.WorkCode;
				ow.WorkCodeOrder = this.WorkCodeOrder;
				ow.IdLoad = this.IdLoad;
				ow.IdAdr = this.IdAdr;
				return ow;
			}
		}

		/// <summary>
		/// An ordered list of works for one order, with grid helpers and summaries picked from its
		/// LOAD and UNLOAD steps.
		/// </summary>
		public class OrderWorks : List<OrderWork>
		{
			public OrderWorks()
			{
			}

			/// <summary>
			/// Always queries Sped_OrderInGetWorks, passing both the order and IdIti, and builds
			/// each work with boIn set to true.
			/// </summary>
			public OrderWorks(DB_CP DBCP,
				Localizer L,
				int IdOrder,
				int IdIti)
			{
				ETSQLClass sql = new ETSQLClass();
				ETDataReader dr;
				string Stmt = string.Format("exec etuser.Sped_OrderInGetWorks @id_order = {0}, @id_iti = {1}", IdOrder, IdIti);
				dr = sql.GetDr(DBCP, Stmt, ProcType.OutputTable);
				while (dr.Read())
				{
					OrderWork ow = new OrderWork(dr, L, true);
					this.Add(ow);
				}
				dr.Close();
			}

			/// <summary>
			/// Chooses between the two works procedures by boIn and passes the same flag on, so
			/// id_order_in is read only for rows from Sped_OrderGetWorks.
			/// </summary>
			public OrderWorks(DB_CP DBCP,
				Localizer L,
				int IdOrder,
				bool boIn)
			{
				ETSQLClass sql = new ETSQLClass();
				ETDataReader dr;
				string Stmt;
				if (boIn)
				{
					Stmt = string.Format("exec etuser.Sped_OrderInGetWorks @id_order = {0}", IdOrder);
				}
				else
				{
					Stmt = string.Format("exec etuser.Sped_OrderGetWorks @id_order = {0}", IdOrder);
				}
				dr = sql.GetDr(DBCP, Stmt, ProcType.OutputTable);
				while (dr.Read())
				{
					OrderWork ow = new OrderWork(dr, L, boIn);
					this.Add(ow);
				}
				dr.Close();
			}

			/// <summary>
			/// Sets up the four-column layout whose column names (date, type, country and location)
			/// are the ones LVDraw writes to. The location column fills the remaining width.
			/// </summary>
			public static void LVInit(DataGridView LV, Localizer L)
			{
				LV.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
				LV.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
				LV.RowTemplate.Height = 15;

				DataGridViewTextBoxColumn tbc;
				tbc = new DataGridViewTextBoxColumn();
				tbc.Name = "date";
				tbc.HeaderText = L.GetString(10235, "datum");
				tbc.Width = 70;
				LV.Columns.Add(tbc);

				tbc = new DataGridViewTextBoxColumn();
				tbc.Name = "type";
				tbc.HeaderText = L.GetString(43183, "typ");
				tbc.Width = 65;
				LV.Columns.Add(tbc);

				tbc = new DataGridViewTextBoxColumn();
				tbc.Name = "country";
				tbc.HeaderText = L.GetString(15049, "zeme");
				tbc.Width = 25;
				LV.Columns.Add(tbc);

				tbc = new DataGridViewTextBoxColumn();
				tbc.Name = "location";
				tbc.HeaderText = L.GetString(34116, "misto");
				tbc.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				LV.Columns.Add(tbc);
			}
			/// <summary>
			/// Same four columns as LVInit, but with wider, centred cells and a 16-pixel row; a
			/// grid built here can also be drawn with LVDraw.
			/// </summary>
			public static void LVInitBrasaTiaHodonin(DataGridView LV, Localizer L)
			{
				LV.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
				LV.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
				LV.RowTemplate.Height = 16;

				DataGridViewTextBoxColumn tbc;
				tbc = new DataGridViewTextBoxColumn();
				tbc.Name = "date";
				tbc.HeaderText = L.GetString(10235, "datum");
				tbc.Width = 80;
				tbc.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
				LV.Columns.Add(tbc);

				tbc = new DataGridViewTextBoxColumn();
				tbc.Name = "type";
				tbc.HeaderText = L.GetString(40713, "cinnost");
				tbc.Width = 80;
				tbc.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
				LV.Columns.Add(tbc);

				tbc = new DataGridViewTextBoxColumn();
				tbc.Name = "country";
				tbc.HeaderText = L.GetString(15049, "zeme");
				tbc.Width = 50;
				tbc.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
				LV.Columns.Add(tbc);

				tbc = new DataGridViewTextBoxColumn();
				tbc.Name = "location";
				tbc.HeaderText = L.GetString(34116, "misto");
				tbc.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				LV.Columns.Add(tbc);
			}

			/// <summary>
			/// Builds the eleven-column layout that the extended draw method below writes to.
			/// LVDraw also works on it, because the first four column names match.
			/// </summary>
			public static void LVInitProfitLorleria(DataGridView LV, Localizer L)
			{
				LV.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
				LV.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
				LV.RowTemplate.Height = 20;

				DataGridViewTextBoxColumn tbc;
				tbc = new DataGridViewTextBoxColumn();
				tbc.Name = "date";
				tbc.HeaderText = L.GetString(10235, "datum");
				tbc.Width = 70;
				LV.Columns.Add(tbc);

				tbc = new DataGridViewTextBoxColumn();
				tbc.Name = "type";
				tbc.HeaderText = L.GetString(43183, "typ");
				tbc.Width = 60;
				LV.Columns.Add(tbc);

				tbc = new DataGridViewTextBoxColumn();
				tbc.Name = "country";
				tbc.HeaderText = L.GetString(15049, "zeme");
				tbc.Width = 25;
				LV.Columns.Add(tbc);

				tbc = new DataGridViewTextBoxColumn();
				tbc.Name = "location";
				tbc.HeaderText = L.GetString(34116, "misto");
				tbc.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				LV.Columns.Add(tbc);

				tbc = new DataGridViewTextBoxColumn();
				tbc.Name = "weight";
				tbc.HeaderText = L.GetString(40523, "hmotnost");
				tbc.Width = 60;
				LV.Columns.Add(tbc);

				tbc = new DataGridViewTextBoxColumn();
				tbc.Name = "volume";
				tbc.HeaderText = L.GetString(40442, "objem");
				tbc.Width = 60;
				LV.Columns.Add(tbc);

				tbc = new DataGridViewTextBoxColumn();
				tbc.Name = "amount";
				tbc.HeaderText = L.GetString(34726, "mnozstvi");
				tbc.Width = 60;
				LV.Columns.Add(tbc);

				tbc = new DataGridViewTextBoxColumn();
				tbc.Name = "code";
				tbc.HeaderText = L.GetString(40440, "kod nakladky");
				tbc.Width = 100;
				LV.Columns.Add(tbc);

				tbc = new DataGridViewTextBoxColumn();
				tbc.Name = "commodity";
				tbc.HeaderText = L.GetString(40464, "zbozi");
				tbc.Width = 100;
				LV.Columns.Add(tbc);


				tbc = new DataGridViewTextBoxColumn();
				tbc.Name = "note";
				tbc.HeaderText = L.GetString(10313, "poznamka");
				tbc.Width = 100;
				LV.Columns.Add(tbc);


				tbc = new DataGridViewTextBoxColumn();
				tbc.Name = "id_load";
				tbc.HeaderText = L.GetString(368, "nakladka");
				tbc.Width = 70;
				LV.Columns.Add(tbc);

				// Covers every column of the grid, including any it had before this call, so
				// header clicks do not sort the rows.
				for (int i = 0; i < LV.ColumnCount; i++)
				{
					LV.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
				}
			}

			public void LVFill(DataGridView LV)
			{
				// Rows are only created and tagged here; LVDraw or LVDrawProfitLorleria must run
				// afterwards to fill the cells.
				LV.Rows.Clear();
				// Returning early also avoids calling Rows.Add with a count of 0, which
				// DataGridView rejects.
				if (Count == 0)
				{
					return;
				}
				// Adds Count empty rows in one call. Row i is then tagged with work i, which the
				// draw methods read back from Tag.
				LV.Rows.Add(Count);
				for (int i = 0; i < this.Count; i++)
				{
					LV.Rows[i].Tag = this[i];
				}
			}

			/// <summary>
			/// Each row's Tag must hold an OrderWork, and the grid must have the date, type,
			/// country and location columns.
			/// </summary>
			public static void LVDraw(DataGridView LV,
				Localizer L,
				CWorkTypes WorkTypes)
			{
				//
				// Data muset be filled
				//
				OrderWork ow;
				foreach (DataGridViewRow dgvr in LV.Rows)
				{
					ow = (OrderWork)dgvr.Tag;

					dgvr.Cells["date"].Value = ow.Date;
					dgvr.Cells["date"].Style.Format = "dd-MM HH:mm";
					// The type cell shows the name WorkTypes gives for the work code, not the raw
					// code.
					dgvr.Cells["type"].Value = WorkTypes.GetName(ow.WorkCode);
					dgvr.Cells["country"].Value = ow.CountryCode;
					dgvr.Cells["location"].Value = ow.Name;
				}
				// Clears only the first selected row, which leaves a single-selection grid with
				// nothing selected after redrawing.
				if (LV.SelectedRows.Count > 0)
				{
					LV.Rows[LV.SelectedRows[0].Index].Selected = false;
				}

			}

			/// <summary>
			/// Fills all eleven columns: the first four as in LVDraw, and the rest from weight,
			/// volume, amount, code, commodity, note and load ID.
			/// </summary>
			public static void LVDrawProfitLorleria(DataGridView LV,
				Localizer L,
				CWorkTypes WorkTypes,
				CCommodityUnits CommodityUnits)
			{
				//
				// Data muset be filled
				//
				OrderWork ow;
				foreach (DataGridViewRow dgvr in LV.Rows)
				{
					ow = (OrderWork)dgvr.Tag;

					dgvr.Cells["date"].Value = ow.Date;
					dgvr.Cells["date"].Style.Format = "dd-MM HH:mm";
					dgvr.Cells["type"].Value = WorkTypes.GetName(ow.WorkCode);
					dgvr.Cells["country"].Value = ow.CountryCode;
					dgvr.Cells["location"].Value = ow.Name;
					// A weight or volume of -1000 or below shows as an empty cell instead of a
					// number.
					dgvr.Cells["weight"].Value = (ow.Weight > -1000) ? ow.Weight.ToString() : string.Empty;
					dgvr.Cells["volume"].Value = (ow.Volume > -1000) ? ow.Volume.ToString() : string.Empty;
					string sAmount = string.Empty;
					// The amount cell stays empty unless CommodityAmount is above -1. The unit
					// name is appended only when IdCommodityUnit is above -1 and matches a unit,
					// so amount 5 with a unit named kg gives "5 kg", and an unmatched unit gives
					// "5".
					if (ow.CommodityAmount > -1)
					{
						sAmount += ow.CommodityAmount.ToString();
						if (ow.IdCommodityUnit > -1)
						{
							foreach (CCommodityUnit cu in CommodityUnits)
							{
								if (cu.Id == ow.IdCommodityUnit)
								{
									sAmount += string.Format(" {0}", cu.Name);
									break;
								}
							}
						}
					}
					dgvr.Cells["amount"].Value = sAmount;
					dgvr.Cells["code"].Value = ow.Code;
					dgvr.Cells["commodity"].Value = ow.Commodity;
					dgvr.Cells["note"].Value = ow.Note;
					// Load IDs of 0 or below leave the cell empty.
					dgvr.Cells["id_load"].Value = (ow.IdLoad > 0) ? ow.IdLoad.ToString() : string.Empty;
				}
				if (LV.SelectedRows.Count > 0)
				{
					LV.Rows[LV.SelectedRows[0].Index].Selected = false;
				}

			}

			/// <summary>
			/// Produces one line per work in list order, each ended with CRLF: the type name, the
			/// date as dd-MM HH:mm, the country code and Name. An empty list gives an empty string.
			/// </summary>
			public string Detail(CWorkTypes WorkTypes)
			{
				string s = string.Empty;
				foreach (OrderWork ow in this)
				{
					s += string.Format("{0}: {1:dd-MM HH:mm}, {2}, {3}\r\n",
					WorkTypes.GetName(ow.WorkCode), ow.Date, ow.CountryCode, ow.Name);
				}

				return s;
			}

			/// <summary>
			/// Among LOAD and UNLOAD works, picks the one with the smallest WorkCodeOrder, keeping
			/// the first of equal orders. It returns that work's country code, a comma, and City,
			/// or Location when City is empty. With no such work the result is empty.
			/// </summary>
			public string RelationFrom()
			{
				int iMin = int.MaxValue;
				string sMin = string.Empty;
				foreach (OrderWork ow in this)
				{
					if ((ow.WorkCode == "LOAD" || ow.WorkCode == "UNLOAD") && (ow.WorkCodeOrder < iMin))
					{
						iMin = ow.WorkCodeOrder;
						sMin = ow.CountryCode + ", " + (ow.City.Length > 0 ? ow.City : ow.Location);
					}
				}
				return sMin;
			}
			/// <summary>
			/// Mirror of RelationFrom that takes the largest WorkCodeOrder. The strict comparison
			/// keeps the first of equal orders, and a work with order int.MinValue is never chosen.
			/// </summary>
			public string RelationTo()
			{
				int iMax = int.MinValue;
				string sMax = string.Empty;
				foreach (OrderWork ow in this)
				{
					if ((ow.WorkCode == "LOAD" || ow.WorkCode == "UNLOAD") && (ow.WorkCodeOrder > iMax))
					{
						iMax = ow.WorkCodeOrder;
						sMax = ow.CountryCode + ", " + (ow.City.Length > 0 ? ow.City : ow.Location);
					}
				}
				return sMax;
			}
			/// <summary>
			/// The LOAD work with the lowest WorkCodeOrder, or null when there is none; ties go to
			/// the earlier list entry.
			/// </summary>
			public OrderWork FirstLoad()
			{
				int iMin = int.MaxValue;
				OrderWork owMin = null;
				foreach (OrderWork ow in this)
				{
					if (ow.WorkCode == "LOAD" && ow.WorkCodeOrder < iMin)
					{
						iMin = ow.WorkCodeOrder;
						owMin = ow;
					}
				}
				return owMin;
			}
			/// <summary>
			/// The UNLOAD work with the highest WorkCodeOrder, or null when there is none.
			/// </summary>
			public OrderWork LastUnload()
			{
				int iMax = int.MinValue;
				OrderWork owMax = null;
				foreach (OrderWork ow in this)
				{
					if (ow.WorkCode == "UNLOAD" && ow.WorkCodeOrder > iMax)
					{
						iMax = ow.WorkCodeOrder;
						owMax = ow;
					}
				}
				return owMax;
			}
			
			/// <summary>
			/// Commodity of the first load, or empty when the list has no LOAD work; Code below
			/// follows the same rule.
			/// </summary>
			public string Commodity()
			{
				if (FirstLoad() == null)
				{
					return "";
				}   
				return FirstLoad().Commodity;
			}
			public string Code()
			{
				if (FirstLoad() == null)
				{
					return "";
				}
				return FirstLoad().Code;
			}
			/// <summary>
			/// Weight of the last unload. It returns 0.0 when there is no UNLOAD work or its weight
			/// is exactly -1001.0; any other value, negative ones included, is returned as is.
			/// Volume and Pallet below follow the same rule.
			/// </summary>
			public double Weight()
			{
				if (LastUnload() == null)
				{
					return 0.0;
				}
				if (LastUnload().Weight == -1001.0)
				{
					return 0.0;
				}	
				return LastUnload().Weight;
			}
			public double Volume()
			{
				if (LastUnload() == null)
				{
					return 0.0;
				}
				if (LastUnload().Volume == -1001.0)
				{
					return 0.0;
				}	
				return LastUnload().Volume;
			}
			public double Pallet()
			{
				if (LastUnload() == null)
				{
					return 0.0;
				}
				if (LastUnload().Pallet == -1001.0)
				{
					return 0.0;
				}			
				return LastUnload().Pallet;
			}

			/// <summary>
			/// Builds a new list holding a Copy of each work in the same order, so the copy's
			/// entries are different OrderWork objects from this list's.
			/// </summary>
			public OrderWorks Copy()
			{
				OrderWorks ws = new OrderWorks();
				foreach (OrderWork ow in this)
				{
					ws.Add(ow.Copy());
				}
				return ws;
			}

			/// <summary>
			/// Math.Sign keeps the result of the comparison to -1, 0 or 1.
			/// </summary>
			private int CompareWorksByDateAsc(
				OrderWork ow1,
				OrderWork ow2)
			{
				return Math.Sign(DateTime.Compare(ow1.Date, ow2.Date));
			}

			/// <summary>
			/// List.Sort is not stable, so works with equal dates may come out in any order.
			/// </summary>
			public void SortByDateAsc()
			{
				this.Sort(new Comparison<OrderWork>(CompareWorksByDateAsc));
			}

		}
		
		/// <summary>
		/// Pairs an order with one of its works so that a planned-works row can reach both; Visible
		/// starts true.
		/// </summary>
		public class COrderWorkPlanned
		{
			public COrderIn SourceOrderIn;
			public OrderWork SourceOrderWork;

			public bool Visible = true;
			public COrderWorkPlanned(
				COrderIn order,
				OrderWork work)
			{
				SourceOrderIn = order;
				SourceOrderWork = work;
			}
		}

		public partial class COrderWorksPlanned : List<COrderWorkPlanned>, Forms.GridFilter.IColumnDefinition
		{
			private Localizer m_L;
			public CWorkTypes m_WorkTypes;
			private int m_iSelected;
			/// <summary>
			/// Starts with no selection and loads the work types once into m_WorkTypes, using the
			/// given connection and localizer.
			/// </summary>
			public COrderWorksPlanned(DB_CP DBCP,
				Localizer L)
			{
				m_iSelected = -1;
				m_L = L;
				m_WorkTypes = new CWorkTypes(DBCP, L, 8);
			}

			/// <summary>
			/// Compares entries by the date of each one's work, so every entry needs a non-null
			/// SourceOrderWork.
			/// </summary>
			private int CompareWorksPlannedByDateAsc(
				COrderWorkPlanned owp1,
				COrderWorkPlanned owp2)
			{
				return Math.Sign(DateTime.Compare(owp1.SourceOrderWork.Date,
					owp2.SourceOrderWork.Date));
			}

			public void SortByDateAsc()
			{
				this.Sort(new Comparison<COrderWorkPlanned>(CompareWorksPlannedByDateAsc));
			}

			#region GridFilter.IColumnDefinition Members

			/// <summary>
			/// Builds seven column definitions anew on each access. Only the Date column carries a
			/// format, dd-MM HH:mm, the same date style the works grids use.
			/// </summary>
			public List<Forms.GridFilter.CColumnDefinition> Columns
			{
				get 
				{
					List<Forms.GridFilter.CColumnDefinition>lCCD = new List<Forms.GridFilter.CColumnDefinition>();

					lCCD.Add( new Forms.GridFilter.CColumnDefinition("OrderName", null, 40211, 80, typeof(string)) );
					lCCD.Add( new Forms.GridFilter.CColumnDefinition("Customer", null, 40217, 80, typeof(string)) );
					lCCD.Add( new Forms.GridFilter.CColumnDefinition("T", null, -1, 16, typeof(string)) );
					lCCD.Add( new Forms.GridFilter.CColumnDefinition("Date", "dd-MM HH:mm", 10235, 66, typeof(DateTime)) );
					lCCD.Add( new Forms.GridFilter.CColumnDefinition("Country", null, 15049, 30, typeof(string)) );
					lCCD.Add( new Forms.GridFilter.CColumnDefinition("Location", null, 34116, 100, typeof(string)) );
					lCCD.Add( new Forms.GridFilter.CColumnDefinition("Note", null, 40139, 100, typeof(string)) );

					return lCCD;
				}
			}

			#endregion
		}
	}
}

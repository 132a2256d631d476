/*
 * Loads vehicle reference data from stored procedures through ETSQLClass.GetDr: variants,
 * producers, centres, centre history, cars, trailers and trailer types, plus recalculation tables.
 * Each row becomes a small object through that object's ETDataReader constructor. Every Load
 * clears its list, runs one procedure, adds one object per returned record in reader order and
 * closes the reader. Most list classes derive from List<T> and implement
 * GridFilter.IColumnDefinition, so a grid can ask them for column definitions, cell values through
 * Rows, row counts, per-row visibility and the selected row index. CarMobiles and Trailers also
 * keep an Id-to-index dictionary, which their hiding Add, Clear and RemoveAt keep in step with the
 * list. CRecalcSet builds piecewise-linear value mappings, either from database rows or from a
 * text table of points.
 */
using Common.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using static Common.CommonMethods;
using System.Windows.Forms;

namespace Common
{
    public partial class CommonObjects
    {
        // -------------------------------
        // CARSDATA - CAR CENTRES
        // -------------------------------
        #region centres

        public partial class CCentreList : Dictionary<string, object>
        {
            /// <summary>
            /// Returns true as soon as one key of the given list is also a key of this list, so an
            /// empty argument gives false. Only keys are compared; the object values of both
            /// dictionaries are ignored.
            /// </summary>
            public bool IsAnyCentre(CommonObjects.CCentreList Centres)
            {
                var CentresToFind = Centres;

                foreach(var centre in CentresToFind)
                {
                    if (IsCentre(centre.Key))
                    {
                        return true;
                    }
                }

                return false;
            }
            /// <summary>
            /// Membership is by key alone, through ContainsKey on this dictionary.
            /// </summary>
            public bool IsCentre(string Centre)
            {
                return this.ContainsKey(Centre);
            }
            public override string ToString()
            {
                // Builds a '|'-separated string of the keys in dictionary enumeration order. For
                // example, keys A and B give "|A|B" inside the loop, and the leading separator is
                // cut off afterwards to give "A|B".
                var sCentres = string.Empty;
                foreach (KeyValuePair<string, object> pair in this)
                {
                    sCentres +="|"+ pair.Key;
                }
                // An empty dictionary leaves sCentres empty, and Substring(1) on an empty string
                // would throw, hence the length check before trimming the first separator.
                return (sCentres.Length > 0) ? sCentres.Substring(1) : string.Empty;
            }
        
        }
        /// <summary>
        /// Class CarVariant describes car variant
        /// </summary>
        public class CarVariant
        {
            public string Name;
            public int Id;
            /// <summary>
            /// Starts true, and is read and written only through the owning list's RowVisible,
            /// which lets the grid filter hide rows without removing them.
            /// </summary>
            public bool Visible=true;

            /// <summary>
            /// Reads only the reader's current row. The caller owns the reader and is responsible
            /// for advancing and closing it.
            /// </summary>
            public CarVariant(ETDataReader rd)
            {
                Id = rd.GetInt32("id");
                Name = rd.GetString("name");
            }
            public override string ToString()
            {
                return Name;
            }
        }


        public class CarVariants : List<CarVariant>, GridFilter.IColumnDefinition
        {
            /// <summary>
            /// Chains to the loading constructor with -1 as the Id, the value documented on the
            /// next constructor.
            /// </summary>
            public CarVariants(DB_CP DBCP):
                this(DBCP,-1){}

            /// <summary>
            /// Index of the grid's selected row, -1 when nothing is selected. It is only stored
            /// here and handed back through SelectedRow.
            /// </summary>
            int m_iSelected = -1;
            /// <summary>
            /// Function load Variants from database
            /// </summary>
            /// <param name="DBCP">Db connection</param>
            /// <param name="Id">variant id - if Id == -1 all variants will be loaded</param>
            public CarVariants(DB_CP DBCP, int Id)
            {
                this.Load(DBCP, Id);
            }

            public void Load(DB_CP DBCP, int Id)
            {
                // Clearing first makes Load a replace rather than an append, so calling it again
                // on the same instance does not duplicate variants.
                this.Clear();

                ETSQLClass DB = new ETSQLClass();
                // The Id is formatted straight into the statement text as a decimal number.
                string sSQLString = string.Format("execute ETUser.Car_GetVariant @id = {0}", Id);

                ETDataReader rd = DB.GetDr(DBCP, sSQLString, ProcType.OutputTable);
                while (rd.Read())
                {
                    Add(new CarVariant(rd));
                }
                // The reader is closed once all rows are consumed, and it is not used after this
                // point.
                rd.Close();
            }

            /// <summary>
            /// Find variant by id
            /// </summary>
            /// <param name="Id">Id of variant</param>
            /// <returns>CarVariant instance or null if variant not found</returns>
            public CarVariant Find(int Id)
            {
                // Linear scan that returns the first variant with a matching Id.
                foreach (var v in this)
                {
                    if (v.Id == Id)
                        return v;
                }
                return null;
            }

            /// <summary>
            /// Returns the position of the first match, or -1 when absent. That value is the same
            /// kind of index the list indexer and SelectedRow use.
            /// </summary>
            public int GetIndexById(int id)
            {
                for (int i = 0; i < Count; i++)
                {
                    if (this[i].Id == id)
                        return i;
                }
                return -1;
            }

            public void RemoveById(int id)
            {
                // Scans indices from the front and calls RemoveAt when an Id matches; with no
                // match the list is left unchanged.
                for (int i = 0; i < Count; i++)
                {
                    if (this[i].Id == id)
                        RemoveAt(i);
                }
            }

            #region GridFilter.IColumnDefinition Members

            /// <summary>
            /// A new definition list is built on every read, describing one 'name' column. Its key
            /// string must match a case in Rows for the grid to get values.
            /// </summary>
            public List<GridFilter.CColumnDefinition> Columns
            {
                get
                {
                    List<GridFilter.CColumnDefinition> cols = new List<GridFilter.CColumnDefinition>();
                    cols.Add(new GridFilter.CColumnDefinition("name", null, 10304, 150, typeof(string)));
                    return cols;
                }
            }
            /// <summary>
            /// Returns the value of column key name for row i. A null key returns the CarVariant
            /// itself, and any other unknown key returns null. Index i is not range-checked here,
            /// so a value outside 0..Count-1 throws from the list indexer.
            /// </summary>
            public object Rows(int i, string name)
            {
                switch (name)
                {
                    case "name":
                        return this[i].Name;
                    case null:
                        return this[i];
                }
                return null;
            }
            public int RowCountAll
            {
                get { return this.Count; }
            }
            public int SelectedRow
            {
                get { return m_iSelected; }
                set { m_iSelected = value; }
            }

            /// <summary>
            /// Works as both getter and setter. A null b only reads the row's Visible flag; a
            /// non-null b must be a boxed bool and is stored first. In either case the current flag
            /// is returned.
            /// </summary>
            public bool RowVisible(int i, object b)
            {
                if (b != null)
                    this[i].Visible = (bool)b;
                return this[i].Visible;
            }
            /// <summary>
            /// Returns the database Id of row i, so the grid can map a row back to its record.
            /// </summary>
            public int Id(int i)
            {
                return ((CarVariant)this[i]).Id;
            }

             #endregion
        }


        /// <summary>
        /// Class carProducer
        /// </summary>
        public class CarProducer
        {
            public string Name;
            public int Id;
            public bool Visible = true;

            /// <summary>
            /// Reads the id and nazev columns of the current row; the name column here is nazev,
            /// not name as for variants.
            /// </summary>
            public CarProducer(ETDataReader rd)
            {
                Id = rd.GetInt32("id");
                Name = rd.GetString("nazev");
            }
            public override string ToString()
            {
                return Name;
            }
        }

        /// <summary>
        /// Class CCarProducers holds all producer for specified user
        /// </summary>
        public class CarProducers : List<CarProducer>, GridFilter.IColumnDefinition
        {
            /// <summary>
            /// Same loading pattern as CarVariants, using CarProducer_Get with -1 as the default
            /// Id.
            /// </summary>
            public CarProducers(DB_CP DBCP) :
                this(DBCP, -1) { }

            /// <summary>
            /// Selected grid row index, -1 for none, exposed through SelectedRow.
            /// </summary>
            int m_iSelected = -1;
            /// <summary>
            /// Create instance, loads data about producer for specified user
            /// </summary>
            /// <param name="DBCP">Connection</param>
            /// <param name="Id">producer id</param>


            public CarProducers(DB_CP DBCP, int Id)
            {
                this.Load(DBCP, Id);
            }
            /// <summary>
            /// Load all producer for specified user from db
            /// </summary>
            /// <param name="DBCP">Connection</param>
            /// <param name="Id">producer id</param>

            public void Load(DB_CP DBCP, int Id)
            {
                // Cleared before querying, so a reload replaces the previous producers.
                this.Clear();

                ETSQLClass DB = new ETSQLClass();
                string sSQLString = string.Format("execute ETUser.CarProducer_Get @id = {0}", Id);
                ETDataReader rd = DB.GetDr(DBCP, sSQLString, ProcType.OutputTable);
                while (rd.Read())
                {
                    Add(new CarProducer(rd));
                }
                rd.Close();
            }

            /// <summary>
            /// Find producer by id
            /// </summary>
            /// <param name="Id">Id of producer</param>
            /// <returns>CarProducer instance or null if producer not found</returns>
            public CarProducer Find(int Id)
            {
                // Returns the first producer whose Id matches, or null.
                foreach (CarProducer cc in this)
                {
                    if (cc.Id == Id)
                        return cc;
                }
                return null;
            }

            #region GridFilter.IColumnDefinition Members

            /// <summary>
            /// First matching index, or -1 when no producer has that Id.
            /// </summary>
            public int GetIndexById(int id)
            {
                for (int i = 0; i < Count; i++)
                {
                    if (this[i].Id == id)
                        return i;
                }
                return -1;
            }

            public void RemoveById(int id)
            {
                // Index scan with RemoveAt on a match; with no match nothing changes.
                for (int i = 0; i < Count; i++)
                {
                    if (this[i].Id == id)
                        RemoveAt(i);
                }
            }

            /// <summary>
            /// A single 'name' column is described, and its key is the one Rows handles.
            /// </summary>
            public List<GridFilter.CColumnDefinition> Columns
            {
                get
                {
                    List<GridFilter.CColumnDefinition> cols = new List<GridFilter.CColumnDefinition>();
                    cols.Add(new GridFilter.CColumnDefinition("name", null, 10304, 150, typeof(string)));
                    return cols;
                }
            }


            /// <summary>
            /// A null column key returns the CarProducer object itself, an unknown key returns
            /// null, and 'name' returns Name.
            /// </summary>
            public object Rows(int i, string name)
            {
                switch (name)
                {
                    case "name":
                        return this[i].Name;
                    case null:
                        return this[i];
                }
                return null;
            }
            public int RowCountAll
            {
                get { return this.Count; }
            }
            public int SelectedRow
            {
                get { return m_iSelected; }
                set { m_iSelected = value; }
            }

            /// <summary>
            /// A non-null b must be a boxed bool and overwrites Visible; a null b just queries the
            /// flag.
            /// </summary>
            public bool RowVisible(int i, object b)
            {
                if (b != null)
                    this[i].Visible = (bool)b;
                return this[i].Visible;
            }
            public int Id(int i)
            {
                return ((CarProducer)this[i]).Id;
            }

            #endregion
        }



        /// <summary>
        /// Class CarCentre describes car centre
        /// </summary>
        public class CarCentre: IId
        {
            public string Name;
            public string Note;
            public int Id;
            public bool Visible=true;

            /// <summary>
            /// Sets the three fields directly, without a reader; Visible keeps its default of true.
            /// </summary>
            public CarCentre(int id, string name, string note)
            {
                this.Id = id;
                this.Name = name;
                this.Note = note;
            }
            /// <summary>
            /// Reads id, name and note from the reader's current row.
            /// </summary>
            public CarCentre(ETDataReader rd)
            {
                Id = rd.GetInt32("id");
                Name = rd.GetString("name");
                Note = rd.GetString("note");
            }
            public override string ToString()
            {
                return Name;
            }

            #region Id Members
            /// <summary>
            /// Exposes Id through the IId interface, so code that only sees IId can still get the
            /// key.
            /// </summary>
            public int GetId
            {
                get { return Id; }
            }
            #endregion
        }


        /// <summary>
        /// Class CarCentres holds all centres for specified user
        /// </summary>
        public class CarCentres: List<CarCentre>, GridFilter.IColumnDefinition
        {
            public CarCentres(DB_CP DBCP) :
                this(DBCP, -1) { }

            int m_iSelected = -1;
            /// <summary>
            /// Bit flags given at construction. Bit 0 makes the 'select' checkbox column visible in
            /// Columns, and the shorter constructor chains pass 0, which leaves it hidden.
            /// </summary>
            int m_Flag;
            /// <summary>
            /// Load all centre for specified user from db
            /// </summary>
            /// <param name="DBCP">Connection</param>
            /// <param name="Id">centre id</param>
            public CarCentres(DB_CP DBCP, int Id):
                this(DBCP,Id,0)
            {
            }

            public CarCentres(DB_CP DBCP, int Id,int Flag)
            {
                // Loading happens in the constructor, so a new instance is already filled from the
                // database.
                this.Load(DBCP, Id,Flag);
            }
            /// <summary>
            /// Load all centre for specified user from db
            /// </summary>
            /// <param name="DBCP">Connection</param>
            /// <param name="Id">centre id</param>
            public void Load(DB_CP DBCP, int Id,int Flag)
            {
                // The Flag is only kept for Columns; the query itself takes only the Id.
                m_Flag = Flag;
                // Cleared before the query, so a repeated Load replaces the previous centres.
                this.Clear();

                ETSQLClass DB = new ETSQLClass();
                string sSQLString = string.Format("execute ETUser.CarCentre_Get @id = {0}", Id);
                ETDataReader rd = DB.GetDr(DBCP, sSQLString, ProcType.OutputTable);
                while (rd.Read())
                {
                    Add(new CarCentre(rd));
                }
                rd.Close();
            }
            /// <summary>
            /// Find centre by id
            /// </summary>
            /// <param name="Id">Id of centre</param>
            /// <returns>CarCentre instance or null if centre not found</returns>
            public CarCentre Find(int Id)
            {
                // Returns the first centre with a matching Id, or null.
                foreach (CarCentre cc in this)
                {
                    if (cc.Id == Id)
                        return cc;
                }
                return null;
            }
            public int GetIndexById(int id)
            {
                for (int i = 0; i < Count; i++)
                {
                    if (this[i].Id == id)
                        return i;
                }
                return -1;
            }
            /// <summary>
            /// Gives the same result as Find, through an index loop instead of foreach; it returns
            /// null when no centre matches.
            /// </summary>
            public CarCentre GetById(int id)
            {
                for (int i = 0; i < Count; i++)
                {
                    if (this[i].Id == id)
                        return this[i];
                }
                return null;
            }


            public void RemoveById(int id)
            {
                // Scans from the front and calls RemoveAt on a match; an Id that is not present
                // leaves the list unchanged.
                for (int i = 0; i < Count; i++)
                {
                    if (this[i].Id == id)
                        RemoveAt(i);
                }
            }

            #region GridFilter.IColumnDefinition Members

            public List<GridFilter.CColumnDefinition> Columns
            {
              get {
                 List<GridFilter.CColumnDefinition> cols = new List<GridFilter.CColumnDefinition>();
                 // The checkbox column is always defined, so the column list keeps the same shape
                 // whatever the flag.
                 cols.Add(new GridFilter.CColumnDefinition("select",null,-1,0, typeof(CheckBox)));
                 // Visibility comes from bit 0 of m_Flag: Flag 1 or 3 shows the checkbox column,
                 // and Flag 0 or 2 hides it.
                 cols[cols.Count-1].Visible = (m_Flag & 1) != 0;
                 cols.Add(new GridFilter.CColumnDefinition("name", null, 10304, 150, typeof(string)));
                 cols.Add(new GridFilter.CColumnDefinition("note", null, 10313, 300, typeof(string)));
                 return cols;
              }
            }
            public object Rows(int i, string name )
            {
                switch (name)
                {
                    case "select":
                        // The checkbox cell always starts unchecked, because CarCentre has no
                        // field that holds a selection.
                        return false;
                    case "name":
                        return this[i].Name;
                    case "note":
                        return this[i].Note;
                    case null:
                        // A null column key returns the CarCentre itself for the grid to use as
                        // the row object.
                        return this[i];
                }
                return null;
            }
            public int RowCountAll
            {
                get { return this.Count; }
            }
            public int SelectedRow
            {
                get { return m_iSelected; }
                set { m_iSelected = value; }
            }

			/// <summary>
			/// A non-null b must be a bool and is stored into Visible before the flag is returned.
			/// </summary>
			public bool RowVisible(int i,object b)
            {
                if(b!=null)
                    this[i].Visible = (bool)b;
                return this[i].Visible;
            }
            public int Id(int i)
            {
                return ((CarCentre)this[i]).Id;
            }

        #endregion
        }

        public class CarCentreHistory
        {
            public string Name;
            public int Id;
            /// <summary>
            /// A value of -1 means no centre, and then Name is left empty in the constructor.
            /// </summary>
            public int IdCentre;
            public int IdCar;
            public DateTime From;
            public DateTime To;
            /// <summary>
            /// Computed from the From and To values after they are clamped to the window, so for a
            /// history loaded for a window it is the time spent inside that window.
            /// </summary>
            public TimeSpan Duration
            {
                get { return To - From; }
            }
            /// <summary>
            /// dtFrom and dtTo give the window each record is clipped to; passing MinValue and
            /// MaxValue means no clipping.
            /// </summary>
            public CarCentreHistory(ETDataReader rd, DateTime dtFrom, DateTime dtTo)
            {
                Id = rd.GetInt32("id");
                IdCentre = rd.GetInt32("id_centre");
                IdCar = rd.GetInt32("id_car");
                // For a centre id of -1, the name column is not read and Name is set to the empty
                // string.
                Name = (IdCentre == -1) ? string.Empty : rd.GetString("name");

                // The stored start is converted with ToLocalTime before it is compared, so dtFrom
                // and dtTo are expected in local time. A start earlier than dtFrom is moved up to
                // dtFrom.
                From = rd.GetDateTime("date_from").ToLocalTime();
                if (From < dtFrom)
                    From = dtFrom;

                // A null date_to marks a period that is still open and becomes DateTime.MaxValue,
                // which the clamp then cuts down to dtTo. For example, a record that began two
                // hours before dtFrom with no end yields From = dtFrom and To = dtTo, so Duration
                // equals the window length.
                To = rd.IsDBNull("date_to") ? DateTime.MaxValue : rd.GetDateTime("date_to").ToLocalTime();
                if (To > dtTo)
                    To = dtTo;
            }
            public override string ToString()
            {
                return Name;
            }
        }
        /// <summary>
        /// History of car and car centre
        /// </summary>
        public class CarCentreHistories : List<CarCentreHistory>
        {
            public CarCentreHistories(DB_CP DBCP, int IdCar)
            {
                // Loads the full history of one car at construction.
                this.Load(DBCP, IdCar);
            }
            /// <summary>
            /// Load History
            /// </summary>
            /// <param name="DBCP">Connection</param>
            /// <param name="IdCar">car id</param>
            public void Load(DB_CP DBCP, int IdCar)
            {
                // Cleared first, so calling Load again replaces the history rather than appending
                // to it.
                this.Clear();

                ETSQLClass DB = new ETSQLClass();
                string sSQLString = string.Format("execute ETUser.CarCentreHistory_Get @id_car = {0}", IdCar);
                ETDataReader rd = DB.GetDr(DBCP, sSQLString, ProcType.OutputTable);
                while (rd.Read())
                {
                    // MinValue and MaxValue as the window mean no clipping. From and To keep their
                    // converted stored values, and a record with a null end keeps To = MaxValue.
                    Add(new CarCentreHistory(rd,DateTime.MinValue,DateTime.MaxValue));
                }
                rd.Close();
            }
     
            /// <summary>
            /// Loads the records for one centre and a time window. The window is sent to the
            /// procedure in UTC, formatted as yyyyMMdd HH:mm:ss, and each returned record is
            /// clipped back to the local-time window.
            /// </summary>
            public CarCentreHistories(DB_CP DBCP, int IdCentre, DateTime dtFrom, DateTime dtTo)
            {
                ETSQLClass DB = new ETSQLClass();
                string sSQLString = string.Format("execute ETUser.CarCentreHistory_GetCars @id_centre = {0}, @date_from = '{1:yyyyMMdd HH:mm:ss}', @date_to = '{2:yyyyMMdd HH:mm:ss}'",
                                                    IdCentre, dtFrom.ToUniversalTime(), dtTo.ToUniversalTime());
                ETDataReader rd = DB.GetDr(DBCP, sSQLString, ProcType.OutputTable);
                while (rd.Read())
                {
                    Add(new CarCentreHistory(rd, dtFrom, dtTo));
                }
                rd.Close();
            }
        }
        #endregion

        // ---MOBILE-----------------------
        #region trucks

       public class CarMobile:IId
        {
            public int Id;
    
            public int IdMj;
            public int IdProtocol;
            public int IdGroup;
            public int IdModel;
            public int IdCarSped;
            public int IdSettingsGroup;
            public int IdSettingsGroup2;
            public byte FuelSource;
            public byte DistanceMethod;

            public string Name;
            public string SPZ;
            public string Model;
            public string Brand;
            public string Group;
            public string HomeCountry;
            public string FuelSourceAnalog;
            //Telephone number
            public string Phone;
            public string CarPhone;
            public string NameSettingsGroup;
            public string NameSettingsGroup2;
            public string Note;
            public string MUName;
            /// <summary>
            /// Centre list built from the same reader row inside Load.
            /// </summary>
            public CCentreList LorlalorCentres;


            /// <summary>
            /// Brand and Model joined by one space; String.Format turns a null part into an empty
            /// string, so Brand "X" with a null Model gives "X ".
            /// </summary>
            public string BrandModel
            {
                get
                {
                    return string.Format("{0} {1}",Brand,Model);
                }
            }

            public bool Visible=true;
            /// <summary>
            /// Id -1 marks an empty placeholder, which ToString shows as an empty string; IdCarSped
            /// is set to -1 as well.
            /// </summary>
            public CarMobile()
            {
                Id = -1;
                IdCarSped = -1;
            }
            public CarMobile(DB_CP DBCP, int iCarID)
            {
                Id = iCarID;

                string str;
                ETSQLClass DB = new ETSQLClass();
                str = string.Format("execute ETUser.Car_GetInfo @id = {0}", iCarID);
                // Uses ProcType.OutputReturnTable, unlike the list loaders earlier in this file,
                // which use OutputTable.
                var rd = DB.GetDr(DBCP, str, ProcType.OutputReturnTable);
                if (rd.Read())
                    Load(rd);
                rd.Close();
            }
            public CarMobile(ETDataReader rd)
            {
                Load(rd);
            }
            void Load(ETDataReader rd)
            {
                // The Id read from the row overwrites any Id a constructor set before calling
                // Load.
                Id = rd.GetInt32("id");
                IdCarSped = rd.GetInt32("id_sped");
                IdMj = rd.GetInt32("id_mj");
                IdProtocol = rd.GetInt32("id_protocol");
                IdSettingsGroup = rd.GetInt32("id_settings_group");
                IdSettingsGroup2 = rd.GetInt32("id_settings_group2");
                
                
                Name = rd.GetString("nazev");
                SPZ = rd.GetString("spz");
                Model = rd.GetString("model");
                Brand = rd.GetString("brand");
                // Only the group name is trimmed; the other strings read here keep whatever
                // padding the columns hold.
                Group = rd.GetString("sk_nazev").Trim();
                HomeCountry = rd.GetString("home_country");
                IdGroup = rd.GetInt32("id_blok"); ;
                IdModel = rd.GetInt32("id_model");
                FuelSource = rd.GetByte("fuel_source");

                DistanceMethod = rd.GetByte("distance_method");
                FuelSourceAnalog = rd.GetString("fuel_source_analog");
                MUName = rd.GetString("mj_nazev");
                Phone = rd.GetString("sim_tel");
                Note = rd.GetString("car_note");
                // A settings group id of -1 means no group, so the name column is not read and the
                // name becomes empty; the same rule applies to the second group.
                if (IdSettingsGroup == -1)
                    NameSettingsGroup = "";
                else
                    NameSettingsGroup = rd.GetString("settings_group_name");
                if (IdSettingsGroup2 == -1)
                    NameSettingsGroup2 = "";
                else
                    NameSettingsGroup2 = rd.GetString("settings_group_name2");
                // The centre list is created from the same current row the scalar fields came
                // from.
                LorlalorCentres = new CCentreList(rd);

                CarPhone = rd.GetString("car_phone");
            }
            public override string ToString()
            {
                // A car with a real Id shows as "Name (SPZ)".
                if (Id != -1)
                    return String.Format("{0} ({1})", Name, SPZ);
                else // chaos - conceal it
                    return "";
            }

            /// <summary>
            /// Function checks if truck has flowmeter
            /// </summary>
            public bool IsFlowmeter()
            {
                // True only when FuelSource equals ETFuelSource.Flowmeter or ETFuelSource.Both;
                // any other value gives false.
                return (FuelSource == (byte)ETFuelSource.Flowmeter) || ( FuelSource == (byte)ETFuelSource.Both);
            }

            /// <summary>
            /// Function checks if truck has tankmeter
            /// </summary>
            public bool IsTankmeter()
            {
                // A non-empty analog fuel source name is what marks the car as having a tank
                // meter.
                return (FuelSourceAnalog.Length > 0);
            }

            public string SPZCompressed()
            {
                return SPZCompressed(SPZ);
            }
            public static string SPZCompressed(string SPZ)
            {
                // Strips spaces and hyphens, so for example "AB-12 34" becomes "AB1234"; no other
                // characters are removed.
                return SPZ.Replace(" ", string.Empty).Replace("-", string.Empty);
            }

            #region Id Members
            public int GetId
            {
                get { return Id; }
            }
            #endregion

        }
        /// <summary>
        /// Class CarMobiles holds all carMobile for specified user
        /// </summary>
        public class CarMobiles : List<CarMobile>, GridFilter.IColumnDefinition
        {
           /// <summary>
           /// Maps a car Id to its list index for ByID. Only this class's hiding Add, Clear and
           /// RemoveAt update it, so calls made through a List&lt;CarMobile&gt; reference reach the
           /// base methods and leave the map out of step with the list.
           /// </summary>
           Dictionary<int, int> datah;
           /// <summary>
           /// A dictionary lookup instead of a scan; an unknown Id returns null.
           /// </summary>
           public CarMobile ByID(int Id)
           {
               if (!datah.ContainsKey(Id))
                   return null;
               return this[datah[Id]];
           }
            public new void Clear()
            {
                base.Clear();
                // datah is still null while a database constructor runs, because those
                // constructors do not chain to the parameterless one. The check lets Load call
                // Clear before it creates the dictionary.
                if (datah != null)
                    datah.Clear();
            }
            public new void Add(CarMobile cm)
            {
                // The new index is Count before insertion. Dictionary.Add runs first, so a
                // duplicate Id throws ArgumentException and the list stays unchanged.
                datah.Add(cm.Id, Count);
                base.Add(cm);
            }
            public new void RemoveAt(int i)
            {
                datah.Remove(this[i].Id);
                base.RemoveAt(i);
                // After the removal, every later entry has moved down one place, so its index is
                // rewritten. For example, with Ids 10, 20 and 30 at indices 0, 1 and 2,
                // RemoveAt(1) leaves 10 mapped to 0 and 30 mapped to 1.
                for (int j = i; j < Count; j++)
                    datah[this[j].Id] = j;
            }


            int m_iSelected = -1;
            int m_Flag;

            /// <summary>
            /// Creates an empty list with its dictionary ready, for callers that fill it through
            /// Add.
            /// </summary>
            public CarMobiles()
            {
                datah = new Dictionary<int, int>();
            }
            /// <summary>
            /// Creat ,,Car'' instance and loads data about cars of specified user from db
            /// </summary>
            /// <param name="DBCP">Connection</param>
            /// <param name="iUserID">User id</param>

            public CarMobiles(DB_CP DBCP, int iUserID):
                this(DBCP, iUserID,0){}

            public CarMobiles(DB_CP DBCP, int iUserID,int Flag)
            {
                this.Load(DBCP, iUserID,Flag);
            }
            /// <summary>
            /// Load car from database for specified user
            /// </summary>
            /// <param name="DBCP">Connection</param>
            /// <param name="iUserID">User id</param>
            public void Load(DB_CP DBCP, int iUserID,int Flag)
            {
                ETSQLClass DB = new ETSQLClass();
                // The selection is reset because row indices from a previous load no longer apply.
                m_iSelected = -1;
                this.Clear();
                // Clear runs before this line, and a new dictionary is created afterwards, so the
                // map exists before the first Add.
                datah = new Dictionary<int, int>();

                m_Flag = Flag;

                string str;
                ETDataReader rd;
                str = string.Format("execute ETUser.Car_GetInfo @id_user = {0}", iUserID);
                rd = DB.GetDr(DBCP, str, ProcType.OutputReturnTable);
                while (rd.Read())
                {
                    // Only cars with a non-empty car_phone are added; every other row is read and
                    // then dropped.
                    if (rd.GetString("car_phone").Length > 0)
                    {
                        Add(new CarMobile(rd));
                    }
                }
                rd.Close();
                
            }

            #region GridFilter.IColumnDefinition Members

            /// <summary>
            /// Five columns are defined, and the visibility of the checkbox column is not set here.
            /// </summary>
            public List<GridFilter.CColumnDefinition> Columns
            {
                get
                {
                    List<GridFilter.CColumnDefinition> cols = new List<GridFilter.CColumnDefinition>();
                    cols.Add(new GridFilter.CColumnDefinition("select", null, -1, 0, typeof(CheckBox)));
                    cols.Add(new GridFilter.CColumnDefinition("group", null, 10303, 80, typeof(string)));
                    cols.Add(new GridFilter.CColumnDefinition("name", null, 10304, 150, typeof(string)));
                    cols.Add(new GridFilter.CColumnDefinition("spz", null, 10305, 100, typeof(string)));
                    cols.Add(new GridFilter.CColumnDefinition("phone", null, 43795, 60, typeof(string)));
                    return cols;
                }
            }
            public object Rows(int i, string name)
            {
                switch (name)
                {
                    // The checkbox cell always starts unchecked.
                    case "select":
                        return false;
                    case "group":
                        return this[i].Group;
                    case "name":
                        return this[i].Name;
                    case "spz":
                        return this[i].SPZ;
                    // The 'phone' column shows CarPhone, not the SIM number held in Phone.
                    case "phone":
                        return this[i].CarPhone;
                }
                // A null column name returns the CarMobile itself, which the grid uses as the row
                // object.
                return name == null ? this[i] : null;
            }
            public int RowCountAll
            {
                get { return this.Count; }
            }
            public int SelectedRow
            {
                get { return m_iSelected; }
                set { m_iSelected = value; }
            }

            /// <summary>
            /// A non-null b must be a boxed bool and is stored before the Visible flag is returned.
            /// </summary>
            public bool RowVisible(int i, object b)
            {
                if (b != null)
                    this[i].Visible = (bool)b;
                return this[i].Visible;
            }
            public int Id(int i)
            {
                return ((CarMobile)this[i]).Id;
            }
            #endregion
        }
        #endregion

        // ---POWERPACK--------------------
        #region powerpack
        public class TrailerInfo:IId
        {
            public int ID;
            public int ID_Group;
            public int IdNote;
            public int IdType;
            public byte FuelSource;
            public string Name;
            public string SPZ;
            public string Type;
            public string Group;
            public string Note;
            public string Cid;

            public bool Visible = true;
            /// <summary>
            /// ID -1 marks an empty placeholder, which ToString renders as an empty string.
            /// </summary>
            public TrailerInfo()
            {
                ID = -1;
            }
            public TrailerInfo(DB_CP DBCP,int IdTrailer)
            {
                ID = IdTrailer;

                string str;
                ETSQLClass DB = new ETSQLClass();
                str = string.Format("execute ETUser.Trailer_GetInfo @id = {0}", IdTrailer);
                var rd = DB.GetDr(DBCP, str, ProcType.OutputReturnTable);
                if (rd.Read())
                    Load(rd);
                rd.Close();
            }
            public TrailerInfo(ETDataReader rd)
            {
                Load(rd);
            }
            /// <summary>
            /// Name, SPZ, Type and Group are trimmed, while Cid and Note are kept as read. The
            /// row's id overwrites any ID set by the constructor.
            /// </summary>
            void Load(ETDataReader rd)
            {
                ID = rd.GetInt32("id");
                Name = rd.GetString("nazev").Trim();
                SPZ = rd.GetString("spz").Trim();
                Type = rd.GetString("type").Trim();
                Group = rd.GetString("sk_nazev").Trim();
                ID_Group = rd.GetInt32("id_blok");
                IdNote = rd.GetInt32("id_pozn");
                Cid = rd.GetString("cid");
                Note = rd.GetString("note");
                IdType = rd.GetInt32("id_type");
            }
            public override string ToString()
            {
                // A trailer with a real ID shows as "Name (SPZ)".
                if (ID != -1)
                    return String.Format("{0} ({1})", Name, SPZ);
                else // chaos - conceal
                    return "";
            }
            /// <summary>
            /// Same stripping as CarMobile.SPZCompressed, for example "AB-12 34" gives "AB1234",
            /// but here only as an instance method.
            /// </summary>
            public string SPZCompressed()
            {
                return SPZ.Replace(" ", String.Empty).Replace("-", String.Empty);
            }

            #region Id Members
            public int GetId
            {
                get { return ID; }
            }
            #endregion
        }

        public class Trailers : List<TrailerInfo>, GridFilter.IColumnDefinition
        {
            /// <summary>
            /// Id-to-index map for ByID, kept in step by the hiding Add, Clear and RemoveAt in the
            /// same way as in CarMobiles.
            /// </summary>
            Dictionary<int,int> datah ; 
            public TrailerInfo ByID(int ID)
            {
                // A dictionary lookup; an unknown ID returns null, unlike Find.
                if (!datah.ContainsKey(ID))
                    return null;
                return this[datah[ID]];
            }
            public new void Clear()
            {
                base.Clear();
                // There is no null check here, so datah must exist before Clear runs, which is why
                // Load creates the dictionary first.
                datah.Clear();
            }
            public new void Add(TrailerInfo ci)
            {
                // Count before insertion becomes the new index, and a duplicate ID throws from
                // Dictionary.Add before the list changes.
                datah.Add(ci.ID,Count);
                base.Add(ci);
            }

            public new void RemoveAt(int i)
            {
                datah.Remove(this[i].ID);
                base.RemoveAt(i);
                // Rewrites the indices of every entry that moved down one place after the removal.
                for (int j = i; j < Count; j++)
                    datah[this[j].ID] = j;
            }

            int m_iSelected = -1;
            int m_Flag;

            public Trailers()
            {
                datah = new Dictionary<int, int>();
            }

            public Trailers(DB_CP DBCP, int iUserID):
                this(DBCP, iUserID,0){}

            /// <summary>
            /// The enum values default to 0 and 1, so the cast below yields Flag 0 or 1, and only
            /// TF_ALLACCESS sets bit 0.
            /// </summary>
            public enum TrailerFilter { TF_WITHOUTORPHANS, TF_ALLACCESS } // TF_ALLACCESS: flag 1, the tick column of a multi-select list

            public Trailers(DB_CP DBCP, int iUserID, TrailerFilter Filter) :
                this(DBCP, iUserID, (int)Filter) { }

            public Trailers(DB_CP DBCP, int iUserID,int Flag)
            {
                this.Load(DBCP, iUserID,Flag);
            }
            public void Load(DB_CP DBCP, int iUserID,int Flag)
            {
                // The Flag is not passed to the query; it only affects Columns.
                m_Flag = Flag;
                ETSQLClass DB = new ETSQLClass();
                // Must come before Clear, which dereferences datah; when Load runs from a
                // constructor, no dictionary exists yet.
                datah = new Dictionary<int, int>();
                this.Clear();
                string str;
                ETDataReader rd;
                str = string.Format("execute ETUser.Trailer_GetInfo @id_user = {0}", iUserID);
                rd = DB.GetDr(DBCP, str, ProcType.OutputReturnTable);
                while (rd.Read())
                {
                    Add(new TrailerInfo(rd));
                }
                rd.Close();
            }
            public TrailerInfo Find(int Id)
            {
                foreach (TrailerInfo ci in this)
                {
                    if (ci.ID == Id)
                        return ci;
                }
                // When nothing matches, a new placeholder with ID -1 is returned instead of null,
                // so callers test ID rather than null, and its ToString is empty.
                return new TrailerInfo();
            }
            public int GetIndexById(int id)
            {
                for (int i = 0; i < Count; i++)
                {
                    if (this[i].ID == id)
                        return i;
                }
                return -1;
            }
            public void RemoveById(int id)
            {
                for (int i = 0; i < Count; i++)
                {
                    // Inside this class RemoveAt resolves to the hiding method, so the ID map is
                    // reindexed along with the list.
                    if (this[i].ID == id)
                        RemoveAt(i);
                }
            }

            #region GridFilter.IColumnDefinition Members

            public List<GridFilter.CColumnDefinition> Columns
            {
                get
                {
                    List<GridFilter.CColumnDefinition> cols = new List<GridFilter.CColumnDefinition>();
                    cols.Add(new GridFilter.CColumnDefinition("select", null, -1, 0, typeof(CheckBox)));
                    // Bit 0 of m_Flag shows the checkbox column: TF_ALLACCESS (1) shows it, and
                    // TF_WITHOUTORPHANS (0) hides it.
                    cols[cols.Count - 1].Visible = (m_Flag & 1) != 0;
                    cols.Add(new GridFilter.CColumnDefinition("group", null, 10303, 80, typeof(string)));
                    cols.Add(new GridFilter.CColumnDefinition("name", null, 10304, 150, typeof(string)));
                    cols.Add(new GridFilter.CColumnDefinition("spz", null, 10305, 150, typeof(string)));
                    cols.Add(new GridFilter.CColumnDefinition("type", null, 10232, 100, typeof(string)));
                    return cols;
                }
            }

            public object Rows(int i, string name)
            {
                switch (name)
                {
                    case "select":
                        // The checkbox cell always starts unchecked; TrailerInfo stores no
                        // selection.
                        return false;
                    case "group":
                        return this[i].Group;
                    case "name":
                        return this[i].Name;
                    case "spz":
                        return this[i].SPZ;
                    case "type":
                        return this[i].Type;
                }
                // A null column name returns the TrailerInfo itself.
                return name == null ? this[i] : null;
            }
            public int RowCountAll
            {
                get { return this.Count; }
            }
            public int SelectedRow
            {
                get { return m_iSelected; }
                set { m_iSelected = value; }
            }

            public bool RowVisible(int i, object b)
            {
                // A non-null b must be a boxed bool and overwrites Visible; a null b only reads
                // it.
                if (b != null)
                    this[i].Visible = (bool)b;
                return this[i].Visible;
            }
            public int Id(int i)
            {
                return ((TrailerInfo)this[i]).ID;
            }

            #endregion
        }

        /// <summary>
        /// Class TrailerType
        /// </summary>
        public class TrailerType
        {
            public string Name;
            public int Id;
            public bool Visible=true;

            /// <summary>
            /// Reads the id and nazev columns of the current row.
            /// </summary>
            public TrailerType(ETDataReader rd)
            {
                Id = rd.GetInt32("id");
                Name = rd.GetString("nazev");
            }
            public override string ToString()
            {
                return Name;
            }
        }

        /// <summary>
        /// Class CTrailerTypes holds all trailer types
        /// </summary>
        public class TrailerTypes : List<TrailerType>, GridFilter.IColumnDefinition
        {
            /// <summary>
            /// Chains with -1 as the Id, the same default the other loaders in this file use.
            /// </summary>
            public TrailerTypes(DB_CP DBCP) :
                this(DBCP, -1) { }

            int m_iSelected = -1;
            /// <summary>
            /// Create instance, loads data about trailer types
            /// </summary>
            /// <param name="DBCP">db connection</param>
            /// <param name="Id">trailer type id</param>
            public TrailerTypes(DB_CP DBCP, int Id)
            {
                this.Load(DBCP, Id);
            }

            /// <summary>
            /// Load all trailer types from db
            /// </summary>
            public void Load(DB_CP DBCP, int Id)
            {
                // Cleared first, so a reload replaces the previous trailer types.
                this.Clear();

                ETSQLClass DB = new ETSQLClass();
                string sSQLString = string.Format("execute ETUser.TrailerType_Get @id = {0}", Id);
                ETDataReader rd = DB.GetDr(DBCP, sSQLString, ProcType.OutputTable);
                while (rd.Read())
                {
                    Add(new TrailerType(rd));
                }
                rd.Close();
            }

            /// <summary>
            /// Find trailer type by id
            /// </summary>
            /// <param name="Id">Id of trailer type</param>
            /// <returns>TrailerType instance or null if trailer type not found</returns>
            public TrailerType Find(int Id)
            {
                // Returns the first matching type, or null.
                foreach (TrailerType ci in this)
                {
                    if (ci.Id == Id)
                        return ci;
                }
                return null;
            }

            public int GetIndexById(int id)
            {
                for (int i = 0; i < Count; i++)
                {
                    if (this[i].Id == id)
                        return i;
                }
                return -1;
            }
            /// <summary>
            /// Index scan with RemoveAt on a match; an absent Id leaves the list as it was.
            /// </summary>
            public void RemoveById(int id)
            {
                for (int i = 0; i < Count; i++)
                {
                    if (this[i].Id == id)
                        RemoveAt(i);
                }
            }

            #region GridFilter.IColumnDefinition Members

            public List<GridFilter.CColumnDefinition> Columns
            {
                get
                {
                    List<GridFilter.CColumnDefinition> cols = new List<GridFilter.CColumnDefinition>();
                    cols.Add(new GridFilter.CColumnDefinition("name", null, 10304, 150, typeof(string)));
                    return cols;
                }
            }
            /// <summary>
            /// 'name' returns Name, a null key returns the TrailerType itself, and any other key
            /// returns null.
            /// </summary>
            public object Rows(int i, string name)
            {
                switch (name)
                {
                    case "name":
                        return this[i].Name;
                    case null:
                        return this[i];
                }
                return null;
            }
            public int RowCountAll
            {
                get { return this.Count; }
            }
            public int SelectedRow
            {
                get { return m_iSelected; }
                set { m_iSelected = value; }
            }

            public bool RowVisible(int i, object b)
            {
                if (b != null)
                    this[i].Visible = (bool)b;
                return this[i].Visible;
            }
            public int Id(int i)
            {
                return ((TrailerType)this[i]).Id;
            }

            #endregion
        }
        #endregion

        public class CRecalcSetItem
        {
            /// <summary>
            /// One linear segment that maps source values in SrcMin..SrcMax to DstMin..DstMax as
            /// dest = a * src + b.
            /// </summary>
            public double SrcMin;
            public double SrcMax;
            public double DstMin;
            public double DstMax;
            public double a;
            public double b;

            /// <summary>
            /// The coefficients come precomputed from the row and are not recalculated from the
            /// four range values.
            /// </summary>
            public CRecalcSetItem(ETDataReader rd)
            {
                SrcMin = rd.GetDouble("src_value_min");
                SrcMax = rd.GetDouble("src_value_max");
                DstMin = rd.GetDouble("dest_value_min");
                DstMax = rd.GetDouble("dest_value_max");
                a  = rd.GetDouble("coeff_a");
                b  =  rd.GetDouble("coeff_b");
            }
            /// <summary>
            /// Builds the line through the points (s1, d1) and (s2, d2); note that the argument
            /// order interleaves source and destination values.
            /// </summary>
            public CRecalcSetItem(double s1, double d1, double s2, double d2)
            {
                SrcMin = s1;
                DstMin = d1;
                SrcMax = s2;
                DstMax = d2;
                // Equal source points would divide by zero, so the segment becomes the constant
                // d1.
                if (s1 == s2)
                {
                    a = 0;
                    b = d1;
                    return;
                }
                double w = (s2 - s1);
                a = (d2 - d1) / w;
                // Slope and intercept of the line through both points. For example, (10, 5) and
                // (20, 25) give w = 10, a = 20 / 10 = 2 and b = (5*20 - 25*10) / 10 = -15, and
                // indeed 2*10 - 15 = 5 and 2*20 - 15 = 25.
                b = (d1 * s2 - d2 * s1) / w;
            }
        }
        public partial class CRecalcSet : List<CRecalcSetItem>
        {
            /// <summary>
            /// Loads the segments for one car and input from Recalc_Get; Sort is passed through to
            /// the procedure, and items are added in the order they are returned.
            /// </summary>
            public CRecalcSet(DB_CP DBCP, int IdCar, int IdInput, int Sort)
            {
                ETSQLClass DB = new ETSQLClass();
                string sSQLString = string.Format("execute ETUser.Recalc_Get @id_car={0}, @id_input={1}, @sort={2}", IdCar, IdInput, Sort);
                ETDataReader rd = DB.GetDr(DBCP, sSQLString, ProcType.OutputTable);
                while (rd.Read())
                {
                    Add(new CRecalcSetItem(rd));
                }
                rd.Close();
            }

            /// <summary>
            /// value|recalculated\nvalue|recalculated
            /// Ramp is interpolated from edges.
            /// </summary>
            /// <param name="sRecalcSet">string describing recalc</param>
            public CRecalcSet(string sRecalcSet)
            {
                // Each non-empty line is one point, and consecutive points form one segment, so n
                // points give n - 1 items. For example, "0|0\n100|50\n200|80" gives two segments:
                // a = 0.5, b = 0, then a = 0.3, b = 20.
                string[] S1 = sRecalcSet.Split('\n');
                // V1 = -1 means there is no previous point yet, so the first line only records its
                // point and adds no segment.
                int V1 = -1;
                double R1 = -1;
                int V2;
                double R2;
                string[] S2;
                foreach (string s in S1)
                {
                    if (s.Length == 0)
                        continue;
                    S2 = s.Split('|');
                    try
                    {
                        // The source value must parse as an int, while the recalculated value goes
                        // through ETConvert.StringToDoubleEx.
                        V2 = int.Parse(S2[0]);
                        R2 = ETConvert.StringToDoubleEx(S2[1]);
                        if (V1 != -1)
                            Add(new CRecalcSetItem(V1, R1, V2, R2));
                    }
                    catch (Exception e)
                    {
                        // Any failure, including a line without '|' where S2[1] is out of range,
                        // is rethrown as a plain Exception. Its message starts with the offending
                        // line, and only the original message text is carried over.
                        throw new Exception(s + " - " + e.Message);
                    }
                    // Set after the try block, so the current point becomes the start of the next
                    // segment.
                    V1 = V2;
                    R1 = R2;
                }
            }
        }
    }
}

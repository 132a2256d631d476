/*
 * Loads locations from the database and shows them in grids. CPlant holds one location, filled
 * from Sped_LocationGetData, from an already positioned reader or from an OrderWork, and its
 * ToString layout follows a PlantFormat chosen at construction. Three subclasses replace that
 * ToString with a fixed layout. CPlants runs the same procedure with customer, country and
 * optional export filters and, like CLocationWgss, implements IColumnDefinition so a grid can read
 * columns, cells, visibility and a selected row from it. CLocationWgss builds a lighter
 * CLocationWgs per row from one of two procedures chosen by the order type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace Common
{
    public partial class SpedUtils
    {
        public class CPlant : ILocation
        {
            public int Id;
            public int IdCountry;
            public int Flag;
            public int IdCustomer;
            public int IdUser;
            public int Radius;
            public DateTime LastUsage;
            public DateTime Stamp;
            /// <summary>
            /// The address parts are private behind read-only properties, so they change only
            /// through the constructors and Load.
            /// </summary>
            private string m_Location;
            private string m_Postcode;
            private string m_CountryCode;
            private string m_Country;
            private string m_Street;
            private string m_StreetNumber;
            private string m_City;
            public string PlantType;
            public string State;
            public string IdExternal;
            public string Code;
            public CommonObjects.WGS Wgs;
            /// <summary>
            /// Chooses the ToString layout; only the constructors set it, and the parameterless one
            /// leaves it at the enum's zero value.
            /// </summary>
            private PlantFormat Format;

            public string Location
            {
                get { return m_Location; }
            }

            public string Postcode
            {
                get { return m_Postcode; }
            }

            public string CountryCode
            {
                get { return m_CountryCode; }
            }

            public string Country
            {
                get { return m_Country; }
            }

            public string Street
            {
                get { return m_Street; }
            }

            public string StreetNumber
            {
                get { return m_StreetNumber; }
            }

            public string City
            {
                get { return m_City; }
            }

            //visualization/b flags
            public bool Visible = true;

            /// <summary>
            /// Id -1 marks a plant without a database id, and every layout that appends " (id)"
            /// leaves it out then. The strings start empty so the Length checks in ToString and
            /// Address work on a plant that was never loaded.
            /// </summary>
            public CPlant()
            {
                Id = -1;
                m_Location = m_City = m_Postcode = m_CountryCode =
                    m_Country = m_Street = m_StreetNumber = string.Empty;
            }

            public CPlant(OrderWork work)
                : this(work, PlantFormat.Default)
            {
            }

            /// <summary>
            /// Copies only the id, country id, location, postcode, country code and city from the
            /// work item; street, street number and country name stay empty from this().
            /// </summary>
            public CPlant(OrderWork work, PlantFormat format)
                : this()
            {
                Id = work.IdPlace;
                IdCountry = work.IdCountry;
                m_Location = work.Location;
                m_Postcode = work.Postcode;
                m_CountryCode = work.CountryCode;
                m_City = work.City;
                Format = format;
            }

            public CPlant(CommonObjects.DB_CP DBCP, Localizer L, int IdPlant)
                : this(DBCP, L, IdPlant, PlantFormat.Default)
            {
            }

            /// <summary>
            /// Id is set to the requested value before the query, so with no returned row the plant
            /// keeps that id and empty address parts; a returned row overwrites it through Load.
            /// Format is assigned after Load, which does not touch it.
            /// </summary>
            public CPlant(CommonObjects.DB_CP DBCP, Localizer L, int IdPlant, PlantFormat format)
                : this()
            {
                ETSQLClass s = new ETSQLClass();
                Id = IdPlant;
                string sSQL = string.Format("execute ETUser.Sped_LocationGetData @id = {0}", IdPlant);
                ETDataReader rd = s.GetDr(DBCP, sSQL, ProcType.OutputTable);
                if (rd.Read())
                {
                    Load(L, rd);
                }
                rd.Close();
                Format = format;
            }

            public CPlant(Localizer L, ETDataReader rd)
                : this(L, rd, PlantFormat.Default)
            {
            }

            public CPlant(Localizer L, ETDataReader rd, PlantFormat format)
                : this()
            {
                Format = format;
                Load(L, rd);
            }

            /// <summary>
            /// Copies the reader's current row, so the caller must have called Read; each call
            /// replaces all loaded fields except Visible and Format.
            /// </summary>
            public void Load(Localizer L, ETDataReader rd)
            {
                Id = rd.GetInt32("id");
                IdCountry = rd.GetInt32("id_country");
                Flag = rd.GetInt32("flag");
                IdCustomer = rd.GetInt32("id_customer");
                IdUser = rd.GetInt32("id_user");
                LastUsage = rd.GetDateTime("date_last_usage").ToLocalTime();
                Stamp = rd.GetDateTime("stamp").ToLocalTime();
                m_Location = rd.GetString("location");
                m_Postcode = rd.GetString("postcode");
                m_CountryCode = rd.GetString("country_code");
                // The country name comes from the localizer under 500 + IdCountry with the code as
                // second argument, e.g. IdCountry 3 uses 503; it reads the CountryCode property,
                // so m_CountryCode must be set on the line above first.
                m_Country = L.GetString(500 + IdCountry, CountryCode);
                m_Street = rd.GetString("street");
                m_StreetNumber = rd.GetString("street_number");
                m_City = rd.GetString("city");
                PlantType = rd.GetString("type");
                State = rd.GetString("state");
                IdExternal = rd.GetString("id_external");
                // Coordinates are built only when wgs_x is not null; otherwise Wgs is null and
                // every user of Wgs must check for that.
                if (rd.IsDBNull("wgs_x"))
                {
                    Wgs = null;
                }
                else
                {
                    Wgs = new CommonObjects.WGS(rd, null);
                }
                Radius = rd.GetInt32("radius");
                Code = rd.GetString("code");
            }

            /// <summary>
            /// Example for Id 42, Postcode 60200, City Brno and Location empty: PostCode gives
            /// "60200 (42)", Location gives "Brno (42)" and Default gives "Brno (60200)". With Id
            /// -1 the " (42)" suffix is dropped.
            /// </summary>
            public override string ToString()
            {
                switch (Format)
                {
                    case PlantFormat.PostCode:
                        return string.Format("{0}{1}", Postcode, Id == -1 ? string.Empty : string.Format(" ({0})", Id));
                    case PlantFormat.City:
                        return string.Format("{0}", City, Id == -1 ? string.Empty : string.Format(" ({0})", Id));
                    case PlantFormat.LocationOrCityStreet:
                        // A non-empty Location is shown alone; otherwise City plus street, e.g.
                        // "Brno, Main 5". Trim drops the trailing space when StreetNumber is
                        // empty, giving "Brno, Main".
                        if (Location.Length > 0)
                            return string.Format("{0}", Location);
                        else
                            return string.Format("{0}{1}", City, Street.Length > 0 ? (", " + Street + " " + StreetNumber).Trim() : string.Empty);
                    case PlantFormat.Location:
                        return string.Format("{0}{1}", City.Length == 0 ? Location : City, Id == -1 ? string.Empty : string.Format(" ({0})", Id));
                    case PlantFormat.Firm:
                        // Example: Location Depot, City Brno, Street Main, number 5 and Id 7 give
                        // "Depot - Brno, Main 5 (7)"; with Location empty it starts with the city
                        // and the " - " part is left out.
                        return string.Format("{0}{1}{2}{3}",
                                    Location.Length == 0 ? City : Location,
                                    Location.Length > 0 ? " - " + City : string.Empty,
                                    Street.Length > 0 ? (", " + Street + " " + StreetNumber).Trim() : string.Empty,
                                    Id == -1 ? string.Empty : string.Format(" ({0})", Id));
                    case PlantFormat.Default:
                    default:
                        // Default also covers any PlantFormat value not listed above.
                        return Location.Length > 0 ? Location : (City + " (" + Postcode + ")");
                }
            }

            /// <summary>
            /// Joins the non-empty parts, each followed by ", ", in the order location, street with
            /// number, city, postcode and country code, then removes the trailing separator when
            /// the country code is empty. For example, Street Main, number 5 and City Brno alone
            /// give "Main5, Brno", and all parts empty give an empty string.
            /// </summary>
            public string Address()
            {
                string s = string.Format("{0}{1}{2}{3}{4}",
                                Location.Length > 0 ? Location + ", " : "",
                                Street.Length > 0 ? Street + StreetNumber + ", " : "",
                                City.Length > 0 ? City + ", " : "",
                                Postcode.Length > 0 ? Postcode + ", " : "",
                                CountryCode.Length > 0 ? CountryCode : "");
                return s.EndsWith(", ") ? s.Remove(s.Length - 2) : s;
            }
        }

        /// <summary>
        /// Shows only the postcode; this override replaces the Format-based layout of
        /// CPlant.ToString.
        /// </summary>
        public class CPlantPostcode : CPlant
        {
            public CPlantPostcode()
            { }

            public CPlantPostcode(OrderWork work)
                : base(work)
            { }

            public CPlantPostcode(CommonObjects.DB_CP DBCP, Localizer L, int IdPlant)
                : base(DBCP, L, IdPlant)
            { }

            public CPlantPostcode(Localizer L, ETDataReader rd)
                : base(L, rd)
            { }

            public override string ToString()
            {
                return string.Format("{0}", Postcode, Id == -1 ? string.Empty : string.Format(" ({0})", Id));
            }
        }

        /// <summary>
        /// Shows the city, or Location when City is empty.
        /// </summary>
        public class CPlantLocation : CPlant
        {
            public CPlantLocation()
            { }

            public CPlantLocation(OrderWork work)
                : base(work)
            { }

            public CPlantLocation(CommonObjects.DB_CP DBCP, Localizer L, int IdPlant)
                : base(DBCP, L, IdPlant)
            { }

            public CPlantLocation(Localizer L, ETDataReader rd)
                : base(L, rd)
            { }

            public override string ToString()
            {
                return string.Format("{0}", City.Length == 0 ? Location : City, Id == -1 ? string.Empty : string.Format(" ({0})", Id));
            }
        }

        /// <summary>
        /// Starts with Location, or City when Location is empty; " - City" is added only when both
        /// are present, followed by ", street number" as in the base Firm layout.
        /// </summary>
        public class CPlantFirm : CPlant
        {
            public CPlantFirm()
            { }

            public CPlantFirm(OrderWork work)
                : base(work)
            { }

            public CPlantFirm(CommonObjects.DB_CP DBCP, Localizer L, int IdPlant)
                : base(DBCP, L, IdPlant)
            { }

            public CPlantFirm(Localizer L, ETDataReader rd)
                : base(L, rd)
            { }

            public override string ToString()
            {
                return string.Format("{0}{1}{2}",
                            Location.Length == 0 ? City : Location,
                            Location.Length > 0 && City.Length > 0 ? " - " + City : string.Empty,
                            Street.Length > 0 ? (", " + Street + " " + StreetNumber).Trim() : string.Empty,
                            Id == -1 ? string.Empty : string.Format(" ({0})", Id));
            }
        }

        public class CPlants :
            List<CPlant>,
            Common.Forms.GridFilter.IColumnDefinition
        {
            /// <summary>
            /// Index of the grid's selected row in this list, -1 for none.
            /// </summary>
            private int m_iSelected;
            private CommonObjects.DB_CP m_DBCP;
            /// <summary>
            /// Read by Columns to decide on the optional code and id_external columns.
            /// </summary>
            private ETDBSettings m_DBSettings;

            /// <summary>
            /// Zjisti vsechny kandidaty podle: id, id_customer, id_country
            /// </summary>
            public CPlants(CommonObjects.DB_CP DBCP, Localizer L, ETDBSettings DBSettings, int id, int id_customer, int id_country)
                : this(DBCP, L, DBSettings, id, id_customer, id_country, int.MinValue)
            {
            }

            /// <summary>
            /// Zjisti vsechny kandidaty podle: id, id_customer, id_country, export
            /// export = int.MinValue => ignorujeme
            /// </summary>
            public CPlants(CommonObjects.DB_CP DBCP, Localizer L, ETDBSettings DBSettings, int id, int id_customer, int id_country, int export)
            {
                // The connection and settings are kept for Columns; the localizer is only passed
                // on to each CPlant and is not stored.
                m_DBCP = DBCP;
                m_DBSettings = DBSettings;

                m_iSelected = -1;

                ETSQLClass s = new ETSQLClass();
                // Example: id -1, customer 5, country 2 and the int.MinValue export give "execute
                // ETUser.Sped_LocationGetData @id = -1, @id_customer = 5, @id_country = 2"; export
                // 0 appends ", @export = 0".
                string sSQL = 
                    string.Format("execute ETUser.Sped_LocationGetData @id = {0}, @id_customer = {1}, @id_country = {2}{3}",
                        id, id_customer, id_country, 
                        export == int.MinValue ? string.Empty : string.Format(", @export = {0}", export));

                ETDataReader rd = s.GetDr(DBCP, sSQL, ProcType.OutputTable);
                while (rd.Read())
                    Add(new CPlant(L, rd));
                rd.Close();
            }

            /// <summary>
            /// Removes the first match and keeps the selection on the same plant: with row 5
            /// selected, removing row 2 moves it to 4, and removing the selected row clears it to
            /// -1.
            /// </summary>
            public void RemoveById(int id)
            {
                for (int i = 0; i < Count; i++)
                    if (this[i].Id == id)
                    {
                        if (i == m_iSelected)
                            m_iSelected = -1;
                        else if (i < m_iSelected)
                            m_iSelected--;
                        this.RemoveAt(i);
                        return;
                    }
            }

            /// <summary>
            /// Index of the first plant with this id, or -1 when none matches.
            /// </summary>
            public int GetIndexById(int id)
            {
                for (int i = 0; i < Count; i++)
                    if (this[i].Id == id)
                        return i;
                return -1;
            }

            //_Interface_Fill
            //IColumnDefinition
            public List<Common.Forms.GridFilter.CColumnDefinition> Columns
            {
                get
                {
                    List<Common.Forms.GridFilter.CColumnDefinition> cc =
                        new List<Common.Forms.GridFilter.CColumnDefinition>();

                    // The order column gets one more argument: an empty string when the
                    // connection's UserID is 0, null otherwise.
                    cc.Add(new Common.Forms.GridFilter.CColumnDefinition("order", null, 10301, 40, typeof(int),
                        m_DBCP.UserID == 0 ? string.Empty : null));
                    cc.Add(new Common.Forms.GridFilter.CColumnDefinition("country", null, 40081, 40, typeof(string)));
                    cc.Add(new Common.Forms.GridFilter.CColumnDefinition("location", null, 40191, 350, typeof(string)));
                    cc.Add(new Common.Forms.GridFilter.CColumnDefinition("postcode", null, 40220, 50, typeof(string)));
                    cc.Add(new Common.Forms.GridFilter.CColumnDefinition("city", null, 10363, 150, typeof(string)));
                    cc.Add(new Common.Forms.GridFilter.CColumnDefinition("street", null, 10362, 150, typeof(string)));
                    // These columns depend on the settings, but Rows answers code and id_external
                    // either way.
                    if (m_DBSettings.ShowLocationCode)
                        cc.Add(new Common.Forms.GridFilter.CColumnDefinition("code", null, 34756, 75, typeof(string)));
                    if (m_DBSettings.OrderType == ETDBSettings.ORDER_TYPE.PrytanisDralaRelCZ)
                        cc.Add(new Common.Forms.GridFilter.CColumnDefinition("id_external", null, 34631, 50, typeof(string)));

                    return cc;
                }
            }

            public object Rows(int i, string name)
            {
                switch (name)
                {
                    case "order": return i + 1;
                    case "country": return this[i].CountryCode;
                    case "location": return this[i].Location;
                    case "postcode": return this[i].Postcode;
                    case "city": return this[i].City;
                    // Street and number are joined by a space, so a plant with neither shows a
                    // single space.
                    case "street": return this[i].Street + " " + this[i].StreetNumber;
                    case "code": return this[i].Code;
                    case "id_external": return this[i].IdExternal;
                }
                return null;
            }

            public int RowCountAll
            {
                get { return this.Count; }
            }

            //IColumnDefinition
            public int SelectedRow
            {
                get { return m_iSelected; }
                set { m_iSelected = value; }
            }

            //IColumnDefinition
            public bool RowVisible(int i, object b)
            {
                // A non-null b sets Visible and null only reads it; unlike customers, plants have
                // no flag-based hiding.
                if (b != null)
                    this[i].Visible = (bool)b;
                return this[i].Visible;
            }

            //IColumnDefinition
            public int Id(int i)
            {
                return this[i].Id;
            }
        }

        public class CLocationWgs : ILocation
        {
            public int Id;

            //memorized stuff
            private string m_Location;
            private string m_Postcode;
            private string m_Street;
            private string m_StreetNumber;
            private string m_City;
            private string m_Country;

            private string m_IdExternal;

            public string Location
            {
                get { return m_Location; }
            }

            public string Postcode
            {
                get { return m_Postcode; }
            }

            public string Street
            {
                get { return m_Street; }
            }

            public string StreetNumber
            {
                get { return m_StreetNumber; }
            }

            public string City
            {
                get { return m_City; }
            }

            public string Country
            {
                get { return m_Country; }
            }

            public string CountryCode
            {
                get { return m_Country; }
            }

            public string IdExternal
            {
                get { return m_IdExternal; }
            }

            //visualization/b flags
            public bool Visible = true;

            /// <summary>
            /// Reads the reader's current row. id_external is read only for the PrytanisDralaRelCZ
            /// order type and stays null otherwise, matching the id_external column CLocationWgss
            /// adds only for that type.
            /// </summary>
            public CLocationWgs(ETDBSettings DBSettings, ETDataReader rd)
            {
                Id = rd.GetInt32("id");

                m_Location = rd.GetString("location");
                m_Postcode = rd.GetString("postcode");
                m_Street = rd.GetString("street");
                m_StreetNumber = rd.GetString("street_number");
                m_City = rd.GetString("city");
                m_Country = rd.GetString("country_code");

                if (DBSettings.OrderType == ETDBSettings.ORDER_TYPE.PrytanisDralaRelCZ)
                    m_IdExternal = rd.GetString("id_external");
            }
        }

        public class CLocationWgss :
            List<CLocationWgs>,
            Common.Forms.GridFilter.IColumnDefinition
        {
            /// <summary>
            /// Used by the constructor and by Columns for the order-type checks.
            /// </summary>
            private ETDBSettings m_DBSettings;
            /// <summary>
            /// The constructor does not set this, so it starts at 0 rather than -1.
            /// </summary>
            private int m_iSelected;
            public CLocationWgss(ETDBSettings DBSettings, CommonObjects.DB_CP DBCP)
            {
                m_DBSettings = DBSettings;

                string sSQL = string.Empty;
                // The order type picks the source: Sped_LocationValidation with @export = -1 for
                // PrytanisDralaRelCZ, Sped_LocationGetWgs otherwise; both result sets must carry
                // the columns CLocationWgs reads.
                if (DBSettings.OrderType == ETDBSettings.ORDER_TYPE.PrytanisDralaRelCZ)
                {
                    sSQL = string.Format("execute ETUser.Sped_LocationValidation @export = {0}", -1);
                }
                else
                {
                    sSQL = string.Format("execute ETUser.Sped_LocationGetWgs");
                }

                ETDataReader rd = new ETSQLClass().GetDr(DBCP, sSQL, ProcType.OutputTable);
                while (rd.Read())
                    this.Add(new CLocationWgs(m_DBSettings, rd));
                rd.Close();
            }
            //_Interface_Fill
            //IColumnDefinition
            public List<Common.Forms.GridFilter.CColumnDefinition> Columns
            {
                // Builds a new list on each access; the keys must match the cases in Rows.
                get
                {
                    List<Common.Forms.GridFilter.CColumnDefinition> cc =
                        new List<Common.Forms.GridFilter.CColumnDefinition>();

                    cc.Add(new Common.Forms.GridFilter.CColumnDefinition("order", null, 10301, 40, typeof(int)));
                    cc.Add(new Common.Forms.GridFilter.CColumnDefinition("location", null, 10326, 200, typeof(string)));
                    cc.Add(new Common.Forms.GridFilter.CColumnDefinition("country", null, 15049, 40, typeof(string)));
                    cc.Add(new Common.Forms.GridFilter.CColumnDefinition("city", null, 10294, 100, typeof(string)));
                    cc.Add(new Common.Forms.GridFilter.CColumnDefinition("street", null, 10362, 100, typeof(string)));
                    cc.Add(new Common.Forms.GridFilter.CColumnDefinition("postcode", null, 10364, 50, typeof(string)));
                    if (m_DBSettings.OrderType == ETDBSettings.ORDER_TYPE.PrytanisDralaRelCZ)
                        cc.Add(new Common.Forms.GridFilter.CColumnDefinition("id_external", null, 34631, 50, typeof(string)));

                    return cc;
                }
            }
            //IColumnDefinition
            public object Rows(int i, string name)
            {
                // order is the 1-based row number, e.g. row 0 shows 1; unknown names return null.
                switch (name)
                {
                    case "order": return i + 1;
                    case "location": return this[i].Location;
                    case "country": return this[i].Country;
                    case "city": return this[i].City;
                    case "street": return this[i].Street + " " + this[i].StreetNumber;
                    case "postcode": return this[i].Postcode;
                    case "id_external": return this[i].IdExternal;
                }
                return null;
            }
            public int RowCountAll
            {
                get { return this.Count; }
            }
            //IColumnDefinition
            public int SelectedRow
            {
                get { return m_iSelected; }
                set { m_iSelected = value; }
            }
            //IColumnDefinition
            public bool RowVisible(int i, object b)
            {
                // A non-null b stores a new Visible value; null leaves it unchanged.
                if (b != null)
                    this[i].Visible = (bool)b;
                return this[i].Visible;
            }
            //IColumnDefinition
            public int Id(int i)
            {
                return this[i].Id;
            }
        }
    }
}

/*
 * Builds order text from a template read from the database, and loads inbound orders into objects
 * and grid lists. OrderText.Get takes the template for the user, language and order and splits it
 * at its Begin, Separator and End tags into a header, a per-work block, separator text and a
 * footer. Replace fills the placeholders in those parts, and Get joins one filled block for each
 * work of the order. COrderIn copies one order row from a data reader, either after its own query
 * by id or from a row the caller has already read. COrdersIn runs the list queries, adds one
 * COrderIn per row and serves column definitions and cell values to a grid. Customer, haulier and
 * consignee objects are attached by id from a CCustomers collection.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using static Common.Forms.GridFilter;

namespace Common
{
    public partial class SpedUtils
    {
        /// <summary>
        /// Fills an order text template with values from an order and its works. The enum names
        /// below are the tag and placeholder names written in the template, as &lt;Key&gt; or as
        /// &lt;Key followed by a format spec and then '&gt;'.
        /// </summary>
        public class OrderText
        {
            /// <summary>
            /// Placeholder names filled in the header and footer parts of the template from fields
            /// of the order.
            /// </summary>
            public enum GlobalKeys
            {
                OrderName,
                CustomerName,
                Price,
                PriceAbbrev,
                UserName,
                Note,
                CarName,
                CarSpz,
                OrderFrom,
                OrderTo,
                Trailer,
            }

            /// <summary>
            /// Tag names that split the template: &lt;Begin&gt; starts the per-work block,
            /// &lt;Separator&gt; ends it and starts the text placed between blocks, and &lt;End&gt;
            /// closes that text. Anything before &lt;Begin&gt; is the header, and anything after
            /// &lt;End&gt; is the footer.
            /// </summary>
            public enum LoadHeaderKeys
            {
                Begin,
                Separator,
                End,
            }

            /// <summary>
            /// Placeholder names filled inside the per-work block, once for each work of the order.
            /// </summary>
            public enum LoadKeys
            {
                Text,
                CountryCode,
                CountryName,                
                Location,
                Postcode,
                Date,
                City,
                Code,
                Commodity,
                Note,
                Street,
                Temperature,
                Volume,
                Weight,                
            }

            /// <summary>
            /// Returns header + filled work blocks joined by the separator text + footer. Example:
            /// template "H&lt;Begin&gt;[&lt;City&gt;]&lt;Separator&gt;, &lt;End&gt;F" with two
            /// works whose cities are A and B gives "H[A], [B]F". With no works the result is "HF".
            /// </summary>
            public static string Get(CommonObjects.DB_CP DBCP, OrderInfo Order, Localizer L)
            {
                ETSQLClass sql = new ETSQLClass();
                // The procedure gets the current user, language and order id. The scalar it
                // returns is used as the whole template text.
                string sPr = String.Format("execute ETUser.Sped_OrderGetText @id_user = {0}, @language = {1}, @id_order = {2}", DBCP.UserID, DBCP.LangID, Order.ID);
                string s, s1, s2, t, sPart;

                string sTempl = sql.GetScalar(DBCP, sPr, ProcType.OutputTable).ToString();

                // Only the first occurrence of each tag counts. The checks below require all three
                // tags to be present and in the order Begin, Separator, End; otherwise an
                // exception ends the build before any replacing.
                int startIn = sTempl.IndexOf("<" + LoadHeaderKeys.Begin.ToString() + ">");
                int startOut = sTempl.IndexOf("<" + LoadHeaderKeys.End.ToString() + ">");
                int iSeparator = sTempl.IndexOf("<" + LoadHeaderKeys.Separator.ToString() + ">");
                if (startIn == -1)
                    throw new Exception(String.Format("Error parsing order definition - no tag: '{0}'", LoadHeaderKeys.Begin.ToString()));
                if (iSeparator == -1)
                    throw new Exception(String.Format("Error parsing order definition - no tag: '{0}'", LoadHeaderKeys.Separator.ToString()));
                if (startOut == -1)
                    throw new Exception(String.Format("Error parsing order definition - no tag: '{0}'", LoadHeaderKeys.End.ToString()));
                if (startIn > iSeparator)
                    throw new Exception(String.Format("Error parsing order definition - bad order: '{0}' and '{1}'", LoadHeaderKeys.Begin.ToString(), LoadHeaderKeys.Separator.ToString()));
                if (iSeparator > startOut)
                    throw new Exception(String.Format("Error parsing order definition - bad order: '{0}' and '{1}'", LoadHeaderKeys.Separator.ToString(), LoadHeaderKeys.End.ToString()));

                // The +2 in these offsets skips the '<' and '>' around a tag name, so s1 ends just
                // before <Begin> and s2 starts just after <End> and runs to the end of the
                // template.
                s1 = sTempl.Substring(0, startIn);
                s2 = sTempl.Substring(startOut + LoadHeaderKeys.End.ToString().Length + 2);

                // Global keys are filled only in the header and footer, never in the work block.
                // Replace fills only the first occurrence of a key in each part, so a second
                // <CustomerName> in the header stays as it is.
                Replace(ref s1, GlobalKeys.CustomerName.ToString(), Order.Customer);
                Replace(ref s2, GlobalKeys.CustomerName.ToString(), Order.Customer);
                Replace(ref s1, GlobalKeys.Note.ToString(), Order.Note);
                Replace(ref s2, GlobalKeys.Note.ToString(), Order.Note);
                Replace(ref s1, GlobalKeys.OrderName.ToString(), Order.Name);
                Replace(ref s2, GlobalKeys.OrderName.ToString(), Order.Name);
                // PriceAbbrev must come before Price because Replace matches by prefix. Run first,
                // Price would match "<PriceAbbrev>", take "Abbrev" as its spec and pass
                // "{0Abbrev}" to String.Format, which throws.
                Replace(ref s1, GlobalKeys.PriceAbbrev.ToString(), Order.PriceCurrencyAbbrev);
                Replace(ref s2, GlobalKeys.PriceAbbrev.ToString(), Order.PriceCurrencyAbbrev);
                Replace(ref s1, GlobalKeys.Price.ToString(), Order.PriceAmount);
                Replace(ref s2, GlobalKeys.Price.ToString(), Order.PriceAmount);
                Replace(ref s1, GlobalKeys.UserName.ToString(), Order.UserName);
                Replace(ref s2, GlobalKeys.UserName.ToString(), Order.UserName);
                Replace(ref s1, GlobalKeys.CarName.ToString(), Order.CarName);
                Replace(ref s2, GlobalKeys.CarName.ToString(), Order.CarName);
                Replace(ref s1, GlobalKeys.CarSpz.ToString(), Order.CarSpz);
                Replace(ref s2, GlobalKeys.CarSpz.ToString(), Order.CarSpz);
                Replace(ref s1, GlobalKeys.OrderFrom.ToString(), Order.From.Date);
                Replace(ref s2, GlobalKeys.OrderFrom.ToString(), Order.From.Date);
                Replace(ref s1, GlobalKeys.OrderTo.ToString(), Order.To.Date);
                Replace(ref s2, GlobalKeys.OrderTo.ToString(), Order.To.Date);
                Replace(ref s1, GlobalKeys.Trailer.ToString(), Order.Trailer);
                Replace(ref s2, GlobalKeys.Trailer.ToString(), Order.Trailer);

                t = string.Empty;
                // sPart is the text between <Separator> and <End>, and s is the block between
                // <Begin> and <Separator>. Each length subtracts the tag name plus 2 for its angle
                // brackets.
                sPart = sTempl.Substring(iSeparator + LoadHeaderKeys.Separator.ToString().Length + 2, startOut - iSeparator - LoadHeaderKeys.Separator.ToString().Length - 2);
                s = sTempl.Substring(startIn + LoadHeaderKeys.Begin.ToString().Length + 2, iSeparator - startIn - LoadHeaderKeys.Begin.ToString().Length - 2);

                // Lookup used to turn each work's WorkCode into the name written for the Text key.
                SpedUtils.CWorkTypes CWorkType = new SpedUtils.CWorkTypes(DBCP, L);

                // Works are loaded and stored on the order only when missing, so a later call on
                // the same order reuses the stored list.
                if (Order.Works == null)
                    Order.Works = new OrderWorks(DBCP, L, Order.ID, false);
                foreach (OrderWork ow in Order.Works)
                {
                    // Each work starts again from the unfilled block. Replace reassigns only s0,
                    // so s keeps its placeholders for the next work.
                    string s0 = s;
                    Replace(ref s0, LoadKeys.CountryName.ToString(), ow.Country);
                    Replace(ref s0, LoadKeys.CountryCode.ToString(), ow.CountryCode);
                    Replace(ref s0, LoadKeys.Date.ToString(), ow.Date);
                    Replace(ref s0, LoadKeys.Location.ToString(), ow.Location);
                    Replace(ref s0, LoadKeys.Postcode.ToString(), ow.Postcode);
                    Replace(ref s0, LoadKeys.Text.ToString(), CWorkType.GetName(ow.WorkCode));
                    Replace(ref s0, LoadKeys.City.ToString(), ow.City);
                    Replace(ref s0, LoadKeys.Code.ToString(), ow.Code);
                    Replace(ref s0, LoadKeys.Commodity.ToString(), ow.Commodity);
                    Replace(ref s0, LoadKeys.Note.ToString(), ow.Note);
                    Replace(ref s0, LoadKeys.Street.ToString(), ow.Street);
                    // Values below -1000 are written as empty text. Other values are written with
                    // one decimal, e.g. 4 becomes "4.0", using the decimal mark of the current
                    // culture. Volume and Weight follow the same rule.
                    Replace(ref s0, LoadKeys.Temperature.ToString(), ow.Temperature < -1000 ? string.Empty : string.Format("{0:0.0}", ow.Temperature));
                    Replace(ref s0, LoadKeys.Volume.ToString(), ow.Volume < -1000 ? string.Empty : string.Format("{0:0.0}", ow.Volume));
                    Replace(ref s0, LoadKeys.Weight.ToString(), ow.Weight < -1000 ? string.Empty : string.Format("{0:0.0}", ow.Weight));
                    // Every block is preceded by the separator text. The first separator is cut
                    // off after the loop, so n works give n blocks with n-1 separators between
                    // them.
                    t += sPart + s0;
                }

                // With no works t stays empty and there is no separator to remove.
                if (t.Length > 0)
                    t = t.Substring(sPart.Length);
                return s1 + t + s2;
            }

            /// <summary>
            /// Replaces the first "&lt;key...&gt;" in source with value formatted by String.Format,
            /// using any text between the key and the next '&gt;' as the format spec. Example:
            /// "Total &lt;Price:0.00&gt; EUR" with 12.5: the spec is ":0.00", the format is
            /// "{0:0.00}" and the result is "Total 12.50 EUR". A key that is absent leaves source
            /// unchanged.
            /// </summary>
            private static void Replace(ref string source, string key, object value)
            {
                int index = source.IndexOf("<" + key);
                if (index != -1)
                {
                    // indexEnd is counted from the '<' of the placeholder, not from the start of
                    // source. A '<key' with no later '>' throws.
                    int indexEnd = source.Substring(index).IndexOf('>');
                    if (indexEnd == -1)
                        throw new Exception(String.Format("Error parsing order definition - no end mark: '{0}'", key));
                    // Rebuilds the string from the text before the placeholder, then value
                    // formatted with "{0" plus the spec plus "}", then the text after the '>'.
                    source = source.Substring(0, index) + String.Format("{0" + source.Substring(index + key.Length + 1, indexEnd - key.Length - 1) + "}", value) + source.Substring(index + indexEnd + 1);
                }
            }
        }

        /// <summary>
        /// One inbound order row. Id stays -1 when no row was loaded, and COrdersIn.Find returns
        /// such an instance to mean "not found".
        /// </summary>
        public class COrderIn : CommonObjects.IId
        {
            public int Id;
            public int IdPlant;
            public string Name;
            public string OrderNo;
            public DateTime Stamp;
            public DateTime LastChanged;
            public DateTime DateFrom;
            public DateTime DateTo;
            public int IdCustomer;
            public CCustomer Customer;
            public string Note;
            public double PriceAmount;
            public int PriceCurrencyId;
            public string PriceCurrencyCode;
            public string PriceCurrencyAbbrev;
            public CPriceType.TYPES PriceType;
            public int IdUser;
            public string UserName;
            public string UserCID;
            public int IdUserLastChange;
            public string UserNameLastChange;
            public int Export;
            public int IdRoute;
            public int IdParent;
            public int Part;
            public OrderInfo.FLAGS Flag;
            public int IdOrderOut;
            public int IdCar;
            public int IdCarEt;
            public double VAT;
            public string PriceNote;
            public string CarType;
            public string NameCar;
            public int IdTrasportSystem;
            public int IdCentre;
            public int IdOrderType;
            public int IdOrderShort;
            public OrderInfo.STATUS Status;
            public LocationInfo From;
            public LocationInfo To;
            public string TollCurrencyCode;
            public string TollCurrencyAbbrev;
            public int TollCurrencyId;
            public int TollTypeId;
            public double TollAmount;
            public int PriceCategoryId;
            public string InvoiceNote;
            public int IdMediate;
            public int IdVATBreakdown;
            public int IdHaulier;
            public string SpeditionSpz;
            public int Maturity;
            public int IdMaturity;
            public int IdInvoice;
            public int IdConsignee;
            public int IdConsigneeAddress;
            public string DeleteReason;
            public int IdOrderInLine;
            public int IdOrderOutLine;
            public int IdDeadLineType;
            public int IdHaulierCar;
            public int IdHaulierCarWrap;
            public int IdCarGroup;
            public int IdSpeditionType;
            public bool Visible = true;
            public CCustomer Haulier;
            public CCustomer Consignee;
            public OrderWorks Works;
            public DateTime Received;
            public int IdCarType;
            public string NameExternal;
            public int IdAction;
            public int IdADR;
            public string NoteIntoInvoice;
            public string NoteForInvoice;
            public string Code;
            public double Weight;
            public double Volume;
            public int IdClient;

            /// <summary>
            /// Id -1 marks an empty order. Load also stops at once on a row whose id is -1.
            /// </summary>
            public COrderIn()
            {
                Id = -1;
            }

            public COrderIn(CommonObjects.DB_CP DBCP, Localizer L, int IdOrderIn, CCustomers customers)
                : this(DBCP, L, IdOrderIn, customers, -1)
            {
            }

            public COrderIn(CommonObjects.DB_CP DBCP, Localizer L, int IdOrderIn, CCustomers customers, int iAll)
                : this()
            {
                ETSQLClass sql = new ETSQLClass();
                ETDataReader rd;

                string sQuery = String.Format("exec etuser.Sped_OrderInGet @id = {0}, @id_user_group = {1}, @all = {2}", IdOrderIn, DBCP.UserID, iAll);
                rd = sql.GetDr(DBCP, sQuery, ProcType.OutputTable);
                if (rd.Read())
                {
                    Load(rd, L, customers);
                }
                rd.Close();
            }

            /// <summary>
            /// Reads a row the caller has already advanced the reader to. This constructor neither
            /// moves to the next row nor closes the reader.
            /// </summary>
            public COrderIn(ETDataReader rd, Localizer L, CCustomers customers)
            {
                Load(rd, L, customers);                
            }

            public void Reload(CommonObjects.DB_CP DBCP, Localizer L, CCustomers customers)
            {
                ETDataReader rd;
                ETSQLClass sql = new ETSQLClass();

                string sQuery = String.Format("exec etuser.Sped_OrderInGet @id = {0}, @id_user_group = {1}", Id, DBCP.UserID);
                rd = sql.GetDr(DBCP, sQuery, ProcType.OutputTable);
                rd.Read();
                Load(rd, L, customers);
                rd.Close();
            }

            /// <summary>
            /// Copies one reader row into the fields. Any exception while reading ends loading
            /// silently: fields read before the failure keep their new values, and later fields
            /// keep their earlier ones.
            /// </summary>
            public void Load(ETDataReader rd, Localizer L, CCustomers customers)
            {                
                try
                {
                    Id = rd.GetInt32("id");
                    // A row carrying id -1 is treated as empty, and no other column is read.
                    if (Id == -1)
                        return;
                    Name = rd.GetString("name").Trim();
                    OrderNo = rd.GetString("order_no");
                    // Dates are converted with ToLocalTime, matching COrdersIn, which converts its
                    // date filters with ToUniversalTime before sending them. A value of
                    // Unspecified kind is treated as UTC by ToLocalTime.
                    Stamp = rd.GetDateTime("stamp").ToLocalTime();
                    LastChanged = rd.GetDateTime("last_changed").ToLocalTime();
                    DateFrom = rd.GetDateTime("date_from").ToLocalTime();
                    DateTo = rd.GetDateTime("date_to").ToLocalTime();
                    IdCustomer = rd.GetInt32("id_customer");
                    IdPlant = rd.GetInt32("id_plant");
                    Note = rd.GetString("note");
                    PriceAmount = rd.GetDouble("price_amount");
                    PriceCurrencyId = rd.GetInt32("price_currency_id");
                    PriceCurrencyCode = rd.GetString("price_currency_code");
                    PriceCurrencyAbbrev = rd.GetString("price_currency_abbrev");
                    PriceType = (CPriceType.TYPES)rd.GetInt32("price_type");
                    IdUser = rd.GetInt32("id_user");
                    UserName = rd.GetString("name_user");
                    UserCID = rd.GetString("cid_user");
                    IdUserLastChange = rd.GetInt32("id_user_last_change");
                    UserNameLastChange = rd.GetString("name_last_user");
                    Export = rd.GetInt32("export");
                    IdRoute = rd.GetInt32("id_route");
                    IdParent = rd.GetInt32("id_parent");
                    Part = rd.GetInt32("part");
                    Flag = (OrderInfo.FLAGS)rd.GetInt32("flag");                    
                    IdOrderOut = rd.GetInt32("order_out");
                    IdCar = rd.GetInt32("id_car");
                    VAT = rd.GetDouble("vat");
                    PriceNote = rd.GetString("price_note");
                    CarType = rd.GetString("car_type");                    
                    // The car id and car name columns are read only when a car is assigned, that
                    // is when IdCar is not -1. Otherwise they are set to -1 and an empty name.
                    if (IdCar != -1)
                    {
                        IdCarEt = rd.GetInt32("id_car_et");
                        NameCar = rd.GetString("car_name");
                    }
                    else
                    {
                        IdCarEt = -1;
                        NameCar = string.Empty;
                    }
                    IdCentre = rd.GetInt32("id_centre");
                    IdOrderType = rd.GetInt32("id_order_type");
                    IdTrasportSystem = rd.GetInt32("id_transport_system");
                    IdOrderShort = rd.GetInt32("order_short");
                    Status = (OrderInfo.STATUS)rd.GetInt32("status");
                    From = new LocationInfo(rd, "from", null, L);
                    To = new LocationInfo(rd, "to", null, L);
                    IdMaturity = rd.GetInt32("id_maturity");
                    Maturity = rd.GetInt32("maturity");
                    TollTypeId = rd.GetInt32("toll_type");
                    TollAmount = rd.GetDouble("toll_amount");
                    TollCurrencyId = rd.GetInt32("toll_currency_id");
                    TollCurrencyCode = rd.GetString("toll_currency_code");
                    TollCurrencyAbbrev = rd.GetString("toll_currency_abbrev");
                    PriceCategoryId = rd.GetInt32("price_category_id");
                    InvoiceNote = rd.GetString("invoice_note");
                    IdMediate = rd.GetInt32("id_mediate");
                    IdVATBreakdown = rd.GetInt32("id_VATBreakdown");
                    IdHaulier = rd.GetInt32("id_haulier");
                    SpeditionSpz = rd.GetString("spedition_spz");
                    IdInvoice = rd.GetInt32("id_invoice");
                    IdConsignee = rd.GetInt32("id_consignee");
                    IdConsigneeAddress = rd.GetInt32("id_consignee_address");
                    DeleteReason = rd.GetString("delete_reason");
                    // Stored works and customer links are cleared, so reloading drops objects that
                    // belonged to earlier data. The customer links are filled again only when a
                    // collection is passed; otherwise they stay null until SetCustomers fills
                    // them.
                    Works = null;
                    Customer = null;
                    Haulier = null;
                    Consignee = null;
                    if (customers != null)
                    {
                        Customer = customers.GetById(IdCustomer);
                        Haulier = customers.GetById(IdHaulier);
                        Consignee = customers.GetById(IdConsignee);
                    }
                    IdOrderInLine = rd.GetInt32("id_order_in_line");
                    IdOrderOutLine = rd.GetInt32("id_order_out_line");
                    IdDeadLineType = rd.GetInt32("id_deadlinetype");
                    IdHaulierCar = rd.GetInt32("id_haulier_car");
                    IdHaulierCarWrap = rd.GetInt32("id_haulier_car_wrap");
                    IdCarGroup = rd.GetInt32("id_cargroup");
                    IdSpeditionType = rd.GetInt32("id_spedition_type");
                    Received = rd.GetDateTime("received").ToLocalTime();
                    IdCarType = rd.GetInt32("id_car_type");
                    NameExternal = rd.GetString("name_external");
                    IdAction = rd.GetInt32("id_action");
                    IdADR = rd.GetInt32("id_adr");
                    NoteIntoInvoice = rd.GetString("note_into_invoice");
                    NoteForInvoice = rd.GetString("note_for_invoice");
                    Code = rd.GetString("code");
                    Weight = rd.GetDouble("weight");
                    Volume = rd.GetDouble("volume");
                    IdClient = rd.GetInt32("id_client");
                }
                catch
                {
                }                
            }

            public override string ToString()
            {
                return Name;
            }

            /// <summary>
            /// Returns the order name, a dashed rule on the next line, then the detail text of the
            /// works. Works are loaded with the flag true only when missing; an existing list is
            /// reused whatever flag it was loaded with.
            /// </summary>
            public string Detail(CommonObjects.DB_CP DBCP, Localizer L, CWorkTypes WorkTypes)
            {
                if (Works == null)
                    Works = new OrderWorks(DBCP, L, Id, true);
                string s = String.Format("{0}\r\n---------------\r\n", Name);
                s += Works.Detail(WorkTypes);
                return s;
            }

            /// <summary>
            /// Id exposed through the IId interface.
            /// </summary>
            public int GetId
            {
                get { return Id; }
            }
        }

        /// <summary>
        /// List of inbound orders that also feeds a grid. Columns gives the column layout, and Rows
        /// gives the value for a row index and column name.
        /// </summary>
        public class COrdersIn : List<COrderIn>, IColumnDefinition
        {
            /// <summary>
            /// Registers the known columns by name. The arguments follow the order name, format,
            /// message id, default width and value type, the same order Columns uses when it
            /// rebuilds a definition from cd.Format, cd.IdMsg, cd.Width and cd.ValueType.
            /// </summary>
            public COrdersIn()
            {
                m_iSelected = -1;
                VisibleColumns = null;                
                m_ColumnsAll = new Dictionary<string, CColumnDefinition>();

                m_ColumnsAll.Add("Name", new CColumnDefinition("Name", null, 40211, 75, typeof(String)));
                m_ColumnsAll.Add("Customer", new CColumnDefinition("Customer", null, 40217, 120, typeof(String)));
                m_ColumnsAll.Add("DateFrom", new CColumnDefinition("DateFrom", "dd-MM HH:mm", 31198, 66, typeof(DateTime)));
                m_ColumnsAll.Add("LocationFrom", new CColumnDefinition("LocationFrom", null, 10326, 150, typeof(String)));
                m_ColumnsAll.Add("DateTo", new CColumnDefinition("DateTo", "dd-MM HH:mm", 31199, 66, typeof(DateTime)));
                m_ColumnsAll.Add("LocationTo", new CColumnDefinition("LocationTo", null, 10326, 150, typeof(String)));
                m_ColumnsAll.Add("Price", new CColumnDefinition("Price", "0.00", 40937, 50, typeof(Double)));  
                m_ColumnsAll.Add("UserName", new CColumnDefinition("UserName", null, 40384, 60, typeof(String)));
                m_ColumnsAll.Add("Note", new CColumnDefinition("Note", null, 40139, 100, typeof(String)));
                m_ColumnsAll.Add("DeleteReason", new CColumnDefinition("DeleteReason", null, 43102, 200, typeof(String)));
            }

            public COrdersIn(CommonObjects.DB_CP DBCP, Localizer L, CCustomers customers, int iOrderID, int IdOrderOut)
                : this(DBCP, L, customers, iOrderID, IdOrderOut, 0, -1)                
            {
            }

            public COrdersIn(CommonObjects.DB_CP DBCP, Localizer L, CCustomers customers, int iOrderID, int IdOrderOut, int iAll)
                : this(DBCP, L, customers, iOrderID, IdOrderOut, iAll, -1)
            {
            }

            public COrdersIn(CommonObjects.DB_CP DBCP, Localizer L, CCustomers customers, int iOrderID, int IdOrderOut, int iAll, int IdUser)
                : this( DBCP, L, customers, iOrderID, IdOrderOut, iAll, IdUser, DateTime.MinValue, DateTime.MaxValue)
            {
            }

            /// <summary>
            /// DateTime.MinValue and DateTime.MaxValue mean no lower or upper bound, and the
            /// matching parameter is then left out of the call.
            /// </summary>
            public COrdersIn(CommonObjects.DB_CP DBCP, Localizer L, CCustomers customers, int iOrderID, int IdOrderOut, int iAll, int IdUser, DateTime dtFrom, DateTime dtTo)
                : this(DBCP, L, customers, iOrderID, IdOrderOut, iAll, IdUser, dtFrom, dtTo, -1)                
            {
            }

            public COrdersIn(CommonObjects.DB_CP DBCP, Localizer L, CCustomers customers, int iOrderID, int IdOrderOut, int iAll, int IdUser, DateTime dtFrom, DateTime dtTo, int IdParent)
                : this()
            {
                ETSQLClass sql = new ETSQLClass();
                ETDataReader rd;

                string sQuery = String.Format("exec etuser.Sped_OrderInGet @id = {0}, @order_out = {1}, @all = {2}, @id_user = {3}, @id_user_group = {4}{5}{6}, @id_parent = {7}",
                                                iOrderID, IdOrderOut, iAll, IdUser, DBCP.UserID,
                                                dtFrom != DateTime.MinValue ? String.Format(", @date_from = '{0:yyyyMMdd HH:mm:ss}'", dtFrom.ToUniversalTime()) : string.Empty,
                                                dtTo != DateTime.MaxValue ? String.Format(", @date_to = '{0:yyyyMMdd HH:mm:ss}'", dtTo.ToUniversalTime()) : string.Empty, 
                                                IdParent);
                rd = sql.GetDr(DBCP, sQuery, ProcType.OutputTable);
                while (rd.Read())
                {
                    Add(new COrderIn(rd, L, customers));
                }
                rd.Close();
            }

            /// <summary>
            /// Loads the orders linked to a car through a separate procedure, reading each row the
            /// same way as the list query.
            /// </summary>
            public COrdersIn(CommonObjects.DB_CP DBCP, Localizer L, CCustomers customers, int IdCar)
                : this()
            {
                ETSQLClass sql = new ETSQLClass();
                ETDataReader rd;

                string sQuery = String.Format("exec etuser.Sped_OrderInGetByCar @id_car = {0}, @id_user = {1}", IdCar, DBCP.UserID);
                rd = sql.GetDr(DBCP, sQuery, ProcType.OutputTable);
                while (rd.Read())
                {
                    Add(new COrderIn(rd, L, customers));
                }
                rd.Close();
            }

            /// <summary>
            /// Copies the orders from a grid, and every row's Tag must hold a COrderIn. With boFree
            /// set, only orders whose IdOrderOut is -1 are kept; otherwise all rows are taken in
            /// grid order.
            /// </summary>
            public COrdersIn(DataGridView LV, bool boFree) :
                this()   
            {                
                COrderIn o;
                foreach(DataGridViewRow Item in LV.Rows)
                {
                    o = (COrderIn)Item.Tag;
                    if (!boFree || (boFree && (o.IdOrderOut == -1)))
                        this.Add(o);
                }
            }

            /// <summary>
            /// Looks up only the links that are still null. A call after Load therefore keeps the
            /// objects Load found and tries the missing ones again.
            /// </summary>
            public void SetCustomers(CCustomers customers)
            {
                foreach (COrderIn Item in this)
                {
                    if (Item.Customer == null)
                        Item.Customer = customers.GetById(Item.IdCustomer); 
                    if (Item.Haulier == null)
                        Item.Haulier = customers.GetById(Item.IdHaulier);
                    if (Item.Consignee == null)
                        Item.Consignee = customers.GetById(Item.IdConsignee);
                }
            }

            /// <summary>
            /// Returns a new empty order with Id -1, not null, when no order matches, so callers
            /// test Id rather than null. If ids repeat, the first match wins.
            /// </summary>
            public COrderIn Find(int IdOrder)
            {
                foreach (COrderIn o in this)
                {
                    if (o.Id == IdOrder)
                        return o;
                }
                return new COrderIn();
            }

            /// <summary>
            /// Index of the first order with the given id, or -1 when there is none.
            /// </summary>
            public int GetIndexById(int id)
            {
                for (int i = 0; i < this.Count; i++)
                {
                    if (this[i].Id == id)
                        return i;
                }
                return -1;
            }

            #region IColumnDefinition Members

            /// <summary>
            /// All known column definitions, keyed by column name.
            /// </summary>
            private Dictionary<string, CColumnDefinition> m_ColumnsAll;
            /// <summary>
            /// Saved column settings that fix order, width and visibility. When null, Columns
            /// returns every entry of m_ColumnsAll.
            /// </summary>
            public CColumnSettingsCollection VisibleColumns;
            /// <summary>
            /// Selected row index, -1 for none. It is only stored here.
            /// </summary>
            private int m_iSelected;

            /// <summary>
            /// Builds the columns in the order of VisibleColumns. A known name takes its format,
            /// message id and type from m_ColumnsAll, and its saved width or the default when that
            /// is -1; e.g. a "Price" setting with width -1 gives format "0.00", width 50 and type
            /// Double. An unknown name, such as NameExternal, which Rows can serve, becomes a
            /// string column with the saved text id and width.
            /// </summary>
            public List<CColumnDefinition> Columns
            {
                get
                {
                    List<CColumnDefinition> l = new List<CColumnDefinition>();

                    if (VisibleColumns != null)
                    {
                        CColumnDefinition cd;
                        foreach (CColumnSettings Item in VisibleColumns)
                        {
                            if (m_ColumnsAll.ContainsKey(Item.Name))
                            {
                                cd = m_ColumnsAll[Item.Name];
                                // The getter also writes the definition's message id back into the
                                // setting object.
                                Item.IdText = cd.IdMsg;
                                l.Add(new CColumnDefinition(Item.Name, cd.Format, cd.IdMsg, Item.Width == -1 ? cd.Width : Item.Width, cd.ValueType));
                            }
                            else
                            {
                                l.Add(new CColumnDefinition(Item.Name, null, Item.IdText, Item.Width, typeof(String)));
                            }

                            // A hidden setting still adds a column, only flagged Visible false, so
                            // the columns keep the order of the settings.
                            if (!Item.Visible)
                            {
                                l[l.Count-1].Visible = false;
                            }
                        }
                    }
                    else
                    {
                        // Without saved settings, the stored definition objects are returned
                        // themselves, not copies.
                        foreach (KeyValuePair<string, CColumnDefinition> cd in m_ColumnsAll)
                        {
                            l.Add(cd.Value);
                        }
                    }

                    return l;
                }
            }

            /// <summary>
            /// Returns the cell value for row i and column name. RowColor and RowBold give row
            /// styling, and unknown names give null. Any exception, such as an index out of range
            /// or a null From or To, returns a fixed text string instead of a value.
            /// </summary>
            public object Rows(int i, string name)
            {
                try
                {
                    switch (name)
                    {
                        case "RowColor":
                            // Deleted is tested first, so a row that is both deleted and not
                            // visible gets the light gray pair.
                            if ((this[i].Flag & OrderInfo.FLAGS.Deleted) != 0)
                                return new Color[] { Color.Black, Color.LightGray };
                            else if ((this[i].Flag & OrderInfo.FLAGS.NotVisible) != 0)
                                return new Color[] { Color.Black, Color.Linen };
                            else
                                return null;                           
                        case "RowBold":
                            // Rows flagged Template are shown bold.
                            return ((this[i].Flag & OrderInfo.FLAGS.Template) != 0);
                        case "Name":
                            return this[i].Name;            
                        case "DateFrom":
                            return this[i].DateFrom;
                        case "LocationFrom":
                            return this[i].From.NameCountry;
                        case "DateTo":
                            return this[i].DateTo;
                        case "LocationTo":
                            return this[i].To.NameCountry;
                        case "Customer":
                            // Customer is null when no collection resolved it, and the cell is
                            // then empty.
                            return this[i].Customer == null ? null : this[i].Customer.Name;                      
                        case "Price":
                            return this[i].PriceAmount;
                        case "Note":
                            return this[i].Note;
                        case "UserName":
                            return this[i].UserName;
                        case "DeleteReason":
                            return this[i].DeleteReason;
                        case "NameExternal":
                            return this[i].NameExternal;
                        default:
                            return null;                                  
                    }
                }
                catch (Exception)
                {
                    return "Výjimka";
                }
            }

            public int RowCountAll
            {
                get { return this.Count; }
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
            /// Acts as both getter and setter. A non-null b must be a bool and sets the order's
            /// Visible flag; in either case the current flag is returned.
            /// </summary>
            public bool RowVisible(int i, object b)
            {
                if (b != null)
                    this[i].Visible = (bool)b;
                return this[i].Visible;
            }

            #endregion

            #region IId Members

            /// <summary>
            /// Id of the order at index i, for the IId members.
            /// </summary>
            public int Id(int i)
            {
                return this[i].Id;
            }

            #endregion
        }

        public partial class CCustomer : CommonObjects.IId
        {
            public int Id;
            public string Name;
            public string Ic;
            public string Dic;
            public string IdExternal;
            public int IdRestriction;
            public string Restriction;
            public string RestrictionExternal;
            public string RestrictionNote;
            public string Relation;
            public int IdLocation;
            public string Location;
            public string City;
            public string Street;
            public string PostCode;
            public int Flag;
            public int IdCountry;
            public ColorInfo RestrictionColor;
            public double Debt;
            public double Credit;
            public int IdCreditCurrency;
            public bool Visible = true;

            public CCustomer()
            {
            }

            /// <summary>
            /// Loads one customer by id and throws "Record not found" when the procedure returns no
            /// row.
            /// </summary>
            public CCustomer(CommonObjects.DB_CP DBCP, Localizer L, int IdCustomer)
            {
                ETSQLClass sql = new ETSQLClass();
                ETDataReader rd;

                String sQr = String.Format("execute ETUser.Sped_CustomerGetData @id = {0}", IdCustomer);

                rd = sql.GetDr(DBCP, sQr, ProcType.OutputTable);

                if (rd.Read())
                {
                    Load(rd, L);
                }
                else
                    throw new Exception("Record not found");

                rd.Close();
            }

            /// <summary>
            /// Fills the fields from a row the caller has already read.
            /// </summary>
            public CCustomer(ETDataReader rd, Localizer L)
            {
                Load(rd, L);                
            }
        }
    }
}

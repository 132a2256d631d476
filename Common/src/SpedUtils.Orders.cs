/*
 * Holds and loads shipping orders: OrderInfo is one order filled from a database row, and Orders
 * is a list of them that a grid reads through column definitions. Data comes in through stored
 * procedures read by ETDataReader, and each row goes through OrderInfo.Load(rd, prefix, L), so a
 * new column has to be read there whichever entry point is used. The list-valued fields of an
 * order arrive as pipe-separated id strings and are turned into readable names only when asked
 * for, then cached on the order. Status is a bit set that Detail and IsInTerminal test to decide
 * what text to show and whether the order counts as being in a terminal. The grid part gets column
 * layout from Columns, cell values from Rows(i, name), and keeps its selected row and per-order
 * visibility in the list and its items.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.OleDb;
using Common;
using System.Windows.Forms;
using System.Linq;
using static Common.CommonObjects;

namespace Common
{
    public partial class SpedUtils
    {
        /// <summary>
        /// One order; ID of -1 means the object was not loaded or a search found nothing.
        /// </summary>
        public class OrderInfo : CommonObjects.IId
        {
            #region variables
            /// <summary>
            /// Set to -1 by the parameterless constructor; Load(rd) stops early when the row
            /// carries -1 here.
            /// </summary>
            public int ID;
            public int RouteID;
            public int CarID;
            public int CarIDET;
            public int CustomerID;
            public int UserID;
            public int PriceCurrencyID;
            public int IdOrderShort;
            public int IdCentre;
            public int IdDriver;
            public int IdDriver2;
            /// <summary>
            /// IsInTerminal compares this with 0 and 1 together with the BiancoUploaded_2048 status
            /// bit.
            /// </summary>
            public int OrderVersion;
            public int IdOrderOutLine;
            public int IdHaulier;
            public int IdHaulierCar;
            public int IdHaulierCarWrap;
            public int IdSpeditionType;
            public int IdCarType;
            public int IdUserLastChange;
            public int IdTrailer;
            /// <summary>
            /// IsInTerminal tests this for the value 1.
            /// </summary>
            public int Sending;
            /// <summary>
            /// Matched by Orders.FindAssignedOrder; Copy does not carry it over.
            /// </summary>
            public int OrderTerm;

            public DateTime Stamp;
            public DateTime LastChanged;
            public double PriceAmount;
            public double DistancePlanned;
            public double DistancePlannedLoaded;
            public double DistancePlannedUnloaded;

            /// <summary>
            /// Bit set of STATUS values stored as one int in the status column.
            /// </summary>
            public STATUS Status;
        	public DBStatus DBStatus;
            public FLAGS Flag;

            public string Name;
            public string Note;
            public string CarName;
            public string CarSpz;
            public string Customer;
            public string Route;
            public string UserName;
            public string UserCID;
            public string PriceCurrencyCode;
            public string PriceCurrencyAbbrev;
            public string PrinevoOrder;
            public string Trailer;
            public string SpeditionSpz;
            public string SkupinaNazev;
            public string UserNameLastChange;

            public LocationInfo From;
            public LocationInfo To;
            /// <summary>
            /// Stays null after Load; Detail fills it on first use, and Copy either copies it or
            /// gives an empty OrderWorks.
            /// </summary>
            public OrderWorks Works;

            public CPriceType.TYPES PriceType;
            public ITIType ItiType;
            public string PriceNote;

            /// <summary>
            /// Pipe-separated ids from the row; this and the similar fields below are only parsed
            /// by the matching name methods.
            /// </summary>
            private string CustomersId;
            /// <summary>
            /// Cached result of Customers; null means not built yet, and an empty string is a valid
            /// built result.
            /// </summary>
            private string m_Customers = null;
            private string ActionsId;
            private string m_Actions = null;
            private string CentresId;
            private string m_Centres = null;
            private string TSsId;
            private string m_TSs = null;
            private string CGsId;
            private string m_CGs = null;
            private string AdrsId;
            private string m_Adrs = null;
            public double Weight;
            public string NamesExternal;
            /// <summary>
            /// DateTime.MinValue when the column is NULL; Detail prints this value as the deadline
            /// of a waiting order.
            /// </summary>
            public DateTime PostponeSending;
            public DateTime DateSending;
            public string DVLNote;

            /// <summary>
            /// Grid visibility only: it starts true, is not read from the database, and is changed
            /// through Orders.RowVisible.
            /// </summary>
            public bool Visible = true; 
            #endregion

            /// <summary>
            /// Powers of two, so several flags can be combined in the single int read from the flag
            /// column.
            /// </summary>
            public enum FLAGS
            {
                None = 0,
                NotVisible = 1,
                Template = 2,
                Spedition = 4,
                Deleted = 8,
                MultipleOrder = 16,
                RouteOnly = 32,
                Closed = 256,
                PrinevoActive = 65536,
                PrinevoAccepted = 131072,
                PrinevoRejected = 262144,
                HeliosGreenOrder = 1048576,
                TorlaNixOrder = 2097152,
                HeliosOrangeOrder = 4194304,
                TorlaNixOrderManuallySend = 8388608
            }

            /// <summary>
            /// Bit values combined in one int; None is the only negative member.
            /// </summary>
            public enum STATUS
            {
                /// <summary>
                /// As an int, -1 has every bit set, so a bit test such as (Status &amp; X) != 0
                /// finds every flag on in a None value.
                /// </summary>
                None = -1,
                ToSend = 0x0000,
                SentOK_1 = 0x0001,
                TermOK_2 = 0x0002,
                Accepted_4 = 0x0004,
                Rejected_8 = 0x0008,
                BiancoNew_16 = 0x0010,
                ZPVB_32 = 0x0020,
                ZPVE_64 = 0x0040,
                CancelKA_128 = 0x0080,
                CancelTerm_256 = 0x0100,
                Repeated_512 = 0x0200,
                ForceEnd_1024 = 0x0400,
                BiancoUploaded_2048 = 0x0800,
                ZPVGen_4096 = 0x1000,
                ZPVExport_8192 = 0x2000,
                OrderEnd_16384 = 0x4000,
                OrderExport_32768 = 0x8000,
                StazkaBianco_524288 = 0x80000,
                DayRecord_1048576 = 0x100000,
                WaitingOrder_2097152 = 0x200000,
                DifferentTerminalVersion_4194304 = 0x400000,
                ManualStartStop_8388608 = 0x800000
            }

            /// <summary>
            /// Leaves ID at -1 so an order that nothing is loaded into still reads as not found.
            /// </summary>
            public OrderInfo()
            {
                ID = -1;
                m_Customers = null;
            }

            /// <summary>
            /// Builds a lightweight order with only ID and Name; all other fields keep their
            /// defaults.
            /// </summary>
            public OrderInfo(int id, string name)
            {
                ID = id;
                Name = name;
                Works = null;
            }

            public OrderInfo(DB_CP DBCP, Localizer L, int Id)
                : this(DBCP, L, Id, -1)
            { }

            /// <summary>
            /// Chains to the parameterless constructor first so ID is -1 if the procedure returns
            /// no row.
            /// </summary>
            public OrderInfo(DB_CP DBCP, Localizer L, int Id, int iFilter)
                : this()
            {
                Load(DBCP, L, Id, iFilter);
            }

            /// <summary>
            /// Unlike the DB constructors, this does not set ID to -1 first, so the fields come
            /// entirely from the current row of rd.
            /// </summary>
            public OrderInfo(ETDataReader rd, string prefix, Localizer L)
            {
                Load(rd, prefix, L);
            }

            public OrderInfo(ETDataReader rd, Localizer L)
            {
                Load(rd, string.Empty, L);
            }

            /// <summary>
            /// Returns null when the route result has no itinerary row; otherwise takes id_iti from
            /// the first row only and loads the full order in a second call.
            /// </summary>
            static public OrderInfo FromRouteResult(DB_CP DBCP, Localizer L, int IdRouteResult)
            {
                string sql = string.Format("execute ETUser.GetItiByRoute @id_route_result={0}", IdRouteResult);

                ETSQLClass bsc = new ETSQLClass();
                ETDataReader rd = bsc.GetDr(DBCP, sql, ProcType.OutputTable);

                int i=-1;
                // Read only the first row; any further rows are ignored.
                if (rd.HasRows)
                {
                    rd.Read();
                    i = rd.GetInt32("id_iti");
                }
                rd.Close();

                // -1 stays when there was no row, which is the only case that returns null.
                if (i != -1)
                {
                    return new OrderInfo(DBCP, L, i);
                }

                return null;
            }

            /// <summary>
            /// Loads the same ID again with filter -1, overwriting the fields that Load(rd) sets.
            /// </summary>
            public void Reload(DB_CP DBCP, Localizer L)
            {
                Load(DBCP, L, ID, -1);
            }

            /// <summary>
            /// Loads one order through Sped_OrderGet for the current user; when no row comes back,
            /// the fields are left as they were.
            /// </summary>
            public void Load(DB_CP DBCP, Localizer L, int Id, int iFilter)
            {
                ETDataReader rd;
                ETSQLClass bsc = new ETSQLClass();
                string sql = string.Format("exec etuser.Sped_OrderGet @id = {0}, @id_user = {1}, @id_filter = {2}", Id, DBCP.UserID, iFilter);

                rd = bsc.GetDr(DBCP, sql, ProcType.OutputTable);
                // Only the first row is used even if the procedure returns more.
                if (rd.Read())
                {
                    Load(rd, string.Empty, L);
                }
                rd.Close();
            }

            /// <summary>
            /// Maps one row to the fields; prefix is put before each column name so a joined result
            /// set can hold an order under prefixed columns.
            /// </summary>
            public void Load(ETDataReader rd, string prefix, Localizer L)
            {
                ID = rd.GetInt32(prefix + "id");
                // A row with id -1 leaves every other field unchanged, including Works and the id
                // strings.
                if (ID == -1) { return; }

                RouteID = rd.GetInt32(prefix + "id_route");
                Route = rd.GetString(prefix + "route");
                CarID = rd.GetInt32(prefix + "id_car");
                CarIDET = rd.GetInt32(prefix + "id_car_et");
                CarName = rd.GetString(prefix + "name_car");
                // Trim is applied to the plate, group name and order name, but not to the other
                // strings.
                CarSpz = rd.GetString(prefix + "spz_car").Trim();
                SkupinaNazev = rd.GetString(prefix + "sk_nazev").Trim();
                Name = rd.GetString(prefix + "name").Trim();
                Note = rd.GetString(prefix + "note");
                CustomerID = rd.GetInt32(prefix + "id_customer");
                CustomersId = rd.GetString(prefix + "id_customers");
                ActionsId = rd.GetString(prefix + "id_actions");
                CentresId = rd.GetString(prefix + "id_centres");
                TSsId = rd.GetString(prefix + "id_transportsystems");
                CGsId = rd.GetString(prefix + "id_cargroups");
                AdrsId = rd.GetString(prefix + "id_adrs");
                Weight = rd.GetDouble(prefix + "weight");
                NamesExternal = rd.GetString(prefix + "names_external");
                Customer = rd.GetString(prefix + "customer");
                PriceAmount = rd.GetDouble(prefix + "price_amount");
                PriceCurrencyID = rd.GetInt32(prefix + "price_currency_id");
                PriceCurrencyCode = rd.GetString(prefix + "price_currency_code");
                PriceCurrencyAbbrev = rd.GetString(prefix + "price_currency_abbrev");

                // The ints are cast to enums without range checks, so unknown values are kept as
                // plain numbers.
                PriceType = (CPriceType.TYPES)rd.GetInt32(prefix + "price_type");
                PriceNote = rd.GetString(prefix + "price_note");
                Flag = (FLAGS)rd.GetInt32(prefix + "flag");
                OrderTerm = rd.GetInt32(prefix + "order_term");
                IdOrderShort = rd.GetInt32(prefix + "order_short");
                OrderVersion = rd.GetInt32(prefix + "order_version");
                Status = (STATUS)rd.GetInt32(prefix + "status");
                PrinevoOrder = rd.GetString(prefix + "prinevo_order");
                Trailer = rd.GetString(prefix + "trailer");
                IdCentre = rd.GetInt32(prefix + "id_centre");
                IdDriver = rd.GetInt32(prefix + "id_driver");
                IdDriver2 = rd.GetInt32(prefix + "id_driver2");
                // Both locations read their own columns from the same row, told apart by the
                // "from" and "to" names together with prefix.
                From = new LocationInfo(rd, "from", prefix, L);
                To = new LocationInfo(rd, "to", prefix, L);
                // Clears Works so stale work items are not kept after a reload; Detail loads them
                // again on demand.
                Works = null;
                IdOrderOutLine = rd.GetInt32(prefix + "id_order_out_line");
                IdHaulier = rd.GetInt32(prefix + "id_haulier");
                IdHaulierCar = rd.GetInt32(prefix + "id_haulier_car");
                IdHaulierCarWrap = rd.GetInt32(prefix + "id_haulier_car_wrap");
                SpeditionSpz = rd.GetString(prefix + "spedition_spz");
                IdSpeditionType = rd.GetInt32(prefix + "id_spedition_type");
                IdCarType = rd.GetInt32(prefix + "id_car_type");
                IdTrailer = rd.GetInt32(prefix + "id_trailer");
                Sending = rd.GetInt32(prefix + "sending");
                UserID = rd.GetInt32(prefix + "id_user");
                UserName = rd.GetString(prefix + "name_user");
                UserCID = rd.GetString(prefix + "cid_user");
                // DateTime.ToLocalTime treats a value of unspecified kind as UTC, so these columns
                // are shifted to local time.
                Stamp = rd.GetDateTime(prefix + "stamp").ToLocalTime();
                IdUserLastChange = rd.GetInt32(prefix + "id_user_last_change");
                UserNameLastChange = rd.GetString(prefix + "name_last_user");
                LastChanged = rd.GetDateTime(prefix + "last_changed").ToLocalTime();

                // NULL dates become DateTime.MinValue instead of throwing, and that value is what
                // callers see as not set.
                if (!rd.IsDBNull(prefix + "postpone_sending"))
                {
                    PostponeSending = rd.GetDateTime(prefix + "postpone_sending").ToLocalTime();
                }
                else
                {
                    PostponeSending = DateTime.MinValue;
                }

                if (!rd.IsDBNull(prefix + "date_sending"))
                {
                    DateSending = rd.GetDateTime(prefix + "date_sending").ToLocalTime();
                }
                else
                {
                    DateSending = DateTime.MinValue;
                }

                DVLNote = rd.GetString(prefix + "DVL_note");

                DistancePlanned = rd.GetDouble(prefix + "distance_planned");
                DistancePlannedLoaded = rd.GetDouble(prefix + "distance_planned_loaded");
                DistancePlannedUnloaded = rd.GetDouble(prefix + "distance_planned_unloaded");
            }


            /// <summary>
            /// Vrací kopii objednávky.
            /// </summary>
            public OrderInfo Copy(bool boCopyWork)
            {
                // Fields not assigned below, such as Stamp, LastChanged, OrderTerm, Sending,
                // Weight, the distances and the id strings, keep the defaults of the parameterless
                // constructor.
                OrderInfo Order = new OrderInfo();

                Order.CarID = CarID;
                Order.CarIDET = CarIDET;
                Order.CarName = CarName;
                Order.CarSpz = CarSpz;
                Order.Customer = Customer;
                Order.CustomerID = CustomerID;
                Order.Flag = Flag;
                // From and To are assigned, not rebuilt, so the copy holds the same LocationInfo
                // values as the source.
                Order.From = From;
                Order.ID = ID;
                Order.IdCarType = IdCarType;
                Order.IdCentre = IdCentre;
                Order.IdTrailer = IdTrailer;
                Order.IdDriver = IdDriver;
                Order.IdDriver2 = IdDriver2;
                Order.IdHaulier = IdHaulier;
                Order.IdHaulierCar = IdHaulierCar;
                Order.IdHaulierCarWrap = IdHaulierCarWrap;
                Order.IdOrderOutLine = IdOrderOutLine;
                Order.IdOrderShort = IdOrderShort;
                Order.IdSpeditionType = IdSpeditionType;
                Order.PrinevoOrder = PrinevoOrder;
                Order.Name = Name;
                Order.Note = Note;
                Order.OrderVersion = OrderVersion;
                Order.PriceAmount = PriceAmount;
                Order.PriceCurrencyAbbrev = PriceCurrencyAbbrev;
                Order.PriceCurrencyCode = PriceCurrencyCode;
                Order.PriceCurrencyID = PriceCurrencyID;
                Order.PriceType = PriceType;
                Order.Route = Route;
                Order.RouteID = RouteID;
                Order.SpeditionSpz = SpeditionSpz;
                Order.Status = Status;
                Order.To = To;
                Order.Trailer = Trailer;
                Order.UserCID = UserCID;
                Order.UserID = UserID;
                Order.UserName = UserName;
                Order.Visible = Visible;
                // With boCopyWork true, Works must already be set, because Works.Copy() is called
                // on it directly.
                if (boCopyWork)
                {
                    Order.Works = Works.Copy();
                }
                else
                {
                    Order.Works = new OrderWorks();
                }
                return Order;
            }

            public void SaveStatus(DB_CP DBCP)
            {
                ETSQLClass bsc = new ETSQLClass();
                // Sends only ID, the Status bits as an int, IdOrderShort and the current user id;
                // no other field is saved.
                string sql = string.Format("execute Sped_OrderUpdateMulti @id = {0}, @status_new = {1}, @order_short = {2}, @id_user = {3}", ID, (int)Status, IdOrderShort, DBCP.UserID);

                bsc.Exec(DBCP, sql, ProcType.None);
            }

            public override string ToString()
            {
                return Name;
            }

            /// <summary>
            /// Vrací detail objednávky.
            /// </summary>
            public string Detail(DB_CP DBCP, Localizer L, SpedUtils.CWorkTypes WorkTypes)
            {
                // Loads the work items on first use and keeps them on the order for later calls.
                if (Works == null)
                {
                    Works = new OrderWorks(DBCP, L, ID, false);
                }

                string s = string.Format("{0}\r\n---------------\r\n", Name);
                s += Works.Detail(WorkTypes);

                // Example: Status = WaitingOrder_2097152 | BiancoUploaded_2048 goes into the inner
                // else and appends text 43353 with PostponeSending formatted as dd.MM.yyyy HH:mm.
                if ((Status & OrderInfo.STATUS.WaitingOrder_2097152) != 0)
                {
                    // Without the BiancoUploaded_2048 bit, text 43344 is used instead.
                    if ((Status & OrderInfo.STATUS.BiancoUploaded_2048) == 0)
                    {
                        s += string.Format("\r\n{0} {1:dd.MM.yyyy HH:mm}\r\n", L.GetString(43344, "odesilani objednavky, cekani na pripojeni terminalu,\r\nnejdele do"), PostponeSending);
                    }
                    else
                    {
                        s += string.Format("\r\n{0} {1:dd.MM.yyyy HH:mm}\r\n", L.GetString(43353, "odesilani dohravky, cekani na pripojeni terminalu,\r\nnejdele do"), PostponeSending);
                    }
                }
                return s;
            }

            /// <summary>
            /// je to objednavka v terminalu?
            /// </summary>
            static public bool IsInTerminal(OrderInfo order)
            {
                // Returns false for a null order; otherwise the order counts as in the terminal if
                // any of the clauses below holds.
                bool boRet = false;
                if (order == null) return false;
                // Each of the first five clauses needs its own bit set while ZPVE_64 and
                // OrderEnd_16384 are both clear; e.g. TermOK_2 | ZPVE_64 is 0x42, masked with
                // 0x4042 gives 0x42, not 0x2, so that clause is false. In effect the last clause
                // is true whenever OrderVersion > 0 without BiancoUploaded_2048 or OrderVersion >
                // 1 with it, and it does not look at ZPVE_64 or OrderEnd_16384. For STATUS.None
                // (-1) the first five fail, so OrderVersion must be above 1.
                if ((order.Status & (OrderInfo.STATUS.TermOK_2 | OrderInfo.STATUS.ZPVE_64 | OrderInfo.STATUS.OrderEnd_16384)) == OrderInfo.STATUS.TermOK_2 ||
                    (order.Status & (OrderInfo.STATUS.Accepted_4 | OrderInfo.STATUS.ZPVE_64 | OrderInfo.STATUS.OrderEnd_16384)) == OrderInfo.STATUS.Accepted_4 ||
                    (order.Status & (OrderInfo.STATUS.ZPVB_32 | OrderInfo.STATUS.ZPVE_64 | OrderInfo.STATUS.OrderEnd_16384)) == OrderInfo.STATUS.ZPVB_32 ||
                    (order.Status & (OrderInfo.STATUS.DayRecord_1048576 | OrderInfo.STATUS.ZPVE_64 | OrderInfo.STATUS.OrderEnd_16384)) == OrderInfo.STATUS.DayRecord_1048576 ||
                    (order.Status & (OrderInfo.STATUS.BiancoNew_16 | OrderInfo.STATUS.ZPVE_64 | OrderInfo.STATUS.OrderEnd_16384)) == OrderInfo.STATUS.BiancoNew_16 ||
                    ((order.Sending == 1 &&
                        (
                        (order.OrderVersion > 0 && (order.Status & OrderInfo.STATUS.BiancoUploaded_2048) != OrderInfo.STATUS.BiancoUploaded_2048)
                            ||
                        (order.OrderVersion > 1 && (order.Status & OrderInfo.STATUS.BiancoUploaded_2048) == OrderInfo.STATUS.BiancoUploaded_2048)
                        ))
                                                    ||
                        ((order.OrderVersion > 0 && (order.Status & OrderInfo.STATUS.BiancoUploaded_2048) != OrderInfo.STATUS.BiancoUploaded_2048)
                            ||
                        (order.OrderVersion > 1 && (order.Status & OrderInfo.STATUS.BiancoUploaded_2048) == OrderInfo.STATUS.BiancoUploaded_2048)
                        )))
                {
                    boRet = true;
                }
                return boRet;
            }

            /// <summary>
            /// Builds "; "-joined customer names from the pipe-separated ids and caches them; once
            /// cached, later calls return the cache and ignore the list they are given.
            /// </summary>
            public string Customers(CCustomers CustomerList)
            {
                if (m_Customers == null)
                {
                    // With no list, the single Customer name is returned and nothing is cached, so
                    // a later call with a list still builds the full text.
                    if (CustomerList == null)
                    {
                        return Customer;
                    }

                    // Example: ids "12|x|7" give "name of 12; name of 7"; "x" fails to parse and
                    // is skipped, and an empty id string gives "".
                    m_Customers = "";
                    string[] Ids = CustomersId.Split(new char[] { '|' });
                    int Id;

                    foreach (string s in Ids)
                    {
                        // Any failure for one id, whether a bad number, a failing lookup or a null
                        // result, skips just that id.
                        try
                        {
                            Id = int.Parse(s);
                            m_Customers += 
                                (m_Customers.Length > 0 ? "; " : string.Empty) + 
                                CustomerList.Find(Id).Name;
                        }
                        catch { }
                    }
                }

                return m_Customers;
            }

            /// <summary>
            /// Same pattern as Customers but uses each item's ToString and has no null-list
            /// fallback: with a null list every lookup fails in the try, and "" is cached.
            /// </summary>
            public string Actions(SpedUtils.CActions List)
            {
                if (m_Actions == null)
                {
                    m_Actions = "";
                    string[] Ids = ActionsId.Split(new char[] { '|' });
                    int Id;

                    foreach (string s in Ids)
                    {
                        try
                        {
                            Id = int.Parse(s);
                            m_Actions +=
                                (m_Actions.Length > 0 ? "; " : string.Empty) +
                                List.Find(Id).ToString();
                        }
                        catch { }
                    }
                }

                return m_Actions;
            }

            /// <summary>
            /// Same lazy, cached, "; "-joined lookup as Actions, over the centre ids.
            /// </summary>
            public string Centres(SpedUtils.CCentres List)
            {
                if (m_Centres == null)
                {
                    m_Centres = "";
                    string[] Ids = CentresId.Split(new char[] { '|' });
                    int Id;

                    foreach (string s in Ids)
                    {
                        try
                        {
                            Id = int.Parse(s);
                            m_Centres +=
                                (m_Centres.Length > 0 ? "; " : string.Empty) +
                                List.Find(Id).ToString();
                        }
                        catch
                        {
                        }
                    }
                }

                return m_Centres;
            }

            /// <summary>
            /// Same lazy, cached, "; "-joined lookup as Actions, over the transport system ids.
            /// </summary>
            public string TSs(SpedUtils.CTransportSystems List)
            {
                if (m_TSs == null)
                {
                    m_TSs = "";
                    string[] Ids = TSsId.Split(new char[] { '|' });
                    int Id;

                    foreach (string s in Ids)
                    {
                        try
                        {
                            Id = int.Parse(s);
                            m_TSs +=
                                (m_TSs.Length > 0 ? "; " : string.Empty) +
                                List.Find(Id).ToString();
                        }
                        catch { }
                    }
                }

                return m_TSs;
            }

            /// <summary>
            /// Same lazy, cached, "; "-joined lookup as Actions, over the car group ids.
            /// </summary>
            public string CGs(SpedUtils.CCarGroups List)
            {
                if (m_CGs == null)
                {
                    m_CGs = "";
                    string[] Ids = CGsId.Split(new char[] { '|' });
                    int Id;

                    foreach (string s in Ids)
                    {
                        try
                        {
                            Id = int.Parse(s);
                            m_CGs +=
                                (m_CGs.Length > 0 ? "; " : string.Empty) +
                                List.Find(Id).ToString();
                        }
                        catch { }
                    }
                }

                return m_CGs;
            }

            /// <summary>
            /// Same lazy, cached, "; "-joined lookup as Actions, over the ids stored in AdrsId.
            /// </summary>
            public string Adrs(SpedUtils.CADRs List)
            {
                if (m_Adrs == null)
                {
                    m_Adrs = "";
                    string[] Ids = AdrsId.Split(new char[] { '|' });
                    int Id;

                    foreach (string s in Ids)
                    {
                        try
                        {
                            Id = int.Parse(s);
                            m_Adrs +=
                                (m_Adrs.Length > 0 ? "; " : string.Empty) +
                                List.Find(Id).ToString();
                        }
                        catch { }
                    }
                }

                return m_Adrs;
            }

            #region IId Members

            /// <summary>
            /// Gives the interface the same value as ID, including -1 for an empty order.
            /// </summary>
            public int GetId
            {
                get
                {
                    return ID;
                }
            }

            #endregion
        }

        /// <summary>
        /// List of orders that also gives a grid its columns, cell values, selected row and row
        /// visibility.
        /// </summary>
        public class Orders : List<OrderInfo>, Common.Forms.GridFilter.IColumnDefinition
        {
            #region variables
            /// <summary>
            /// Selected grid row index; both loaders reset it to -1.
            /// </summary>
            private int m_iSelected;
            /// <summary>
            /// Passed to OrderInfo.Customers for the "customer" column; only the Orders(customers)
            /// constructor sets it, otherwise that column shows each order's single Customer.
            /// </summary>
            private SpedUtils.CCustomers m_Customers;
            public CColumnSettingsCollection VisibleColumns = null;
            /// <summary>
            /// Every known column, keyed by the same names that Rows switches on; each entry holds
            /// name, display format, text id, default width and value type.
            /// </summary>
            readonly Dictionary<string, Common.Forms.GridFilter.CColumnDefinition> m_ColumnsAll;
            #endregion

            public Orders()
                : base()
            {
                // Every constructor chains here, so the column table exists before any load.
                m_ColumnsAll = new Dictionary<string, Common.Forms.GridFilter.CColumnDefinition>();
                m_ColumnsAll.Add("order", new Common.Forms.GridFilter.CColumnDefinition("order", null, 10301, 60, typeof(Int32)));
                m_ColumnsAll.Add("name", new Common.Forms.GridFilter.CColumnDefinition("name", null, 10304, 80, typeof(string)));
                m_ColumnsAll.Add("date_from", new Common.Forms.GridFilter.CColumnDefinition("date_from", "dd-MM HH:mm", 40137, 70, typeof(DateTime)));
                m_ColumnsAll.Add("date_to", new Common.Forms.GridFilter.CColumnDefinition("date_to", "dd-MM HH:mm", 40138, 70, typeof(DateTime)));
                m_ColumnsAll.Add("customer", new Common.Forms.GridFilter.CColumnDefinition("customer", null, 40217, 160, typeof(string)));
                m_ColumnsAll.Add("note", new Common.Forms.GridFilter.CColumnDefinition("note", null, 10313, 200, typeof(string)));
                m_ColumnsAll.Add("user_name", new Common.Forms.GridFilter.CColumnDefinition("user_name", null, 40384, 80, typeof(string)));
                // Width 0 and text id -1; Rows always returns false for this column.
                m_ColumnsAll.Add("select", new Common.Forms.GridFilter.CColumnDefinition("select", null, -1, 0, typeof(CheckBox)));
                m_ColumnsAll.Add("carname", new Common.Forms.GridFilter.CColumnDefinition("carname", null, 40218, 80, typeof(string)));
                m_ColumnsAll.Add("locationfrom", new Common.Forms.GridFilter.CColumnDefinition("locationfrom", null, 40212, 80, typeof(string)));
                m_ColumnsAll.Add("datefrom", new Common.Forms.GridFilter.CColumnDefinition("datefrom", "dd-MM HH:mm", 40215, 80, typeof(DateTime)));
                m_ColumnsAll.Add("locationto", new Common.Forms.GridFilter.CColumnDefinition("locationto", null, 40213, 80, typeof(string)));
                m_ColumnsAll.Add("dateto", new Common.Forms.GridFilter.CColumnDefinition("dateto", "dd-MM HH:mm", 40215, 80, typeof(DateTime)));
            }


            /// <summary>
            /// Only sets the customer list; the orders are added by the caller.
            /// </summary>
            public Orders(SpedUtils.CCustomers customers): this()
            {
                m_Customers = customers;
            }

            public Orders(DB_CP DBCP, Localizer L, int iFilter, int iOrderID): this(DBCP, L, iFilter, iOrderID, 0)
            { }

            /// <summary>
            /// Fills the list at construction time; the shorter overload passes All = 0.
            /// </summary>
            public Orders(DB_CP DBCP, Localizer L, int iFilter, int iOrderID, int All): this()
            {
                Load(DBCP, L, iFilter, iOrderID, All);
            }

            public Orders(DB_CP DBCP, Localizer L, int IdCar): this()
            {
                LoadByCar(DBCP, L, IdCar);
            }


            /// <summary>
            /// Builds a new list of copied orders; the copy gets no customer list and no
            /// VisibleColumns.
            /// </summary>
            public Orders Copy(bool boCopyWork)
            {
                Orders Result = new Orders();

                foreach (OrderInfo O in this)
                {
                    Result.Add(O.Copy(boCopyWork));
                }

                return Result;
            }

            public void Load(DB_CP DBCP, Localizer L, int iFilter, int iOrderID, int All)
            {
                ETSQLClass bsc = new ETSQLClass();
                string sql;
                ETDataReader rd;

                // Clears the selection, but existing items are kept and the new rows are appended
                // after them.
                m_iSelected = -1;

                // The same procedure as OrderInfo.Load, here with @all and reading every row
                // instead of the first.
                sql = string.Format("exec etuser.Sped_OrderGet @id = {0}, @id_filter = {1}, @all = {2}, @id_user = {3}", iOrderID, iFilter, All, DBCP.UserID);

                rd = bsc.GetDr(DBCP, sql, ProcType.OutputTable);

                // Each row becomes one OrderInfo through the no-prefix Load path.
                while (rd.Read())
                {
                    this.Add(new OrderInfo(rd, L));
                }
                rd.Close();
            }

            public void LoadByCar(DB_CP DBCP, Localizer L, int IdCar)
            {
                ETSQLClass bsc = new ETSQLClass();
                string sql;
                ETDataReader rd;

                m_iSelected = -1;

                sql = string.Format("exec etuser.Sped_OrderGetByCar @id_car = {0}, @id_user = {1}", IdCar, DBCP.UserID);

                rd = bsc.GetDr(DBCP, sql, ProcType.OutputTable);

                while (rd.Read())
                {
                    this.Add(new OrderInfo(rd, L));
                }
                rd.Close();
            }

            /// <summary>
            /// Removes only the first order with that ID and does nothing if none matches.
            /// </summary>
            public void RemoveById(int id)
            {
                for (int i = 0; i < this.Count; i++)
                {
                    if (this[i].ID == id)
                    {
                        this.RemoveAt(i);
                        return;
                    }
                }
            }

            /// <summary>
            /// Returns the position of the first match, or -1 when no order has that ID.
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
            /// Vyhledá objednávku podle ID.
            /// </summary>
            /// <param name="IdOrder">Hledané ID</param>
            /// <returns>Nalezená objednávka nebo nová objednávka s ID -1 nenalezeno.</returns>
            public OrderInfo Find(int IdOrder)
            {
                // Linear search, so the first order with the ID wins if there are duplicates.
                foreach (OrderInfo O in this)
                {
                    if (O.ID == IdOrder)
                    {
                        return O;
                    }
                }

                // Callers get a fresh empty order rather than null and must test its ID against
                // -1.
                return new OrderInfo();
            }

            /// <summary>
            /// Vyhledá objednávku podle ID objednávky v terminalu.
            /// </summary>
            /// <param name="IdOrder">Hledané ID objednávky v terminalu </param>
            /// <returns>Nalezená objednávka nebo nová objednávka s ID -1 nenalezeno.</returns>
            public OrderInfo FindAssignedOrder(int IdOrder)
            {
                // Matches on OrderTerm instead of ID and also returns an empty order with ID -1
                // when nothing matches.
                foreach (OrderInfo O in this)
                {
                    if (O.OrderTerm == IdOrder)
                    {
                        return O;
                    }
                }

                return new OrderInfo();
            }

            #region IColumnDefinition Members

            /// <summary>
            /// Builds a new list on every read: in the order of VisibleColumns when it is set,
            /// otherwise every entry of m_ColumnsAll.
            /// </summary>
            public List<Common.Forms.GridFilter.CColumnDefinition> Columns
            {
                get
                {
                    List<Common.Forms.GridFilter.CColumnDefinition> list = new List<Common.Forms.GridFilter.CColumnDefinition>();
                    if (VisibleColumns != null)
                    {
                        foreach (CColumnSettings item in VisibleColumns)
                        {
                            // Known names take format, text id and value type from the table;
                            // example: a setting {Name "note", Width -1} gives a string column of
                            // width 200.
                            if (m_ColumnsAll.ContainsKey(item.Name))
                            {
                                var column = m_ColumnsAll[item.Name];
                                // Writes the table's text id back into the setting object, so the
                                // setting changes as a side effect of reading Columns.
                                item.IdText = column.IdMsg;
                                // A width of -1 in the setting means use the table's default
                                // width.
                                list.Add(new Common.Forms.GridFilter.CColumnDefinition(item.Name, column.Format, column.IdMsg, item.Width == -1 ? column.Width : item.Width, column.ValueType));                            
                            }
                            else
                            {
                                // Names not in the table become plain string columns that use the
                                // setting's own text id and width.
                                list.Add(new Common.Forms.GridFilter.CColumnDefinition(item.Name, null, item.IdText, item.Width, typeof(string)));
                            }
                            if (!item.Visible)
                            {
                                list[list.Count - 1].Visible = false;
                            }
                        }
                    }
                    else
                    {
                        // Without settings every predefined column is visible with its default
                        // width.
                        foreach (var column in m_ColumnsAll)
                        {
                            list.Add(column.Value);
                        }
                    }
                    return list;
                }
            }

            /// <summary>
            /// Returns the value of cell (i, name); an unknown name gives null, and i must be a
            /// valid index.
            /// </summary>
            public object Rows(int i, string name)
            {
                switch (name)
                {
                    // A null column name returns the whole order object for the row.
                    case null:
                        return this[i];
                    case "order":
                        // Row number from 1, not a stored field: index 0 shows 1.
                        return i + 1;
                    case "name":
                        return this[i].Name;
                    case "date_from":
                        return this[i].From.Date;
                    case "date_to":
                        return this[i].To.Date;
                    case "customer":
                        return this[i].Customers(m_Customers);
                    case "note":
                        return this[i].Note;
                    case "user_name":
                        return this[i].UserName;
                    case "select":
                        // Never reflects a checked state; every row shows as unchecked.
                        return false;
                    case "carname":
                        return this[i].CarName;
                    case "locationfrom":
                        // Shown as "country code, name", e.g. "CZ, Brno" from CountryCode "CZ" and
                        // Name "Brno".
                        return string.Format("{0}, {1}", this[i].From.CountryCode, this[i].From.Name);
                    case "datefrom":
                        return this[i].From.Date;
                    case "locationto":
                        return string.Format("{0}, {1}", this[i].To.CountryCode, this[i].To.Name);
                    case "dateto":
                        return this[i].To.Date;
                }
                return null;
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
            /// With a non-null b the value is stored in the order's Visible first; with null it
            /// only reads it.
            /// </summary>
            public bool RowVisible(int i, object b)
            {
                if (b != null) { this[i].Visible = (bool)b; }
                return this[i].Visible;
            }

            #endregion

            #region IId Members

            /// <summary>
            /// Gives the ID of the order at row i.
            /// </summary>
            public int Id(int i)
            {
                return this[i].ID;
            }

            #endregion
        }

        public partial class COrderWorksPlanned : List<COrderWorkPlanned>, Common.Forms.GridFilter.IColumnDefinition
        {
            #region IColumnDefinition Members

            /// <summary>
            /// Grid cells for planned works; order name and customer come from SourceOrderIn when
            /// it is set, otherwise from fields on SourceOrderWork, and an unknown name gives null.
            /// </summary>
            public object Rows(int i, string name)
            {
                switch (name)
                {
                    case "OrderName":
                        // SourceOrderIn is used only when it is not null; the fallback reads the
                        // same data from SourceOrderWork.
                        if (this[i].SourceOrderIn != null)
                        {
                            return this[i].SourceOrderIn.Name;
                        }
                        return this[i].SourceOrderWork.OrderInName;
                    case "Customer":
                        if (this[i].SourceOrderIn != null)
                        {
                            return this[i].SourceOrderIn.Customer.Name;
                        }
                        return this[i].SourceOrderWork.OrderInCustomer;
                    case "T":
                        // The "T" column shows the work type name looked up by WorkCode in
                        // m_WorkTypes.
                        return m_WorkTypes.GetName(this[i].SourceOrderWork.WorkCode);
                    case "Date":
                        return this[i].SourceOrderWork.Date;
                    case "Country":
                        return this[i].SourceOrderWork.CountryCode;
                    case "Location":
                        return this[i].SourceOrderWork.Name;
                    case "Note":
                        return this[i].SourceOrderWork.Note;
                }
                return null;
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

            public bool RowVisible(int i, object b)
            {
                if (b != null) { this[i].Visible = (bool)b; }
                return this[i].Visible;
            }

            #endregion

            #region IId Members

            /// <summary>
            /// Returns -1 for every row, so rows of this list carry no id.
            /// </summary>
            public int Id(int i)
            {
                return -1;
            }

            #endregion
        }
    }
}

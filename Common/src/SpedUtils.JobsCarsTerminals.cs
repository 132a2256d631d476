/*
 * Loads, checks and saves group user rights, and loads car jobs, LODiS service records and cars
 * with their terminal details. Each loader builds SQL text with string.Format, runs it through
 * ETSQLClass, copies the columns of each ETDataReader row into public fields and closes the
 * reader. Dates read from rows are converted to local time, and dates sent in queries or saves are
 * converted to UTC first. Cars keeps two hashtables from car ID and ID_ET to list position, and
 * its own Add, RemoveAt and Clear keep them in step with the list.
 */
using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Collections.Generic;
using static Common.CommonObjects;
using static Common.CommonMethods;

namespace Common
{
    public partial class SpedUtils
    {
        public partial class UserRights : Dictionary<int, SpedUtils.UserRight>
        {
            /// <summary>
            /// Rebuilds the rights table for a user. Full rights are granted when iUserID is 0,
            /// when the m_GroupID field (not the iGroupID argument) is 0, or when the user's group
            /// list contains group 0. With full rights the table stays empty and Is answers true
            /// for everything. An iUserID of -1 skips the group lookup. Otherwise every right is
            /// registered through Add2 and then switched on by the rights the database returns.
            /// </summary>
            public void Load(DB_CP DBCP, Localizer L, int iUserID, int iGroupID)
            {
                ETSQLClass	q = new ETSQLClass();
                bool active = false;

                // Clear first so entries and Active flags from an earlier Load never survive a
                // reload.
                Clear();
                
                m_FullRights = (iUserID == 0) || (m_GroupID == 0);
                if (!m_FullRights && iUserID != -1)
                {
                    string sq = string.Format("execute Sped_RightsGetGroupsUsers @id_user = {0}", iUserID);

                    ETDataReader rd = q.GetDr(DBCP, sq, ProcType.OutputTable);
                    // HasRows is read before the loop, so membership in any group at all makes
                    // active true. That value is later given to the entry keyed 701.
                    active = rd.HasRows;

                    while (rd.Read())
                    {
                        // Membership in group 0 grants full rights, and the loop stops at the
                        // first such row.
                        if (rd.GetInt32("id_group") == 0)
                        {
                            m_FullRights = true;
                            break;
                        }
                    }
                    rd.Close();
                }
                
                // With full rights no entry is added and no rights are queried, so Count is 0 and
                // only m_FullRights answers checks.
                if (m_FullRights) return;

                // Each Add2 call pairs a USER_RIGHT with a Localizer text id. Only rights
                // registered here can later be activated by Sped_RightsGet or reported by Is.
                Add2(USER_RIGHT.CarEdit, 40264, L);
                Add2(USER_RIGHT.CarDetailes, 40268, L);
                Add2(USER_RIGHT.CarSendMessage, 40420, L);
                Add2(USER_RIGHT.CarAssignCentre, 15236, L);
                Add2(USER_RIGHT.CarEditCentre, 15237, L);
                Add2(USER_RIGHT.OrderReserveET, 40269, L);
                Add2(USER_RIGHT.OrderConfirmET, 40270, L);
                Add2(USER_RIGHT.OrderFinishET, 40271, L);
                Add2(USER_RIGHT.OrderReserveOther, 40272, L);
                Add2(USER_RIGHT.OrderConfirmOther, 40273, L);
                Add2(USER_RIGHT.OrderFinishOther, 40274, L);
                Add2(USER_RIGHT.OrderAddEdit, 40275, L);
                Add2(USER_RIGHT.TemplateOrderAddRemove, 40276, L);
                Add2(USER_RIGHT.OrderDelete, 40277, L);
                Add2(USER_RIGHT.OrderToArchive, 40278, L);
                Add2(USER_RIGHT.OrderFromArchive, 40279, L);
                Add2(USER_RIGHT.OrderChangeLocationFinished, 40342, L);
                Add2(USER_RIGHT.OrderSendSmsT, 40414, L);
                Add2(USER_RIGHT.OrderSendSmsM, 40526, L); 
                Add2(USER_RIGHT.OrderSendTerm, 40451, L);
                Add2(USER_RIGHT.OrderAccept, 40421, L);
                Add2(USER_RIGHT.OrderReject, 40422, L);
                Add2(USER_RIGHT.ForcedOrderExport, 40118, L);
                Add2(USER_RIGHT.SpeditionOrderExport, 43210, L);
                Add2(USER_RIGHT.OrderTransportPlanning, 40412, L);
                Add2(USER_RIGHT.OrderResetStatus, 40540, L);

                Add2(USER_RIGHT.CarJobAdd, 40280, L);
                Add2(USER_RIGHT.CarJobEdit, 40281, L);
                Add2(USER_RIGHT.CarJobDelete, 40282, L);

                Add2(USER_RIGHT.FilterCarAddGroup, 40283, L);
                Add2(USER_RIGHT.FilterCarEditGroup, 40284, L);
                Add2(USER_RIGHT.FilterCarDeleteGroup, 40285, L);
                Add2(USER_RIGHT.FilterOrderAddGroup, 40286, L);
                Add2(USER_RIGHT.FilterOrderEditGroup, 40287, L);
                Add2(USER_RIGHT.FilterOrderDeleteGroup, 40288, L);

                Add2(USER_RIGHT.SpedEnable, 40313, L);
                Add2(USER_RIGHT.ConfigureMU, 43591, L);

                Add2(USER_RIGHT.LogView, 40289, L);
                Add2(USER_RIGHT.UserAccountEdit, 40290, L);
                Add2(USER_RIGHT.MyAccountEdit, 40291, L);
                Add2(USER_RIGHT.GroupEdit, 40514, L);
                Add2(USER_RIGHT.LocationListEdit, 40293, L);
                Add2(USER_RIGHT.CentreListEdit, 40470, L);
                Add2(USER_RIGHT.OrderTypeListEdit, 40525, L);
                Add2(USER_RIGHT.TransportSystemListEdit, 43533, L);
                Add2(USER_RIGHT.CarGroupListEdit, 43534, L);
                Add2(USER_RIGHT.ActionListEdit, 43535, L);
                Add2(USER_RIGHT.AdrListEdit, 43536, L);
                Add2(USER_RIGHT.LorlalorCars, 43128, L);
                Add2(USER_RIGHT.ScoreSettings, 43338, L);
                Add2(USER_RIGHT.LimitsSettings, 43444, L);
                Add2(USER_RIGHT.ACTSRequests, 43467, L);
                Add2(USER_RIGHT.SycadaRequests, 43494, L);
                Add2(USER_RIGHT.BoschRequests, 43579, L);
                Add2(USER_RIGHT.GHTrackRequests, 43657, L);
                Add2(USER_RIGHT.s3cRequests, 43767, L);

                Add2(USER_RIGHT.DriverAdd, 40294, L);
                Add2(USER_RIGHT.DriverEdit, 40295, L);
                Add2(USER_RIGHT.DriverDelete, 40296, L);
                Add2(USER_RIGHT.DriverHide, 40297, L);
                Add2(USER_RIGHT.DriverRestore, 40298, L);
                Add2(USER_RIGHT.DriverEditNote, 40368, L);
                Add2(USER_RIGHT.DriverEditRemainHoliday, 40369, L);
                Add2(USER_RIGHT.DriverSet, 40299, L);
                Add2(USER_RIGHT.DriverUnset, 40300, L);
                Add2(USER_RIGHT.DriverEvaluation, 43785, L);

                Add2(USER_RIGHT.DriverJobAdd, 40301, L);
                Add2(USER_RIGHT.DriverJobEdit, 40302, L);
                Add2(USER_RIGHT.DriverJobStart, 40303, L);
                Add2(USER_RIGHT.DriverJobStartBack, 40304, L);
                Add2(USER_RIGHT.DriverJobFinish, 40305, L);
                Add2(USER_RIGHT.DriverJobFinishBack, 40306, L);
                Add2(USER_RIGHT.DriverJobDelete, 40307, L);
                Add2(USER_RIGHT.DriverJobList, 40382, L);

                Add2(USER_RIGHT.DriverJobTypeFree, 40374, L);
                Add2(USER_RIGHT.DriverJobTypeNoWork, 40386, L);
                Add2(USER_RIGHT.DriverJobTypeOther, 40375, L);

                Add2(USER_RIGHT.InvoiceView, 40719, L);
                Add2(USER_RIGHT.InvoiceEdit, 40720, L);
                Add2(USER_RIGHT.InvoiceExportIS, 40721, L);
                Add2(USER_RIGHT.InvoiceExportISStorno, 40722, L);
                Add2(USER_RIGHT.BankAccountEdit, 40723, L);
                Add2(USER_RIGHT.InvoiceLineEdit, 40956, L);
                Add2(USER_RIGHT.PriceItemEdit, 40957, L);
                Add2(USER_RIGHT.CommodityEdit, 40958, L);

                Add2(USER_RIGHT.DriverEdit2, 43055, L);
                Add2(USER_RIGHT.CarEdit2, 43588, L);
                Add2(USER_RIGHT.UserEdit2, 43589, L);
                Add2(USER_RIGHT.TrailerEdit2, 43590, L);
                Add2(USER_RIGHT.CustomerListEdit, 40292, L);

                Add2(USER_RIGHT.ZpvndView, 40954, L);
                Add2(USER_RIGHT.ZpvndEdit, 40955, L);
                Add2(USER_RIGHT.ZpvndDelete, 43054, L);
                Add2(USER_RIGHT.ZpvndCheckStacionaryDistance, 43804, L);

                Add2(USER_RIGHT.NoRouteInsert, 43622, L);
                Add2(USER_RIGHT.NoRouteOverwrite, 43623, L);
                Add2(USER_RIGHT.NoMappointSave, 43633, L);
                Add2(USER_RIGHT.AllowSetDb, 43649, L);

                Add2(USER_RIGHT.PatternRoutes, 14108, L);

                // This entry is first set from whether the user belongs to any group. It is false
                // when iUserID is -1 because the group query was skipped, and the rights query
                // below can still turn it on.
                this[701].Active = active;
                string sqRus = string.Format("execute Sped_RightsGet @id_user = {0}, @id_group = {1}", iUserID, iGroupID);
                ETDataReader rdRus = q.GetDr(DBCP, sqRus, ProcType.OutputTable);
                // Each right returned for the user and group is switched on. Ids not registered
                // above are ignored, and this loop only ever sets flags to true.
                while (rdRus.Read())
                {
                    if (this.ContainsKey(rdRus.GetInt32("id_right")))
                    {
                        this[rdRus.GetInt32("id_right")].Active = true;
                    }
                }
                rdRus.Close();
            }

            /// <summary>
            /// Works as an OR over aur: true when full rights are held or when at least one given
            /// right is registered and active. With no arguments it returns false unless rights are
            /// full. For example, Is(OrderDelete, OrderToArchive) is true if either entry is
            /// active.
            /// </summary>
            public bool Is(params USER_RIGHT[] aur)
            {
                if (m_FullRights) return true;

                foreach (USER_RIGHT ur in aur)
                {
                    if (ContainsKey((int)ur) && this[(int)ur].Active) return true;
                }
                return false;
            }

            public bool IsFull
            {
                get { return m_FullRights; }
            }

            /// <summary>
            /// Writes the group's active rights through m_DBCP. Each active right is saved with its
            /// own call, then one final call passes the comma list of rights to keep for m_GroupID.
            /// </summary>
            public void Save()
            {
                string sItems = string.Empty;

                ETSQLClass q = new ETSQLClass();

                foreach (KeyValuePair<int, UserRight> kvp in this)
                {
                    if (kvp.Value.Active)
                    {
                        // sItems grows by ", id" per active right; for rights with values 5 and 9
                        // it becomes ", 5, 9".
                        sItems += ", " + (int)kvp.Value.Right;
                        string sQ = string.Format("execute etuser.Sped_RightsSaveItem @id_group = {0}, @id_right = {1}", m_GroupID, (int)kvp.Value.Right);
                        q.Exec(m_DBCP, sQ, ProcType.None);
                    }
                }
                // If no right is active, the keep list is empty, so all rights stored for the
                // group are removed.
                {
                    // Substring(2) drops the leading comma and space, so that example is sent as
                    // '5, 9'.
                    string sQ = string.Format("execute Sped_RightsDeleteItems @items_keep = '{0}', @id_group = {1}", sItems.Length > 0 ? sItems.Substring(2) : string.Empty, m_GroupID);
                    q.Exec(m_DBCP, sQ, ProcType.None);
                }
            }
        }

        /// <summary>
        /// A job planned for a car, optionally tied to an order or a route. It is filled from a
        /// reader row, by job ID or by type plus parent ID, and written back with Save. Type
        /// decides which extra objects Load creates and which MessageIds entry MessageId returns.
        /// </summary>
        public class JobEntry
        {
            /// <summary>
            /// The values are saved as integers and used as indexes into MessageIds. New members
            /// therefore belong at the end, each with a matching MessageIds entry.
            /// </summary>
            public enum Types { None, Other, OrderNoRoute, OrderRoute, Route, ServicePlanned, ServiceUnplanned, OrderNoRouteReal, OrderRouteReal };
            public enum FLAGS { Reserve, Confirm, Finish, };

            /// <summary>
            /// Holds one entry per Types value in declaration order. The Real variants share
            /// entries with their counterparts: OrderNoRouteReal (7) gives 40196 like OrderNoRoute
            /// (2), and OrderRouteReal (8) gives 40242 like OrderRoute (3).
            /// </summary>
            public static int[] MessageIds = {40194, 40195, 40196, 40242, 40197, 40198, 40199, 40196, 40242};

            public Types Type;
            public int ID;
            public int ParentID;
            public int ParentID2;
            public int Flags;
            public int CarID;
            public int CarIdEt;
            public DateTime From;
            public DateTime To;
            public string Name;
            public string Note;
            /// <summary>
            /// Set only for the two types IsOrder accepts, and only when the o_ columns carry an
            /// order; null otherwise.
            /// </summary>
            public OrderInfo Order;
            /// <summary>
            /// Set only for Route and OrderRoute; stays null for other types.
            /// </summary>
            public RouteResult RouteRes;

            public JobEntry(ETDataReader rd, Localizer L)
            {
                Load(rd, L);
            }

            /// <summary>
            /// When no row matches iJobID, the object keeps only its ID and default field values.
            /// </summary>
            public JobEntry(DB_CP DBCP, Localizer L, int iJobID)
            {
                ID = iJobID;
                Reload(DBCP, L);
            }

            /// <summary>
            /// Loads the job of the given type whose parent is IdParent. If none is found, only
            /// Type and ParentID are set.
            /// </summary>
            public JobEntry(DB_CP DBCP, Localizer L, Types type, int IdParent)
            {
                ParentID = IdParent;
                this.Type = type;
                LoadbyIdParent(DBCP, L);
            }

            /// <summary>
            /// Reads one row and turns the date columns to local time, mirroring the UTC conversion
            /// in Save. The reader must carry the o_ order columns and the route columns whenever
            /// the type needs them.
            /// </summary>
            void Load(ETDataReader rd, Localizer L)
            {
                ID          = rd.GetInt32("id");
                CarID       = rd.GetInt32("id_car");
                CarIdEt     = rd.GetInt32("o_id_car_et");
                Type        = (Types)rd.GetInt32("type");
                ParentID    = rd.GetInt32("id_parent");
                ParentID2   = rd.GetInt32("id_parent2");
                Flags       = rd.GetInt32("flags");
                From        = rd.GetDateTime("date_from").ToLocalTime();
                To          = rd.GetDateTime("date_to").ToLocalTime();
                Name        = rd.GetString("name");
                Note        = rd.GetString("note");

                // IsOrder does not include the Real order types, so they never get an Order.
                if (IsOrder())
                {
                    Order = new OrderInfo(rd, "o_",L);
                    // An order ID of -1 marks a row without a joined order, so Order stays null
                    // rather than holding an empty order.
                    if (Order.ID == -1) Order = null;
                }
                if (IsRoute())
                {
                    RouteRes = new RouteResult(rd);
                }
            }

            public void Reload(DB_CP DBCP, Localizer L)
            {
                ETSQLClass    q = new ETSQLClass();
                string sQ = string.Format("exec etuser.Sped_CarGetJob @id = {0}", ID);

                ETDataReader rd = q.GetDr(DBCP, sQ, ProcType.OutputTable);
                // Only the first row is used. With no row, the current field values stay as they
                // were.
                if (rd.Read())
                {
                    Load(rd, L);
                }
                rd.Close();
            }

            public void LoadbyIdParent(DB_CP DBCP, Localizer L)
            {
                ETSQLClass q = new ETSQLClass();
                // Calls the same procedure as Reload, passing type and parent instead of an id.
                string sQ = string.Format("exec etuser.Sped_CarGetJob @type = {0}, @id_parent = {1}", (int)this.Type, ParentID);

                ETDataReader rd = q.GetDr(DBCP, sQ, ProcType.OutputTable);
                if (rd.Read())
                {
                    Load(rd, L);
                }
                rd.Close();
            }

            public void Save(DB_CP DBCP)
            {
                ETSQLClass    q = new ETSQLClass();

                // Dates are sent in UTC as yyyyMMdd HH:mm:ss and texts as Unicode literals with
                // each single quote doubled, so it's becomes it''s. Null texts are sent as empty
                // strings, and the saving user comes from DBCP.
                string sQ = string.Format("execute etuser.Sped_CarUpdateJobs @id = {0}, @id_car = {1}, @type = {2}, @id_parent = {3}, @date_from = '{4:yyyyMMdd HH:mm:ss}', @date_to = '{5:yyyyMMdd HH:mm:ss}', @name = N'{6}', @note = N'{7}', @flags = {8}, @id_user = {9}",
                    ID, CarID, (int)Type, ParentID, From.ToUniversalTime(), To.ToUniversalTime(), (Name ?? string.Empty).Replace("'", "''"), (Note ?? string.Empty).Replace("'", "''"), Flags, DBCP.UserID);

                q.Exec(DBCP, sQ, ProcType.None);
            }

            public int MessageId
            {
                // Indexes MessageIds by the enum value; for example, Types.Route (4) gives 40197.
                get { return MessageIds[(int)Type]; }
            }

            public bool IsOrder()
            {
                return Type == Types.OrderNoRoute || Type == Types.OrderRoute;
            }

            /// <summary>
            /// OrderRoute counts as both an order and a route, so Load fills both Order and
            /// RouteRes for it.
            /// </summary>
            public bool IsRoute()
            {
                return Type == Types.Route || Type == Types.OrderRoute;
            }
        }

        public class Jobs : List<JobEntry>
        {
            /// <summary>
            /// Appends the car's jobs between dtFrom and dtTo without clearing, so a second call
            /// adds to the jobs already held. Both bounds are sent in UTC together with the
            /// connection's language and user.
            /// </summary>
            public void Load(DB_CP DBCP, Localizer L, int iCarID, DateTime dtFrom, DateTime dtTo)
            {
                ETSQLClass    q = new ETSQLClass();

                string sQ = string.Format("execute etuser.Sped_CarGetJobs @id_car = {0}, @date_from = '{1:yyyyMMdd HH:mm:ss}', @date_to = '{2:yyyyMMdd HH:mm:ss}', @language = {3}, @id_user = {4}", iCarID, dtFrom.ToUniversalTime(), dtTo.ToUniversalTime(), DBCP.LangID, DBCP.UserID);
                ETDataReader rd = q.GetDr(DBCP, sQ, ProcType.OutputTable);
                while (rd.Read())
                {
                    this.Add(new JobEntry(rd, L));
                }
                rd.Close();
            }

            /// <summary>
            /// Linear search that returns the first job with the ID, or null.
            /// </summary>
            public JobEntry GetById(int Id)
            {
                foreach (JobEntry j in this)
                {
                    if (j.ID == Id)
                    {
                        return j;
                    }
                }
                return null;
            }
        }

        public class ServiceLodis
        {
            public int Id;
            public int IdCar;
            public DateTime DateFrom;
            public DateTime DateTo;
            public string Note;
            public string PlaceInfo;
            public bool Valid;


            public ServiceLodis(ETDataReader rd, Localizer L)
            {
                Load(rd, L);
            }

            void Load(ETDataReader rd, Localizer L)
            {
                Id = rd.GetInt32("id");
                IdCar = rd.GetInt32("id_car");
                DateFrom = rd.GetDateTime("date_from").ToLocalTime();
                DateTo = rd.GetDateTime("date_to").ToLocalTime();
                Note = rd.GetString("note");
                PlaceInfo = rd.GetString("place_info");
                // Only a value of exactly 1 counts as valid; 0 or any other number gives false.
                Valid = rd.GetInt32("valid") == 1;
            }
        }

        /// <summary>
        /// List of service records loaded for every car or for one car. GetByIdCar filters an
        /// already loaded list in memory.
        /// </summary>
        public class ServicesLodis : List<ServiceLodis>
        {
            /// <summary>
            /// Empty list, used by GetByIdCar to collect matches.
            /// </summary>
            public ServicesLodis() { }

            public ServicesLodis(DB_CP DBCP, Localizer L)
            {
                Load(DBCP, L);
            }
            public ServicesLodis(DB_CP DBCP, Localizer L, int IdCar)
            {
                Load(DBCP, L, IdCar);
            }

            void Load(DB_CP DBCP, Localizer L)
            {
                string sQ = string.Format("execute etuser.CarServiceLODiS_Get");
                ETSQLClass q = new ETSQLClass();

                ETDataReader rd = q.GetDr(DBCP, sQ, ProcType.OutputTable);
                while (rd.Read())
                {
                    this.Add(new ServiceLodis(rd, L));
                }
                rd.Close();
            }

            void Load(DB_CP DBCP, Localizer L, int IdCar)
            {
                string sQ = string.Format("execute etuser.CarServiceLODiS_Get @id_car = {0}", IdCar);
                ETSQLClass q = new ETSQLClass();

                ETDataReader rd = q.GetDr(DBCP, sQ, ProcType.OutputTable);
                while (rd.Read())
                {
                    this.Add(new ServiceLodis(rd, L));
                }
                rd.Close();
            }

            /// <summary>
            /// Returns a new list holding the same ServiceLodis objects, so a change to an item
            /// shows in both lists. The result is empty when no record matches.
            /// </summary>
            public ServicesLodis GetByIdCar(int IdCar)
            {
                ServicesLodis rl = new ServicesLodis();
                foreach (ServiceLodis s in this)
                {
                    if (s.IdCar == IdCar)
                    {
                        rl.Add(s);
                    }
                }
                return rl;
            }

        }

        /// <summary>
        /// One car with its drivers, trailer, position, terminal and timing data, loaded from a
        /// Sped_CarGet row. Load does not fetch jobs, reserved jobs or services and resets them to
        /// null each time.
        /// </summary>
        public class CarInfo : IId
        {
            public int ID;
            public int ID_ET;
            public int ID_Group;
            public int Flags;
            public int IdDriverPlan;
            public int IdDriverReal;
            public int IdCodriverPlan;
            public int IdCodriverReal;
            public int IdCarCentre;
            public string Name;
            public string SPZ;
            public string Model;
            public string Variant;
            public string Group;
            public string DriverPlan;
            public string DriverReal;
            public string CodriverPlan;
            public string CodriverReal;
            public string TrailerName;
            public string TrailerSpz;
            public string Info;
            public string Note;
            public string TdWorkCode;
            public string TdParams;
            public string Locality;
            public string CountryCode;
            public string Phone;
            public string CarCentre;
            public string CarPhone;
            public bool CarWithoutActiveOrder;
            public bool boBiancoOrDayRecord;
            public DateTime TdDate;
            public DateTime SampleTime;
            /// <summary>
            /// Cache for TerminalType(DBCP); null means not yet queried.
            /// </summary>
            string m_TerminalType;
            public int IdMj;
            public int IdProtocol;

            public LocationInfo To;

            /// <summary>
            /// Index into Jobs of the active job, or -1 for none; Load resets it to -1.
            /// </summary>
            public int ActJob;
            public OrderInfo ActOrder
            {
                // Jobs must be loaded whenever ActJob is not -1. The job's Order can itself be
                // null.
                get { if (ActJob == -1) return null; else return Jobs[ActJob].Order; }
            }

            public string Protocol
            {
                // For example, IdProtocol 5 gives "ALTALIA_5", and -1 gives an empty string.
                get { return IdProtocol == -1 ? string.Empty : "ALTALIA_" + IdProtocol; }
            }

            public double TerminalTimeCorrection;
            public double TerminalHw;
            public int TerminalFirmware;
            public Jobs Jobs;
            public Simples ReservedJobs;
            public CAetr Aetr;
            public List<ResultEntry> Services;
            public ServicesLodis ServicesLodis;
            public CLockouts Lockouts;

            /// <summary>
            /// Parses a pipe-separated terminal status string into fields, and ToString turns them
            /// back into localized text.
            /// </summary>
            public class TerminalInfo
            {
                private Localizer m_L;
                public int Status;
                public DateTime StatusTime;
                public DateTime InfoTime;
                public string VersionHw;
                public string VersionSw;
                public string Type;
                public string Lang;
                /// <summary>
                /// Field 0 is the status and field 1 the status time. For a positive status, fields
                /// 2 to 6 are software version, type, hardware version, language and info time. For
                /// example, '1|t1|2.0|X|1.5|cs|t2' gives Status 1, VersionSw '2.0', Type 'X',
                /// VersionHw '1.5' and Lang 'cs'.
                /// </summary>
                public TerminalInfo(string s, Localizer L)
                {
                    m_L = L;
                    VersionHw = VersionSw = Type = Lang = string.Empty;
                    // These defaults keep ToString usable when the string carries only a status;
                    // InfoTime gets a fixed default value.
                    InfoTime = new DateTime(2000, 1, 1);

                    string [] asInfo = s.Split('|');
                    try
                    {
                        Status = int.Parse(asInfo[0]);
                    }
                    catch (Exception)
                    {
                        // A status that is not an integer, including an empty string, becomes -1,
                        // which skips both the time and the version parsing.
                        Status = -1;
                    }

                    if (Status >= 0)
                    {
                        StatusTime = ETConvert.ToDateTime(asInfo[1]).ToLocalTime();
                    }
                    if (Status > 0)
                    {
                        // Errors here are swallowed. A short string keeps the fields read before
                        // the failure and the defaults for the rest.
                        try
                        {
                            VersionSw = asInfo[2];
                            Type = asInfo[3];
                            VersionHw = asInfo[4];
                            Lang = asInfo[5];
                            InfoTime = ETConvert.ToDateTime(asInfo[6]).ToLocalTime();
                        }
                        catch (Exception)
                        {

                        }
                    }
                }

                public override string ToString()
                {
                    // -1 gives one localized word, and 0 adds the status time. Any other value
                    // also adds the terminal details in the order hardware, software, type,
                    // language, info time. That includes a negative value other than -1 parsed
                    // from the string.
                    switch (Status)
                    {
                        case -1:
                            return m_L.GetString(43271, "neznamo");
                        case 0:
                            return string.Format("{0} {1:d.M.yyyy HH:mm:ss}", m_L.GetString(43270, "odpojen"), StatusTime);
                        default:
                            return string.Format("{0} {1:d.M.yyyy HH:mm:ss}", m_L.GetString(43269, "připojen"), StatusTime) + " (" + string.Format(m_L.GetString(43272, "hw:{0},sw:{1},typ:{2},jazyk:{3},cas:{4:d.M.y HH:mm}"), VersionHw, VersionSw, Type, Lang, InfoTime) + ")";
                    }
                }
            }

            public TerminalInfo Terminal;

            /// <summary>
            /// Queries the terminal type for ID_ET once and caches it. Later calls return the
            /// cached text even if a different DBCP is passed.
            /// </summary>
            public string TerminalType(DB_CP DBCP)
            {
                if (m_TerminalType == null)
                {
                    m_TerminalType = TerminalType(DBCP, ID_ET);
                }
                return m_TerminalType;
            }

            /// <summary>
            /// Runs the scalar function Terminal_GetType for the car and returns its result as
            /// text.
            /// </summary>
            public static string TerminalType(DB_CP DBCP, int IdCar)
            {
                ETSQLClass q = new ETSQLClass();
                string sQ = string.Format("select ETUser.Terminal_GetType({0})", IdCar);
                object o = q.GetScalar(DBCP, sQ, ProcType.OutputTable);
                string s = o.ToString();
                return s;
            }

            /// <summary>
            /// Default state: both IDs -1 and empty name and plate. Cars.Find returns such an
            /// object when nothing matches.
            /// </summary>
            public CarInfo()
            {
                ID = -1;
                ID_ET = -1;
                Name = "";
                SPZ = "";
                m_TerminalType = null;
            }

            /// <summary>
            /// Passes flags 0 and filter -1.
            /// </summary>
            public CarInfo(DB_CP DBCP, Localizer L, int CarID, int UserID)
                : this(DBCP, L, CarID, UserID, 0, -1)
            {
            }

            /// <summary>
            /// The argument order differs here: flags and filter come before the car ID, and the
            /// user is taken from DBCP.
            /// </summary>
            public CarInfo(DB_CP DBCP, Localizer L, int iFlags, int iFilter, int iCarID)
                : this(DBCP, L, iCarID, DBCP.UserID, iFlags, iFilter)
            {
            }

            public CarInfo(DB_CP DBCP, Localizer L, int CarID, int UserID, int iFlags, int iFilter)
                : this()
            {
                ETSQLClass    q = new ETSQLClass();

                // A car ID of -1 yields the default object without a query, and so does a query
                // that returns no row.
                if (CarID == -1)
                {
                    return;
                }
                string sQ = string.Format("exec etuser.Sped_CarGet @id_user = {0}, @id = {1}, @flags = {2}, @id_filter = {3}", UserID, CarID, iFlags, iFilter);
                ETDataReader rd = q.GetDr(DBCP, sQ, ProcType.OutputTable);
                if (rd.Read())
                {
                    Load(rd, L);
                }
                rd.Close();
            }

            public CarInfo(ETDataReader rd, Localizer L)
                : this()
            {
                Load(rd, L);
            }

            /// <summary>
            /// Copies one row into the fields. Any exception is reported through L.ShowException
            /// and stops the copy. Fields after the failing column then keep their previous values,
            /// and the resets at the end are skipped.
            /// </summary>
            public void Load(ETDataReader rd, Localizer L)
            {
                try
                {
                    ID = rd.GetInt32("id");
                    ID_ET = rd.GetInt32("id_et");
                    ID_Group = rd.GetInt32("id_group");
                    IdDriverPlan = rd.GetInt32("id_et_driver_plan");
                    IdDriverReal = rd.GetInt32("id_et_driver_real");
                    IdCodriverPlan = rd.GetInt32("id_et_codriver_plan");
                    IdCodriverReal = rd.GetInt32("id_et_codriver_real");
                    IdMj = rd.GetInt32("id_mj");
                    IdProtocol = rd.GetInt32("id_protocol");
                    Flags = rd.GetInt32("flags");
                    Name = rd.GetString("name");
                    Note = rd.GetString("note");
                    SPZ = rd.GetString("spz");
                    Model = rd.GetString("model");
                    Variant = rd.GetString("variant");
                    Group = rd.GetString("group");
                    DriverPlan = rd.GetString("driver");
                    DriverReal = rd.GetString("driver_real");
                    CodriverPlan = rd.GetString("codriver");
                    CodriverReal = rd.GetString("codriver_real");
                    TrailerName = rd.GetString("trailer_name");
                    TrailerSpz = rd.GetString("trailer_spz");
                    TdWorkCode = rd.GetString("td_work_code");
                    Locality = rd.GetString("locality");
                    CountryCode = rd.GetString("country_code");
                    SampleTime = rd.GetDateTime("DATE").ToLocalTime();
                    Phone = rd.GetString("phone");
                    CarPhone = rd.GetString("car_phone");
                    IdCarCentre = rd.GetInt32("id_car_centre");
                    // The centre name is read only when a centre is assigned, that is, when its id
                    // is not -1.
                    CarCentre = IdCarCentre == -1 ? string.Empty : rd.GetString("car_centre");
                    CarWithoutActiveOrder = rd.GetInt32("CarWithoutActiveOrder") > 0 ? true : false;

                    // TdDate and TdParams are read only when TdWorkCode is non-empty; otherwise
                    // they keep their values.
                    if (TdWorkCode.Length > 0)
                    {
                        TdDate = rd.GetDateTime("td_date").ToLocalTime();
                        TdParams = rd.GetString("td_params");
                    }
                    // LocationInfo reads the columns prefixed "to", and CAetr reads the aetr_
                    // ones.
                    To = new LocationInfo(rd, "to", string.Empty, L);
                    Aetr = new CAetr(rd, "aetr_");

                    Terminal = new TerminalInfo(rd.GetString("terminal_info"), L);

                    TerminalTimeCorrection = rd.GetDouble("terminal_time_correction");

                    string sHw = rd.GetString("terminal_hw");
                    // An empty or unparsable hardware version yields 0.0.
                    if (sHw.Length > 0)
                    {
                        try
                        {
                            TerminalHw = ETConvert.StringToDoubleEx(rd.GetString("terminal_hw"));
                        }
                        catch (Exception)
                        {
                            TerminalHw = 0.0;
                        }
                    }
                    else
                    {
                        TerminalHw = 0.0;
                    }

                    sHw = rd.GetString("terminal_firmware");
                    if (sHw.Length > 0)
                    {
                        try
                        {
                            string [] asHw = sHw.Split(new char[]{'.'});
                            // Packs 'a.b.c' as a*1000000 + b*1000 + c, so '2.5.13' gives 2005013.
                            // Versions then compare as integers while each part stays below 1000.
                            // Fewer than three parts or a non-number part falls back to 0.
                            TerminalFirmware = int.Parse(asHw[2]) + 1000 * (int.Parse(asHw[1]) + 1000 * (int.Parse(asHw[0])));
                        }
                        catch (Exception)
                        {
                            TerminalFirmware = 0;
                        }
                    }
                    else
                    {
                        TerminalFirmware = 0;
                    }

                    // Job and service data are reset here, and the caller must load them again.
                    // ActJob -1 makes ActOrder null.
                    Info = string.Empty;
                    Jobs = null;
                    ActJob = -1;
                    ReservedJobs = null;
                    Services = null;
                    ServicesLodis = null;
                }
                catch (Exception e)
                {
                    L.ShowException(e, true);
                }
            }

            public override string ToString()
            {
                // Trims both parts, so Name 'Truck ' and SPZ ' 1AB ' give 'Truck (1AB)'. A null
                // SPZ gives just the trimmed name.
                return Name.Trim() + (SPZ == null ? string.Empty : (" (" + SPZ.Trim() + ")"));
            }

            /// <summary>
            /// IId member returning ID.
            /// </summary>
            public int GetId { get { return ID; } }
        }

        /// <summary>
        /// List of cars with two lookup tables: datah maps each ID to its list index, and datahET
        /// maps each ID_ET other than -1 to its index. Only the Add, Clear, RemoveAt, Remove and
        /// RemoveById defined here keep the tables right. They hide rather than override the List
        /// methods, so calls through a List&lt;CarInfo&gt; reference, Insert or Sort leave stale
        /// indexes.
        /// </summary>
        public class Cars : List<CarInfo>
        {
            Hashtable datah;
            Hashtable datahET;

            public Cars(DB_CP DBCP, Localizer L) : this(DBCP, L, string.Format("execute etuser.Sped_CarGet @id_user = {0}", 0))
            {
            }

            public Cars(DB_CP DBCP, Localizer L, int iFlags, int iFilter, int iCarID) : this(DBCP, L, string.Format("execute etuser.Sped_CarGet @id_user = {0}, @id = {1}, @flags = {2}, @id_filter = {3}", DBCP.UserID, iCarID, iFlags, iFilter))
            {
            }

            /// <summary>
            /// Runs any query that returns car rows and adds each one through the indexed Add. The
            /// tables are created before the first Add because Add writes to them.
            /// </summary>
            public Cars(DB_CP DBCP, Localizer L, string sQ)
            {
                ETSQLClass    q = new ETSQLClass();
                datahET = new Hashtable();
                datah = new Hashtable();

                ETDataReader rd = q.GetDr(DBCP, sQ, ProcType.OutputTable);
                while (rd.Read())
                {
                    Add(new CarInfo(rd, L));
                }
                rd.Close();
            }

            public CarInfo ByID(int ID)
            {
                // An unknown ID yields a null that fails the cast to int, so this throws instead
                // of returning null.
                return this[(int)datah[ID]];
            }

            public object ByIDET(int IDET)
            {
                // Returns the boxed list index for an ID_ET, not the car, or null when the ID_ET
                // is unknown. Callers cast it to int and index the list.
                return datahET[IDET];
            }

            public void Clear()
            {
                datahET.Clear();
                datah.Clear();
                base.Clear();
            }


            /// <summary>
            /// Count is read before base.Add, so it is the index the new car will take.
            /// Hashtable.Add throws on a duplicate ID or ID_ET.
            /// </summary>
            public void Add(CarInfo ci)
            {
                datah.Add(ci.ID, this.Count);
                if (ci.ID_ET != -1) datahET.Add(ci.ID_ET, this.Count);
                base.Add(ci);
            }

            public new void RemoveAt(int i)
            {
                // Keys are removed while this[i] still refers to the car. After the base removal,
                // every stored index above i is shifted down.
                datah.Remove(this[i].ID);
                if (datahET.ContainsKey(this[i].ID_ET)) datahET.Remove(this[i].ID_ET);
                base.RemoveAt(i);
                ShiftIndexes(datah, i);
                ShiftIndexes(datahET, i);
            }

            /// <summary>
            /// Decrements every index greater than i, so removing index 1 from cars at 0 to 3 turns
            /// stored 2 and 3 into 1 and 2. The keys are copied to an ArrayList first because
            /// assigning through the Hashtable indexer while enumerating its Keys would invalidate
            /// the enumerator.
            /// </summary>
            private static void ShiftIndexes(Hashtable h, int i)
            {
                foreach (object key in new ArrayList(h.Keys))
                {
                    if ((int)h[key] > i) h[key] = (int)h[key] - 1;
                }
            }

            public new bool Remove(CarInfo o)
            {
                // IndexOf uses CarInfo's default equality, which is reference identity, so only
                // the same object is found.
                int i = IndexOf(o);
                if (i < 0) return false;
                RemoveAt(i);
                return true;
            }

            /// <summary>
            /// Returns ID_ET, not ID, for each car in list order, including -1 for cars without
            /// one.
            /// </summary>
            public int[] GetCarsID()
            {
                int[] ai = new int[Count];
                for (int i = 0; i < Count; i++)
                {
                    ai[i] = this[i].ID_ET;
                }
                return ai;
            }

            /// <summary>
            /// Linear search by ID. When none matches, a new default CarInfo with ID -1 is returned
            /// instead of null.
            /// </summary>
            public CarInfo Find(int Id)
            {
                foreach (CarInfo ci in this)
                {
                    if (ci.ID == Id)
                    {
                        return ci;
                    }
                }
                return new CarInfo();
            }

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
            /// Removes only the first car with the ID, through RemoveAt, so both tables stay in
            /// step. An unknown ID does nothing.
            /// </summary>
            public void RemoveById(int id)
            {
                for (int i = 0; i < this.Count; i++)
                {
                    if (this[i].ID == id) { RemoveAt(i); return; }
                }
            }
        }

        public partial class DriverJob
        {
            public int ID;
            public int Flags;
            public int DriverID;
            public int CarID;
            public DriverJobType Type;
            public DateTime From;
            public DateTime To;
            public string Name;
            public string Note;
            public string CarName;
        }
    }
}

/*
 * Reads per-vehicle request settings and current vehicle status from stored procedures into typed
 * objects, and writes some of the settings back. Each list class runs one query in its constructor
 * and builds one item per reader row, using the item's reader constructor. A single request can
 * also reload itself by id, or save itself through a save procedure whose scalar result becomes
 * its id. Dates are sent as UTC text and converted to local time when read, and DateTime.MinValue
 * or MaxValue stands for an open bound, written as null. The acts requests share one event-type
 * list, so every loaded history event can resolve its type id against it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using System.Data;

using Common;
using static Common.Forms.GridFilter;

namespace Common
{
    public partial class CommonObjects
    {
        #region GPS Tracking

        public partial class CCarGHTrackRequests : List<CCarGHTrackRequest>
        {
            /// <summary>
            /// Loads as soon as it is built, so the list is filled when the constructor returns.
            /// </summary>
            public CCarGHTrackRequests(DB_CP DBCP, Localizer L, bool ActiveOnly)
            {
                m_DBCP = DBCP;
                m_L = L;

                Load(ActiveOnly);
            }

            /// <summary>
            /// Appends one item per returned row without clearing first, so it relies on being
            /// called only once, from the constructor; it always returns true.
            /// </summary>
            bool Load(bool ActiveOnly)
            {
                ETSQLClass proc = new ETSQLClass();
                // The flag is sent as the literal 1 or 0.
                string qry = string.Format("execute ETUser.Bridge_GHTrackSettings_Get @only_active = {0}", ActiveOnly ? "1" : "0");

                ETDataReader rd = proc.GetDr(m_DBCP, qry, ProcType.OutputReturnTable);
                while (rd.Read())
                {
                    CCarGHTrackRequest item = new CCarGHTrackRequest(m_DBCP, m_L, rd);

                    Add(item);
                }
                rd.Close();
                return true;
            }
        }

        #endregion

        #region Sycada

        /// <summary>
        /// One car's settings record, read from a database row or loaded by id, and saved back with
        /// Save. m_id stays -1 until Load or Save assigns it from the database.
        /// </summary>
        public class CCarSycadaRequest
        {
            DB_CP m_DBCP;
            Localizer m_L;
            public int m_id = -1;
            public int m_id_car = -1;
            public int m_id_mj = -1;
            public string m_car_name = string.Empty;
            public string m_car_spz = string.Empty;
            /// <summary>
            /// MinValue and MaxValue mark an open start and end; Load maps a null column to these
            /// values and Save maps them back to null.
            /// </summary>
            public DateTime m_date_from = DateTime.MinValue;
            public DateTime m_date_to = DateTime.MaxValue;
            public bool m_active = true;

            /// <summary>
            /// Builds a new record with the field defaults and does not touch the database.
            /// </summary>
            public CCarSycadaRequest(DB_CP DBCP, Localizer L)
            {
                m_DBCP = DBCP;
                m_L = L;
            }

            public CCarSycadaRequest(DB_CP DBCP, Localizer L, ETDataReader rd)
            {
                m_DBCP = DBCP;
                m_L = L;
                Load(rd);
            }

            public CCarSycadaRequest(DB_CP DBCP, Localizer L, int id)
            {
                m_DBCP = DBCP;
                m_L = L;
                Load(id);
            }

            /// <summary>
            /// Maps the reader's current row; the caller owns the reader and advances it.
            /// </summary>
            bool Load(ETDataReader rd)
            {
                m_id = rd.GetInt32("id");
                m_id_car = rd.GetInt32("id_car");
                m_car_name = rd.GetString("car_name");
                m_car_spz = rd.GetString("car_spz");
                // A null id_mj becomes -1, the same value as the field default.
                m_id_mj = rd.IsDBNull("id_mj") ? -1 : rd.GetInt32("id_mj");
                // Read values are converted to local time, mirroring the ToUniversalTime calls in
                // Save; null columns take the sentinel values instead.
                m_date_from = rd.IsDBNull("date_from") ? DateTime.MinValue : rd.GetDateTime("date_from").ToLocalTime();
                m_date_to = rd.IsDBNull("date_to") ? DateTime.MaxValue : rd.GetDateTime("date_to").ToLocalTime();
                // Only a stored 1 counts as active; 0 or any other number gives false.
                m_active = rd.GetInt32("active") == 1;
                return true;
            }

            /// <summary>
            /// Repeats the reader mapping for the single row the id returns. When no row matches,
            /// every field keeps its previous value and the method still returns true.
            /// </summary>
            public bool Load(int id)
            {
                ETSQLClass proc = new ETSQLClass();
                string qry = string.Format("execute ETUser.Bridge_SycadaSettings_Get @id = {0}", id);

                ETDataReader rd = proc.GetDr(m_DBCP, qry, ProcType.OutputReturnTable);
                if (rd.Read())
                {
                    m_id = rd.GetInt32("id");
                    m_id_car = rd.GetInt32("id_car");
                    m_car_name = rd.GetString("car_name");
                    m_car_spz = rd.GetString("car_spz");
                    m_id_mj = rd.IsDBNull("id_mj") ? -1 : rd.GetInt32("id_mj");
                    m_date_from = rd.IsDBNull("date_from") ? DateTime.MinValue : rd.GetDateTime("date_from").ToLocalTime();
                    m_date_to = rd.IsDBNull("date_to") ? DateTime.MaxValue : rd.GetDateTime("date_to").ToLocalTime();
                    m_active = rd.GetInt32("active") == 1;
                }
                rd.Close();
                return true;
            }

            public bool Save()
            {
                ETSQLClass proc = new ETSQLClass();
                string qry = string.Format("execute etuser.Bridge_SycadaSettings_Save @id = {0}, @id_car = {1}, @date_from = {2}, @date_to = {3}",
                    m_id, m_id_car,
                    (m_date_from != DateTime.MinValue) ? string.Format("'{0:yyyyMMdd HH:mm:ss}'", m_date_from.ToUniversalTime()) : "null",
                    (m_date_to != DateTime.MaxValue) ? string.Format("'{0:yyyyMMdd HH:mm:ss}'", m_date_to.ToUniversalTime()) : "null");
                // The scalar result replaces m_id, so later saves or loads of this object use the
                // id the database returned.
                m_id = proc.GetScalar(m_DBCP, qry, ProcType.OutputReturnTable).ToInt32();
                return true;
            }
        }

        /// <summary>
        /// Holds every record the procedure returns; no active-only filter is passed here.
        /// </summary>
        public class CCarSycadaRequests : List<CCarSycadaRequest>
        {
            DB_CP m_DBCP;
            Localizer m_L;

            public CCarSycadaRequests(DB_CP DBCP, Localizer L)
            {
                m_DBCP = DBCP;
                m_L = L;

                Load();
            }

            /// <summary>
            /// Same single-pass fill as the other list loaders; it always returns true.
            /// </summary>
            bool Load()
            {
                ETSQLClass proc = new ETSQLClass();
                string qry = string.Format("execute ETUser.Bridge_SycadaSettings_Get");

                ETDataReader rd = proc.GetDr(m_DBCP, qry, ProcType.OutputReturnTable);
                while (rd.Read())
                {
                    CCarSycadaRequest item = new CCarSycadaRequest(m_DBCP, m_L, rd);

                    Add(item);
                }
                rd.Close();
                return true;
            }
        }

        #endregion

        /// <summary>
        /// One entry of the event-type catalogue that acts history events refer to by id.
        /// </summary>
        public class CCarActsRequestEventType
        {
            Localizer m_L;
            public int m_id;
            public string m_name;
            public int m_id_localizer;
            public int m_type;
            public int m_value;
            public bool m_visible;

            public CCarActsRequestEventType(Localizer L, ETDataReader rd)
            {
                m_L = L;
                Load(rd);
            }

            bool Load(ETDataReader rd)
            {
                m_id = rd.GetInt32("id");
                m_name = rd.GetString("name");
                // The id_msg column is the localizer key that ToString uses.
                m_id_localizer = rd.GetInt32("id_msg");
                // Both columns are read as bytes and widened to int, so they range from 0 to 255.
                m_type = rd.GetByte("type");
                m_value = rd.GetByte("value");
                m_visible = rd.GetInt32("visible") == 1;

                return true;
            }

            /// <summary>
            /// Returns the localizer's text for m_id_localizer, passing m_name as the default text.
            /// </summary>
            public override string ToString()
            {
                return m_L.GetString(m_id_localizer, m_name);
            }
        }

        /// <summary>
        /// The catalogue of event types. CCarActsRequests loads it once and hands it to every
        /// request and event it creates.
        /// </summary>
        public class CCarActsRequestEventTypes : List<CCarActsRequestEventType>
        {
            DB_CP m_DBCP;
            Localizer m_L;

            public CCarActsRequestEventTypes(DB_CP DBCP, Localizer L)
            {
                m_DBCP = DBCP;
                m_L = L;

                Load();
            }

            bool Load()
            {
                // Clearing first means a repeated load replaces the entries instead of adding
                // duplicates.
                Clear();

                ETSQLClass proc = new ETSQLClass();
                string qry = string.Format("execute ETUser.Bridge_ActsSettings_GetEventTypes");

                ETDataReader rd = proc.GetDr(m_DBCP, qry, ProcType.OutputReturnTable);
                while (rd.Read())
                {
                    CCarActsRequestEventType item = new CCarActsRequestEventType(m_L, rd);

                    Add(item);
                }
                rd.Close();
                return true;
            }

            /// <summary>
            /// Does a linear search and returns the first entry whose m_id matches, or null when
            /// none does. Callers then store that null as the event's type.
            /// </summary>
            public CCarActsRequestEventType ById(int id)
            {
                CCarActsRequestEventType ret = null;

                foreach (CCarActsRequestEventType item in this)
                {
                    if (item.m_id == id)
                    {
                        ret = item;
                        break;
                    }
                }
                return ret;
            }
        }

        /// <summary>
        /// One entry in an acts request's history. m_request_id holds the id_position_sending
        /// column that links it to its request.
        /// </summary>
        public class CCarActsRequestEvent
        {
            DB_CP m_DBCP;
            Localizer m_L;
            public int m_id = -1;
            public int m_request_id = -1;
            /// <summary>
            /// A new event is stamped with the local time of its creation; a loaded event takes the
            /// stored value instead.
            /// </summary>
            public DateTime m_stamp = DateTime.Now;
            public bool m_sent;
            public string m_reason = string.Empty;
            public string m_reserve = string.Empty;
            public CCarActsRequestEventType m_event_type;

            /// <summary>
            /// This is the shared catalogue, used only to turn the stored type id back into a type
            /// object.
            /// </summary>
            CCarActsRequestEventTypes m_event_types;

            public CCarActsRequestEvent(DB_CP DBCP, Localizer L, CCarActsRequestEventTypes EventTypes)
            {
                m_DBCP = DBCP;
                m_L = L;

                m_event_types = EventTypes;
            }

            public CCarActsRequestEvent(DB_CP DBCP, Localizer L, CCarActsRequestEventTypes EventTypes, ETDataReader rd)
            {
                m_DBCP = DBCP;
                m_L = L;

                m_event_types = EventTypes;

                Load(rd);
            }

            bool Load(ETDataReader rd)
            {
                m_id = rd.GetInt32("id");
                m_request_id = rd.GetInt32("id_position_sending");
                // The stamp is stored as read, and ToString converts it to local time only when it
                // formats the event.
                m_stamp = rd.GetDateTime("stamp");
                m_sent = rd.GetBoolean("sent");

                int id_event_type = rd.GetInt32("id_event_type");

                // The result is null if the id is not in the shared catalogue.
                m_event_type = m_event_types.ById(id_event_type);

                m_reason = rd.GetString("reason");
                m_reserve = rd.GetString("reserve");

                return true;
            }

            /// <summary>
            /// Runs the event save procedure with Exec, so no id comes back and m_id stays
            /// unchanged, unlike the request Save methods. A null reason or reserve is sent as an
            /// empty string.
            /// </summary>
            public bool Save()
            {
                ETSQLClass proc = new ETSQLClass();
                // Apostrophes are doubled and the N prefix marks the literals as Unicode; for
                // example, a reason of it's is sent as N'it''s'.
                string qry = string.Format("execute etuser.Bridge_ActsEvent_Save @id = {0}, @id_position_sending = {1}, @id_event_type = {2}, @reason = N'{3}', @reserve = N'{4}'",
                    m_id, m_request_id, m_event_type.m_id,
                    (m_reason ?? string.Empty).Replace("'", "''"),
                    (m_reserve ?? string.Empty).Replace("'", "''"));

                proc.Exec(m_DBCP, qry, ProcType.OutputReturn);
                return true;
            }

            /// <summary>
            /// Builds one line in the form "[dd.MM. HH:mm]  type (label: reason, label: reserve);
            /// ". The trailing "; " lets callers join several events into one string.
            /// </summary>
            public override string ToString()
            {
                string s = string.Empty;

                s += string.Format("[{0}]", m_stamp.ToLocalTime().ToString("dd.MM. HH:mm"));
                s += "  ";
                s += m_event_type.ToString();
                // Only the non-empty parts are shown in the parentheses. When both the reason and
                // the reserve are empty, no parentheses are added, and the line is just the stamp,
                // the type and "; ".
                if ((m_reason.Length > 0) && (m_reserve.Length > 0))
                {
                    s += string.Format(" ({0}: {1}, {2}: {3})", m_L.GetString(43495, "pricina"), m_reason, m_L.GetString(43496, "rezerva"), m_reserve);
                }
                else if ((m_reason.Length > 0) && (m_reserve.Length == 0))
                {
                    s += string.Format(" ({0}: {1})", m_L.GetString(43495, "pricina"), m_reason);
                }
                else if ((m_reason.Length == 0) && (m_reserve.Length > 0))
                {
                    s += string.Format(" ({0}: {1})", m_L.GetString(43496, "rezerva"), m_reserve);
                }
                s += "; ";
                return s;
            }
        }

        /// <summary>
        /// An acts request for one car, carrying a trailer plate, a reference number, a date range
        /// and its event history. The event-type catalogue it is given is passed on to every event
        /// it loads.
        /// </summary>
        public class CCarActsRequest
        {
            DB_CP m_DBCP;
            Localizer m_L;
            public int m_id = -1;
            public int m_id_car = -1;
            public string m_car_name = string.Empty;
            public string m_car_spz = string.Empty;
            public string m_trailer_spz = string.Empty;
            public string m_reference_no = string.Empty;
            public DateTime m_date_from = DateTime.MinValue;
            public DateTime m_date_to = DateTime.MaxValue;
            public bool m_active = true;
            /// <summary>
            /// LoadEvents replaces this list with a new one, so any reference taken earlier keeps
            /// the old contents.
            /// </summary>
            public List<CCarActsRequestEvent> m_events = new List<CCarActsRequestEvent>();

            CCarActsRequestEventTypes m_event_types;

            public CCarActsRequest(DB_CP DBCP, Localizer L, CCarActsRequestEventTypes EventTypes)
            {
                m_DBCP = DBCP;
                m_L = L;

                m_event_types = EventTypes;
            }

            public CCarActsRequest(DB_CP DBCP, Localizer L, CCarActsRequestEventTypes EventTypes, ETDataReader rd)
            {
                m_DBCP = DBCP;
                m_L = L;

                m_event_types = EventTypes;

                Load(rd);
            }

            public CCarActsRequest(DB_CP DBCP, Localizer L, CCarActsRequestEventTypes EventTypes, int id)
            {
                m_DBCP = DBCP;
                m_L = L;

                m_event_types = EventTypes;

                Load(id);
            }

            /// <summary>
            /// Queries the history for the current m_id and builds each event against the shared
            /// catalogue. When m_id is still -1, the query runs with -1.
            /// </summary>
            bool LoadEvents()
            {
                m_events = new List<CCarActsRequestEvent>();

                m_events.Clear();
                ETSQLClass proc = new ETSQLClass();
                string qry = string.Format("execute etuser.Bridge_ActsSettings_GetEventHistory @id_position_sending = {0}", m_id);

                ETDataReader rd = proc.GetDr(m_DBCP, qry, ProcType.OutputReturnTable);
                while (rd.Read())
                {
                    CCarActsRequestEvent item = new CCarActsRequestEvent(m_DBCP, m_L, m_event_types, rd);
                    m_events.Add(item);
                }
                rd.Close();

                return true;
            }

            /// <summary>
            /// Maps the row and then loads the history at once. When CCarActsRequests calls it,
            /// this runs while that list's reader is still open, so every request row triggers one
            /// extra history query.
            /// </summary>
            bool Load(ETDataReader rd)
            {
                m_id = rd.GetInt32("id");
                m_id_car = rd.GetInt32("id_car");
                m_car_name = rd.GetString("car_name");
                m_car_spz = rd.GetString("car_spz");
                m_trailer_spz = rd.GetString("trailer_spz");
                m_reference_no = rd.GetString("reference_no");
                // A null date takes its open-bound sentinel; any other value is converted to local
                // time.
                m_date_from = rd.IsDBNull("date_from") ? m_date_from = DateTime.MinValue : (rd.GetDateTime("date_from").ToLocalTime());
                m_date_to = rd.IsDBNull("date_to") ? m_date_to = DateTime.MaxValue : (rd.GetDateTime("date_to").ToLocalTime());
                m_active = rd.GetInt32("active") == 1;
                LoadEvents();
                return true;
            }

            public bool Load(int id)
            {
                ETSQLClass proc = new ETSQLClass();
                string qry = string.Format("execute ETUser.Bridge_ActsSettings_Get @id = {0}, @only_active = {1}", id, 0);

                ETDataReader rd = proc.GetDr(m_DBCP, qry, ProcType.OutputReturnTable);

                if (rd.Read())
                {
                    m_id = rd.GetInt32("id");
                    m_id_car = rd.GetInt32("id_car");
                    m_car_name = rd.GetString("car_name");
                    m_car_spz = rd.GetString("car_spz");
                    m_trailer_spz = rd.GetString("trailer_spz");
                    m_reference_no = rd.GetString("reference_no");
                    m_date_from = rd.IsDBNull("date_from") ? m_date_from = DateTime.MinValue : (rd.GetDateTime("date_from").ToLocalTime());
                    m_date_to = rd.IsDBNull("date_to") ? m_date_to = DateTime.MaxValue : (rd.GetDateTime("date_to").ToLocalTime());
                    m_active = rd.GetInt32("active") == 1;
                }

                rd.Close();

                // The history is loaded only after this reader is closed. It runs even when no row
                // matched, in which case it uses whatever m_id held before.
                LoadEvents();
                return true;
            }

            /// <summary>
            /// Writes the reference number and trailer plate with apostrophes doubled, and the
            /// bounds as UTC text or null. It then stores the returned id and reloads the history
            /// for that id.
            /// </summary>
            public bool Save()
            {
                ETSQLClass proc = new ETSQLClass();
                string qry = string.Format("execute etuser.Bridge_ActsSettings_Save @id = {0}, @id_car = {1}, @reference_no = '{2}', @trailer_spz = '{3}', @date_from = {4}, @date_to = {5}",
                    m_id, m_id_car,
                    (m_reference_no ?? string.Empty).Replace("'", "''"),
                    (m_trailer_spz ?? string.Empty).Replace("'", "''"),
                    (m_date_from != DateTime.MinValue) ? string.Format("'{0:yyyyMMdd HH:mm:ss}'", m_date_from.ToUniversalTime()) : "null",
                    (m_date_to != DateTime.MaxValue) ? string.Format("'{0:yyyyMMdd HH:mm:ss}'", m_date_to.ToUniversalTime()) : "null");
                m_id = proc.GetScalar(m_DBCP, qry, ProcType.OutputReturnTable).ToInt32();

                // The history is reloaded after m_id changes, so it matches the id the database
                // returned.
                LoadEvents();
                return true;
            }
        }

        /// <summary>
        /// Builds the shared event-type catalogue first and then the requests, which take it as
        /// their lookup.
        /// </summary>
        public class CCarActsRequests : List<CCarActsRequest>
        {
            DB_CP m_DBCP;
            Localizer m_L;

            CCarActsRequestEventTypes m_event_types;

            public CCarActsRequests(DB_CP DBCP, Localizer L, bool ActiveOnly)
            {
                m_DBCP = DBCP;
                m_L = L;

                // This must run before Load, because each request resolves its events' types while
                // it is being read.
                m_event_types = new CCarActsRequestEventTypes(m_DBCP, m_L);

                Load(ActiveOnly);
            }

            bool Load(bool ActiveOnly)
            {
                ETSQLClass proc = new ETSQLClass();
                string qry = string.Format("execute ETUser.Bridge_ActsSettings_Get @only_active = {0}", ActiveOnly ? "1" : "0");

                ETDataReader rd = proc.GetDr(m_DBCP, qry, ProcType.OutputReturnTable);
                while (rd.Read())
                {
                    CCarActsRequest item = new CCarActsRequest(m_DBCP, m_L, m_event_types, rd);

                    Add(item);
                }
                rd.Close();
                return true;
            }
        }

        #region Bosch

        /// <summary>
        /// Has the same shape and date rules as the other single-car settings records, but without
        /// the id_mj field.
        /// </summary>
        public class CCarBoschRequest
        {
            DB_CP m_DBCP;
            Localizer m_L;
            public int m_id = -1;
            public int m_id_car = -1;
            public string m_car_name = string.Empty;
            public string m_car_spz = string.Empty;
            public DateTime m_date_from = DateTime.MinValue;
            public DateTime m_date_to = DateTime.MaxValue;
            public bool m_active = true;

            public CCarBoschRequest(DB_CP DBCP, Localizer L)
            {
                m_DBCP = DBCP;
                m_L = L;
            }

            public CCarBoschRequest(DB_CP DBCP, Localizer L, ETDataReader rd)
            {
                m_DBCP = DBCP;
                m_L = L;
                Load(rd);
            }

            /// <summary>
            /// Loads by id at once; when the id matches no row, the defaults stay in place.
            /// </summary>
            public CCarBoschRequest(DB_CP DBCP, Localizer L, int id)
            {
                m_DBCP = DBCP;
                m_L = L;
                Load(id);
            }

            bool Load(ETDataReader rd)
            {
                m_id = rd.GetInt32("id");
                m_id_car = rd.GetInt32("id_car");
                m_car_name = rd.GetString("car_name");
                m_car_spz = rd.GetString("car_spz");
                m_date_from = rd.IsDBNull("date_from") ? DateTime.MinValue : rd.GetDateTime("date_from").ToLocalTime();
                m_date_to = rd.IsDBNull("date_to") ? DateTime.MaxValue : rd.GetDateTime("date_to").ToLocalTime();
                m_active = rd.GetInt32("active") == 1;
                return true;
            }

            /// <summary>
            /// When no row is found, all fields keep their previous values.
            /// </summary>
            public bool Load(int id)
            {
                ETSQLClass proc = new ETSQLClass();
                string qry = string.Format("execute ETUser.Bridge_BoschSettings_Get @id = {0}", id);

                ETDataReader rd = proc.GetDr(m_DBCP, qry, ProcType.OutputReturnTable);
                if (rd.Read())
                {
                    m_id = rd.GetInt32("id");
                    m_id_car = rd.GetInt32("id_car");
                    m_car_name = rd.GetString("car_name");
                    m_car_spz = rd.GetString("car_spz");
                    m_date_from = rd.IsDBNull("date_from") ? DateTime.MinValue : rd.GetDateTime("date_from").ToLocalTime();
                    m_date_to = rd.IsDBNull("date_to") ? DateTime.MaxValue : rd.GetDateTime("date_to").ToLocalTime();
                    m_active = rd.GetInt32("active") == 1;
                }
                rd.Close();
                return true;
            }

            /// <summary>
            /// Sends the bounds as UTC text, or as null for the sentinels, and stores the returned
            /// scalar as m_id.
            /// </summary>
            public bool Save()
            {
                ETSQLClass proc = new ETSQLClass();
                string qry = string.Format("execute etuser.Bridge_BoschSettings_Save @id = {0}, @id_car = {1}, @date_from = {2}, @date_to = {3}",
                    m_id, m_id_car,
                    (m_date_from != DateTime.MinValue) ? string.Format("'{0:yyyyMMdd HH:mm:ss}'", m_date_from.ToUniversalTime()) : "null",
                    (m_date_to != DateTime.MaxValue) ? string.Format("'{0:yyyyMMdd HH:mm:ss}'", m_date_to.ToUniversalTime()) : "null");
                m_id = proc.GetScalar(m_DBCP, qry, ProcType.OutputReturnTable).ToInt32();
                return true;
            }
        }

        /// <summary>
        /// Holds every record the procedure returns; no filter is passed.
        /// </summary>
        public class CCarBoschRequests : List<CCarBoschRequest>
        {
            DB_CP m_DBCP;
            Localizer m_L;

            public CCarBoschRequests(DB_CP DBCP, Localizer L)
            {
                m_DBCP = DBCP;
                m_L = L;

                Load();
            }

            bool Load()
            {
                ETSQLClass proc = new ETSQLClass();
                string qry = string.Format("execute ETUser.Bridge_BoschSettings_Get");

                ETDataReader rd = proc.GetDr(m_DBCP, qry, ProcType.OutputReturnTable);
                while (rd.Read())
                {
                    CCarBoschRequest item = new CCarBoschRequest(m_DBCP, m_L, rd);

                    Add(item);
                }
                rd.Close();
                return true;
            }
        }

        #endregion


        #region Lorlalor

        /// <summary>
        /// A read-only row shown in a grid. Visible is the only field the grid changes.
        /// </summary>
        public class CCarLorlalorRequest
        {
            public int Id;
            public int IdCar;
            public DateTime From;
            public DateTime To;
            public string Centre;
            public string CarName;
            public string CarSpz;
            public bool Visible = true;

            public CCarLorlalorRequest(ETDataReader rd)
            {
                Id = rd.GetInt32("id");
                IdCar = rd.GetInt32("id_car");
                // date_from is read with no null check, so the procedure must always return a
                // value for it.
                From = rd.GetDateTime("date_from").ToLocalTime();
                // A missing end becomes MaxValue, and Rows later turns that into a blank cell.
                if (rd.IsDBNull("date_to"))
                {
                    To = DateTime.MaxValue;
                } 
                else {
                    To = rd.GetDateTime("date_to").ToLocalTime();
                }
                Centre = rd.GetString("centre");
                CarName = rd.GetString("car_name");
                CarSpz = rd.GetString("car_spz");
            }
        }

        /// <summary>
        /// Loads one car's requests that fall in a time window and exposes them to a grid through
        /// IColumnDefinition, with column keys, cell values, per-row visibility and selection.
        /// </summary>
        public class CCarLorlalorRequests : List<CCarLorlalorRequest>, IColumnDefinition
        {
            public CCarLorlalorRequests(DB_CP DBCP, int IdCar, DateTime from, DateTime to)
            {
                ETSQLClass proc = new ETSQLClass();
                // Both bounds of the window are converted to UTC and sent as quoted yyyyMMdd
                // HH:mm:ss text.
                string qry = string.Format("execute ETUser.Car_GetLorlalorRequest @id_car={0}, @date_from='{1:yyyyMMdd HH:mm:ss}', @date_to='{2:yyyyMMdd HH:mm:ss}'", IdCar, from.ToUniversalTime(), to.ToUniversalTime());
                ETDataReader rd = proc.GetDr(DBCP, qry, ProcType.OutputTable);

                while(rd.Read())
                {
                    Add(new CCarLorlalorRequest(rd));
                }
                rd.Close();
            }

            #region IColumnDefinition Members

            /// <summary>
            /// Builds a new list on every read. The column keys here must match the names that Rows
            /// switches on, and the two date columns use the dd.MM. HH:mm format.
            /// </summary>
            public List<CColumnDefinition> Columns
            {
                get {
                    return new List<CColumnDefinition>(){
						new CColumnDefinition("carname", null, 10302, 100, typeof(string)),
						new CColumnDefinition("carspz", null, 10305, 100,typeof(string)),
						new CColumnDefinition("datefrom", "dd.MM. HH:mm", 10379, 80,typeof(DateTime)),
						new CColumnDefinition("dateto", "dd.MM. HH:mm", 10380, 80,typeof(DateTime)),
						new CColumnDefinition("centre", null, 34066, 100, typeof(string))
					};
                }
            }

            /// <summary>
            /// Returns the value for row i under a column key. An unknown key gives null, and an
            /// index out of range throws, as the list indexer does.
            /// </summary>
            public object Rows(int i, string name)
            {
                switch (name)
                {
                    case "carname": return this[i].CarName;
                    case "carspz": return this[i].CarSpz;
                    case "datefrom": return this[i].From;
                    // An open end (MaxValue) is returned as a null DateTime?, so the grid shows an
                    // empty cell instead of the largest date.
                    case "dateto": return this[i].To == DateTime.MaxValue ? (DateTime?)null : this[i].To;
                    case "centre": return this[i].Centre;
                }
                return null;
            }

            /// <summary>
            /// Counts all rows, whether they are visible or not.
            /// </summary>
            public int RowCountAll
            {
                get { return Count; }
            }

            /// <summary>
            /// -1 means no row is selected.
            /// </summary>
            int m_iSelected = -1;

            public int SelectedRow
            {
                get { return m_iSelected; }
                set { m_iSelected = value; }
            }

            /// <summary>
            /// Works as a getter when b is null. Otherwise it first stores b as the row's
            /// visibility, so b must then be a bool or the cast throws.
            /// </summary>
            public bool RowVisible(int i, object b)
            {
                if (b != null)
                {
                    this[i].Visible = (bool)b;
                }
                return this[i].Visible;
            }

            public int Id(int i) { return this[i].Id; }

            #endregion
        }

        #endregion

        #region EcoCar DriverState Driver States


        /// <summary>
        /// Collects the car ids the procedure returns for the current user, keyed by id, with every
        /// value null. A repeated id makes Dictionary.Add throw.
        /// </summary>
        public class CCarsDriveQ : Dictionary<int, object>
        {
            public CCarsDriveQ(DB_CP DBCP)
            {
                string qry = string.Format("execute ETUser.CarDriveQ_Get @id_user = {0}", DBCP.UserID);
                ETDataReader rd = new ETSQLClass().GetDr(DBCP, qry, ProcType.OutputReturnTable);
                while (rd.Read())
                {
                    this.Add(rd.GetInt32("id_car"), null);
                }
                rd.Close();
            }
        }


        #endregion

        #region CarStatusMini

        /// <summary>
        /// A small snapshot of one car's latest state, filled by a single query in the constructor.
        /// IdCar is -1 when no row comes back.
        /// </summary>
        public class CarStatusMini
        {
            Localizer m_L;
            DB_CP m_DBCP;
            public string Spz;
            public string Name;
            public string GroupName;
            public string CountryCode;
            public string Locality;
            public DateTime SampleTime;
            byte Speed;
            byte m_SpeedCan;

            /// <summary>
            /// Prefers the CAN speed unless it is 255, or it is 0 while the GPS speed is not. For
            /// example: CAN 72 and GPS 70 give 72; CAN 255 and GPS 80 give 80; CAN 0 and GPS 50
            /// give 50; CAN 0 and GPS 0 give 0.
            /// </summary>
            public byte SpeedCan { get { return (m_SpeedCan != 255 && (m_SpeedCan != 0 || Speed == 0)) ? m_SpeedCan : Speed; } }

            public int IdCar;

            public CarStatusMini(DB_CP DBCP, Localizer L, int idcar)
            {
                m_L = L;
                m_DBCP = DBCP;
                string qry = string.Format("exec etuser.CarData_GetActualStatusMini @id_car = {0}", idcar);
                ETDataReader rd = new ETSQLClass().GetDr(DBCP, qry, ProcType.OutputTable);

                if (rd.Read())
                {
                    IdCar = rd.GetInt32("id_car");
                    Spz = rd.GetString("spz");
                    Name = rd.GetString("nazev");
                    GroupName = rd.GetString("sk_nazev");
                    CountryCode = rd.GetString("loc_country_code");
                    Locality = rd.GetString("locality");
                    SampleTime = rd.GetDateTime("sample_time").ToLocalTime();
                    Speed = rd.GetByte("speed");
                    m_SpeedCan = rd.GetByte("speed_can");
                    BinIn = rd.GetInt32("bin_in");
                    IdDriver = rd.GetInt32("id_driver");
                    // The driver name is read only when there is a driver; an id of -1 gives an
                    // empty string. The co-driver below follows the same rule.
                    Driver = (IdDriver == -1) ? string.Empty : rd.GetString("driver");
                    IdCodriver = rd.GetInt32("id_codriver");
                    Codriver = (IdCodriver == -1) ? string.Empty : rd.GetString("codriver");


                }
                else
                {
                    // When no row is found, only IdCar is set, and the string fields stay null.
                    IdCar = -1;
                }
                rd.Close();
            }

            public int BinIn;

            public int IdDriver;
            public string Driver;

            public int IdCodriver;
            public string Codriver;

            /// <summary>
            /// Formats a multi-line summary. With a localizer, the speed, driver and co-driver
            /// labels come from it; without one, fixed English labels are used. Both branches read
            /// m_DBCP.UserID, and a user id of 0 adds the driver and co-driver ids in front of
            /// their names.
            /// </summary>
            public override string ToString()
            {
                if (m_L != null)
                {
                    return string.Format("{0}.{1} ({2})\r\n{3:dd.MM.yyyy HH:mm:ss}\r\n{4}, {5}\r\nBinIn = {6}\r\n{7} = {8:0.0} {9}\r\n{10}: {11}{12}\r\n{13}: {14}{15}",
                         GroupName, Name, Spz, SampleTime, CountryCode, Locality, INPUTS.sBinIn(BinIn), m_L.GetString(10330, "rychlost"), SpeedCan, m_L.GetString(10112, "kmh"), m_L.GetString(34661, "ridic"), m_DBCP.UserID == 0 ? IdDriver.ToString() + " - " : string.Empty, Driver, m_L.GetString(34663, "spolujezdec"), m_DBCP.UserID == 0 ? IdCodriver.ToString() + " - " : string.Empty, Codriver);
                }
                else
                {
                    return string.Format("{0}.{1} ({2})\r\n{3:dd.MM.yyyy HH:mm:ss}\r\n{4}, {5}\r\nBinIn = {6}\r\n{7:0.0} kmh\r\nDriver: {8}{9}\r\nCodriver: {10}{11}",
                        GroupName, Name, Spz, SampleTime, CountryCode, Locality, INPUTS.sBinIn(BinIn), SpeedCan, m_DBCP.UserID == 0 ? IdDriver.ToString() + " - " : string.Empty, Driver, m_DBCP.UserID == 0 ? IdCodriver.ToString() + " - " : string.Empty, Codriver);
                }
            }
        }

        #endregion

        #region CarStatus

        public partial class CarStatus : IId
        {
            /// <summary>
            /// Selected, FC, BC, Pixels and the two transparency fields get their defaults in the
            /// constructor.
            /// </summary>
            public bool Selected;
            public Color FC;
            public Color BC;
            public Point Pixels;
            public int iTransparent;
            public string sTransparent;
            private Localizer m_L;
            public WGS Wgs;
            public int CarID;
            public int GroupID;
            public int StatusCar;
            public int Status;
            public byte GpsValid;
            public double Elevation;  //nadm. vyska, nemela by se pouzivat
            public double Azimuth; //smer rada
            public byte Speed; //rychlost z gps
            public byte SpeedCan; //nova rychlost z can
            public byte EngineLoad; //zatazeni motoru
            public int Revolutions; //otacky motoru
            public double Fuel; //hladina paliva
            public int Weight; //hmotnost soupravy
            public double PowerMain; //napajeni Main
            public double PowerBak;  // napajeni baterie
            public double Temperature;  // okolni teplota
            public short Transmission;    // prevodovka
            public int EngineStatus;    // Stav motoru
            public int TrailerID;    // ID navesu SDM
            public string TrailerCid;   // SD navesu SDM
            public string TrailerName;  // Nazev navesu SDM
            public string TrailerSPZ;   // SPZ navesu
            public int DriverID;   // ID ridice SDM
            public string DriverCid; // SD ridice SDM
            public string DriverName; // odmeno ridice SDM
            public int CodriverID;   // ID spolujezdce SDM
            public string CodriverCid;  // CID spolujezdce SDM
            public string CodriverName; // jmeno spolujezdce SDM
            public string Phone; // telefonni cislo, nemelo by se pouzivat
            public string SPZ; // SPZ auta
            public string Name; // Nazev auta
            public string Model; // Model auta
            public string GroupName; // nazev hlavni skupiny
            public string CountryCode; // kod statu kde je auto prave
            public string Country; // nazev statu
            public string Locality; // lokalita kde je auto prave
            public string MapPoint; // mapovy bod blizsi nez locality
            public DateTime SampleTime; // cas vzorku na terminalu(UTC)
            public DateTime SampleSend; // cas odeslani vzorku z terminalu (UTC)
            public DateTime SampleSaved; // cas ulozeni zaznamu v DB (UTC)
            public DateTime GpsTime; // cas cist posledniho platneho gps zaznamu
            public DateTime LastCommunication; // cas posledni komunikace auta 
            public double Consumption; // spotreba paliva
            public double DistanceCan; // ujete km z CANu
            public double Distance; // predpocitane ujete km
            public CommonObjects.INPUTS Inputs; // stavy vstupu a vystupu
            public float AdBlue; // stav nadrze adBlue
            // Service box
            public float BatCan; // napeti baterie na std. CAN
            public long Accelerator; // Stavy obecných pedál-4x
            /// <summary>
            /// A packed byte that the CriticalBraking and SmartStops properties below split into
            /// two nibbles.
            /// </summary>
            public byte CriticalBrakingAndSmartStops;
            public byte BrakingCount; // Pocet dusivych zastaveni
            public byte ChSpeedCount; // Pocet sech. brzděních
            public byte AccCount; // Pocet kick downů
            public long PtoTime; // Pracovni hodiny PTO
            public long MotoRev; // Meric otacek
            public byte PressEnv; // Atmosferický tlak
            public byte EngineBrakeCounter; // Engine brake active counter
            public long BrakePads; // Nastaveni klinu
            public short EngineTemperature; // teplota motoru
            public short TempCool;
            public short TempFuel;
            public short TempOil;
            public short TempEnv;
            public int TerminalStatus; // status terminalu
            public DateTime TerminalStatusTime; // datum a cas posledni zmeny stavu terminalu
            public string MUFirmware;
            public int IdMj;
            public int IdProtocol;

            /// <summary>
            /// Turns an "a.b.c" firmware string into c + 1000·b + 1000000·a; for example, "2.15.7"
            /// gives 2015007. A null string, fewer than three parts or any non-numeric part gives
            /// -1, and parts after the third are ignored.
            /// </summary>
            public int MUFirmwareNumber
            {
                get
                {
                    try
                    {
                        String[] sverze = MUFirmware.Split('.');
                        return Convert.ToInt32(sverze[2]) + 1000 * Convert.ToInt32(sverze[1]) + 1000000 * Convert.ToInt32(sverze[0]);
                    }
                    catch { return -1; }
                }
            }

            /// <summary>
            /// The low nibble is critical braking and the high nibble is smart stops, each from 0
            /// to 15; for example, 0x35 gives 5 and 3.
            /// </summary>
            public byte CriticalBraking { get { return (byte)(CriticalBrakingAndSmartStops & 0x0F); } }
            public byte SmartStops { get { return (byte)((CriticalBrakingAndSmartStops >> 4)); } }

            public string CountryLocality
            {
                get { return string.Format("{0}, {1}", CountryCode, Locality); }
            }

            /// <summary>
            /// Each EngineStatus property reads a two-bit field (0 to 3): SpeedControl from bits
            /// 2–3, PermanentBrake from bits 4–5, PTO from bits 6–7 and Limiter from bits 8–9. For
            /// example, 0x1A4 gives 1, 2, 2 and 1.
            /// </summary>
            public int EngineStatus_Limiter { get { return ((EngineStatus >> 8) & 0x3); } }

            public int EngineStatus_SpeedControl { get { return ((EngineStatus >> 2) & 0x3); } }

            public int EngineStatus_PermanentBrake { get { return ((EngineStatus >> 4) & 0x3); } }

            public int EngineStatus_PTO { get { return ((EngineStatus >> 6) & 0x3); } }

            /// <summary>
            /// Accelerator1 to Accelerator4 each read one byte of the low 32 bits, lowest byte
            /// first; for example, 0x0A141E28 gives 40, 30, 20 and 10.
            /// </summary>
            public int Accelerator1 { get { return (int)(Accelerator & 0xff); } }

            public int Accelerator2 { get { return (int)((Accelerator >> 8) & 0xff); } }

            public int Accelerator3 { get { return (int)((Accelerator >> 16) & 0xff); } }

            public int Accelerator4 { get { return (int)((Accelerator >> 24) & 0xff); } }




            public bool Visible = true;

            /// <summary>
            /// This is the IId identity, which is the car id.
            /// </summary>
            public int GetId { get { return CarID; } }

            /// <summary>
            /// Starts with CarID at -1 and sets fixed display defaults; every other field keeps its
            /// type default until something fills it.
            /// </summary>
            public CarStatus(Localizer L)
            {
                CarID = -1;
                m_L = L;
                Selected = false;
                FC = Color.White;
                BC = Color.Black;
                Pixels = new Point();
                iTransparent = 1;
                sTransparent = String.Empty;
                IdHistory = -1;
            }

            /// <summary>
            /// Private, and set to -1 by the constructor.
            /// </summary>
            int IdHistory;
        }

        #endregion
    }
}

/*
 * Records an event by building a call to the etuser.EventLog_Add stored procedure as SQL text and
 * running it through ETSQLClass with the instance's DB_CP. The static AddOB overloads create a
 * short-lived Events for a single call, and the other overloads fill omitted arguments with
 * defaults, so every path ends in the twelve-argument Add. That Add returns true on success, or
 * shows the exception through Localizer and returns false.
 */
using System;

namespace Common
{
    public class Events
    {
        CommonObjects.DB_CP m_DBCP;
        ETSQLClass m_SQL;

        public Events(CommonObjects.DB_CP DBCP)
        {
            m_DBCP = DBCP;
            m_SQL = new ETSQLClass();
        }

        /// <summary>
        /// The member names, not their numbers, are stored: the static AddOB passes
        /// EventType.ToString(), so TYPES.SMS_TEXT becomes the event type "SMS_TEXT".
        /// </summary>
        public enum TYPES
        {
            OPERATOR,
            DATA,
            ORDER,
            SMS_SPEC,
            SMS_TEXT,
            SMS_DELIVER,
            SMS,
            INFO
        }


        public static bool AddOB(CommonObjects.DB_CP DBCP, int IdCar, Events.TYPES EventType, string Text, OBFlags Flag, int IdMsg)
        {
            return AddOB(DBCP, IdCar, EventType, Text, Flag, IdMsg, DBCP.UserID);
        }

        public static bool AddOB(CommonObjects.DB_CP DBCP, int IdCar, Events.TYPES EventType, string Text, OBFlags Flag, int IdMsg, int IdUser)
        {
            Events ev = new Events(DBCP);
            return ev.Add(IdCar, EventType.ToString(), Text, 0, Flag, IdUser, IdMsg);
        }

        public bool AddOB(int carID, string type, string text, OBFlags flag, int msgID)
        {
            return Add(carID, type, text, 0, flag, m_DBCP.UserID, msgID);
        }

        public bool Add(int carID, string type, string text, int status, OBFlags flag, int userID, int msgID)
        {
            // Defaults: the command, SMS, event and udalost IDs are -1, and the time correction is
            // 0.
            return Add(carID, type, text, status, flag, userID, msgID, -1, -1, 0, -1, -1);
        }

        public bool Add(int carID, string type, string text, int status, OBFlags flag, int userID, int msgID, int cmdID)
        {
            return Add(carID, type, text, status, flag, userID, msgID, cmdID, -1, 0, -1, -1);
        }

        public bool Add(int carID, string type, string text, int status, OBFlags flag, int userID, int msgID, int cmdID, int smsID)
        {
            return Add(carID, type, text, status, flag, userID, msgID, cmdID, smsID, 0, -1, -1);
        }

        public bool Add(int carID, string type, string text, int status, OBFlags flag, int userID, int msgID, int cmdID, int smsID, int timeCorrection, int eventID, int udalostID)
        {
            // Quotes are doubled so each value stays inside its T-SQL literal, e.g. it's becomes
            // it''s. A null type becomes empty, but text must not be null: Replace throws before
            // the try, and the caller gets that exception. The time is UTC as an OLE Automation
            // double whose culture string may use a comma, so 45000,25 becomes 45000.25.
            string sql = "execute etuser.EventLog_Add @event_type = '" + (type ?? string.Empty).Replace("'", "''")
                            + "', @event_time = " + System.DateTime.Now.ToUniversalTime().ToOADate().ToString().Replace(",", ".")
                            + ", @event_text = N'" + text.Replace("'", "''")
                            + "', @id_car =  " + carID.ToString()
                            + ", @id_operator = " + userID.ToString()
                            + ", @id_sms = " + smsID.ToString()
                            + ", @flags = " + ((int)flag).ToString()
                            + ", @status = 0" + ", @add_to_udalosti = 1"
                            + ", @id_msg = " + msgID.ToString()
                            + ", @id_cmd = " + cmdID.ToString()
                            + ", @id_event = " + eventID.ToString()
                            + ", @id_udalost = " + udalostID.ToString()
                            + ", @time_correction = " + timeCorrection.ToString(); ;


            try
            {
                m_SQL.Exec(m_DBCP, sql, ProcType.OutputReturnTable);
                return true;
            }
            catch (Exception ex)
            {
                Localizer.ShowExceptionS(ex, true);
                return false;
            }
        }
    }
}

/*
 * Reads and writes one unit's GPRS-related parameters through the stored procedures BB_GPRSKALoad
 * and BB_GPRSKASave. Load fills only a protocol number and name or a parsed last-sample number,
 * depending on the requested name. The settable properties each raise a private flag along with
 * their value, and Save adds a procedure argument only for flagged properties, so a save changes
 * only what the caller assigned. Flags are never cleared, so once a property is set, every later
 * Save sends it again.
 */
namespace Protocols
{
    using Common;
    using System;

    public class BBGPRSParams
    {
        /// <summary>
        /// Each bo* flag is raised by the matching property setter and read by Save to decide
        /// whether to send that argument.
        /// </summary>
        private bool boConfigSavedToMj;
        private bool boMemClear;
        private bool boMemFill;
        private bool boMemLoad;
        private bool boMemLoadLastSample;
        private bool boMemRecordCount;
        private bool boSMSCount;
        private DateTime m_ConfigSavedToMj;
        private Common.CommonObjects.DB_CP m_DBCP;
        /// <summary>
        /// -1 remains when the parameterless constructor is used, since that constructor also
        /// leaves the connection and localizer unset.
        /// </summary>
        private int m_IdMj = -1;
        private Common.Localizer m_L;
        private DateTime m_MemClear;
        private byte m_MemFill;
        private DateTime m_MemLoad;
        private DateTime m_MemLoadLastSample;
        private ushort m_MemRecordCount;
        private ushort m_SMSCount;
        public int ProtocolNumber;
        public string Protocol;
        public double MemLoadLastSampleDouble;

        public BBGPRSParams()
        {
        }

        public BBGPRSParams(Common.CommonObjects.DB_CP DBCP, Common.Localizer L, int IdMj)
        {
            this.m_DBCP = DBCP;
            this.m_L = L;
            this.m_IdMj = IdMj;
        }

        /// <summary>
        /// Doubles single quotes so the value stays inside one quoted SQL literal: O'x becomes
        /// O''x. Null passes through as null.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return (value == null) ? null : value.Replace("'", "''");
        }

        public bool Load(string ParamName)
        {
            ETSQLClass sql = new ETSQLClass();
            string SQLTxt = string.Format("execute etuser.BB_GPRSKALoad @id_mj = {0}, @name = '{1}'", this.m_IdMj, SqlEscape(ParamName));

            ETDataReader dr = sql.GetDr(this.m_DBCP, SQLTxt, ProcType.OutputTable);
            // The query runs for any name, but only these two names (compared case-insensitively)
            // read a row. Other names just close the reader, and the method still returns true.
            switch (ParamName.ToUpper())
            {
                case "COMM_PROTOCOL":
                    if (dr.Read())
                    {
                        this.ProtocolNumber = dr.GetInt32("protocol_number");
                        // The protocol name is trimmed and upper-cased, so later comparisons can
                        // use upper-case constants.
                        this.Protocol = dr.GetString("protocol").Trim().ToUpper();
                    }
                    break;

                case "MEM_LOAD_LAST_SAMPLE":
                    if (dr.Read())
                    {
                        try
                        {
                            try
                            {
                                // The text is parsed with the current culture first. If that
                                // fails, '.' is replaced by ',' and parsing is tried again, for
                                // cultures that use a comma as the decimal separator.
                                this.MemLoadLastSampleDouble = Convert.ToDouble(dr.GetString("memloadlastsample").Trim());
                            }
                            catch
                            {
                                this.MemLoadLastSampleDouble = Convert.ToDouble(dr.GetString("memloadlastsample").Trim().Replace(".", ","));
                            }
                        }
                        catch
                        {
                            // Text that neither parse accepts gives 0.0 instead of an exception.
                            this.MemLoadLastSampleDouble = 0.0;
                        }
                    }
                    break;
            }
            dr.Close();
            return true;
        }

        public bool Save()
        {
            ETSQLClass sql = new ETSQLClass();

            try
            {
                // Only flagged values are appended. Dates use the yyyyMMdd HH:mm:ss form inside
                // quotes, and numbers go in bare. Example: with IdMj 7, MemFill 5 and SMSCount 2
                // set, the text is exec etuser.BB_GPRSKASave @id_mj = 7, @mem_fill = 5, @sms_count
                // = 2.
                string SQLTxt = "exec etuser.BB_GPRSKASave @id_mj = " + this.m_IdMj.ToString() + (this.boConfigSavedToMj ? (", @config_save_to_mj = '" + this.m_ConfigSavedToMj.ToString("yyyyMMdd HH:mm:ss") + "'") : "") + (this.boMemClear ? (", @mem_clear = '" + this.m_MemClear.ToString("yyyyMMdd HH:mm:ss") + "'") : "")
                                + (this.boMemFill ? (", @mem_fill = " + this.m_MemFill.ToString()) : "") + (this.boMemLoad ? (", @mem_load = '" + this.m_MemLoad.ToString("yyyyMMdd HH:mm:ss") + "'") : "") + (this.boMemRecordCount ? (", @mem_record_count = " + this.m_MemRecordCount.ToString()) : "") + (this.boSMSCount ? (", @sms_count = " + this.m_SMSCount.ToString()) : "")
                                + (this.boMemLoadLastSample ? (", @mem_load_last_sample = '" + this.m_MemLoadLastSample.ToString("yyyyMMdd HH:mm:ss") + "'") : "");
                sql.Exec(this.m_DBCP, SQLTxt, ProcType.None);


                return true;
            }
            catch (Exception exception)
            {
                // Failures are shown to the user through the localizer and reported as false; they
                // are not rethrown.
                m_L.ShowException(exception, true);
                return false;
            }
        }

        public DateTime ConfigSavedToMj
        {
            get
            {
                return this.m_ConfigSavedToMj;
            }
            set
            {
                this.m_ConfigSavedToMj = value;
                this.boConfigSavedToMj = true;
            }
        }

        public DateTime MemClear
        {
            get
            {
                return this.m_MemClear;
            }
            set
            {
                this.m_MemClear = value;
                this.boMemClear = true;
            }
        }

        public byte MemFill
        {
            get
            {
                return this.m_MemFill;
            }
            set
            {
                this.m_MemFill = value;
                this.boMemFill = true;
            }
        }

        public DateTime MemLoad
        {
            get
            {
                return this.m_MemLoad;
            }
            set
            {
                this.m_MemLoad = value;
                this.boMemLoad = true;
            }
        }

        public ushort MemRecordCount
        {
            get
            {
                return this.m_MemRecordCount;
            }
            set
            {
                this.m_MemRecordCount = value;
                this.boMemRecordCount = true;
            }
        }

        public ushort SMSCount
        {
            get
            {
                return this.m_SMSCount;
            }
            set
            {
                this.m_SMSCount = value;
                this.boSMSCount = true;
            }
        }

        public DateTime MemLoadLastSample
        {
            get
            {
                return this.m_MemLoadLastSample;
            }
            set
            {
                this.m_MemLoadLastSample = value;
                this.boMemLoadLastSample = true;
            }
        }
    }
}

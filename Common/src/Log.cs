/*
 * Writes messages to the Windows Application event log or to a dated text file. The target, file
 * name and on/off switch are fixed once, in the constructor, from the LogWriteEnabled, LogFileName
 * and EventType application settings. The four public Write methods all call the private Write,
 * which returns at once when writing is disabled. For the event log it also adds exception details
 * from GetTextFromException. GetWriteString builds an XML-like entry from the same inputs.
 */
using System;
using System.Xml.XPath;
using System.Configuration;
using System.IO;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Text;




namespace Common
{
    public class Log
	{
        public enum Sort { Ascending, Descending };
        public enum EventType { EventLog, XmlFile, TextFile, CryptedBinary };
        
        private enum MsgType { Error, Warning, Exception, Information};
        
		const string ConfigLogWriteEnabled = "LogWriteEnabled";

        const string ConfigLogFileName = "LogFileName";
		
        const string ConfigEventType = "EventType";

        /// <summary>
        /// Stays EventLog unless the EventType setting exactly matches another member name.
        /// </summary>
        EventType EventLogType = EventType.EventLog;

        /// <summary>
        /// Set once an EventType setting was read, whether or not it matched, and checked by
        /// Log(EventType) before overriding the target.
        /// </summary>
        private bool LogInitialized = false;
        private string GetStrDate()
        {
            // Year then zero-padded month and day, giving eight digits with no separators.
            return string.Format("{0}{1:00}{2:00}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        }


		bool WriteEnabled = true;

        string FileName = string.Empty;

		public Log()
		{
			try
			{
				// A missing setting makes ToString throw on null, and an unparsable one makes
				// Convert.ToBoolean throw; both fall back to writing enabled.
				WriteEnabled = Convert.ToBoolean(ConfigurationManager.AppSettings[ConfigLogWriteEnabled].ToString());
			}
			catch
			{
				WriteEnabled = true;
			}

			try
			{
				FileName = ConfigurationManager.AppSettings[ConfigLogFileName].ToString();
			}
			catch 
			{
                // Without a LogFileName setting, the directory is taken from the path of the
                // running executable. The log is named after the app domain and placed beside the
                // executable.
                FileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AppDomain.CurrentDomain.FriendlyName);
                // Strips the file part again, so a FriendlyName of Tool.exe yields Tool.log in the
                // base directory.
                FileName = Path.GetDirectoryName(FileName);
				FileName = FileName + @"\" +
					Path.GetFileNameWithoutExtension(AppDomain.CurrentDomain.FriendlyName) + ".log";


			}

			// The date stamp goes between the name and the extension, so app.log becomes "app "
			// plus the eight-digit date plus ".log". It is fixed here, so an instance kept past
			// midnight keeps writing to the earlier day's file.
			FileName = Path.GetDirectoryName(FileName) + @"\" +			
				Path.GetFileNameWithoutExtension(FileName) + " " + this.GetStrDate() + Path.GetExtension(FileName);

			try
			{
				// A missing setting throws here and leaves LogInitialized false. The comparisons
				// below are case-sensitive.
				string sType = ConfigurationManager.AppSettings[ConfigEventType].ToString();
            
				if (sType == EventType.EventLog.ToString())
					EventLogType = EventType.EventLog;

				if (sType == EventType.TextFile.ToString())
					EventLogType = EventType.TextFile;

				if (sType == EventType.CryptedBinary.ToString())
					EventLogType = EventType.CryptedBinary;

				if (sType == EventType.XmlFile.ToString())
					EventLogType = EventType.XmlFile;

                LogInitialized = true;
			}
			catch
			{
			}
		}

        public Log(EventType EvType) : this() 
        {
            // A configured EventType wins; the argument applies only when no setting was read.
            if (!LogInitialized)
            {
                EventLogType = EvType;
            }
                
        }

		public void WriteInformation(string InformationMessage)
		{
			this.Write(MsgType.Information, InformationMessage, null );
		}

		public void WriteError(string ErrorMessage)
		{		
			this.Write(MsgType.Error, ErrorMessage, null);
		}

		public void WriteWarning(string WarningMessage)
		{		
			this.Write(MsgType.Warning, WarningMessage,null);
		}

		public void WriteException(Exception ex)
		{	
			this.Write(MsgType.Exception, string.Empty, ex);
		}

		private void Write(MsgType msg_type, string Message, Exception ex)
		{
			if (!WriteEnabled)
				return;

			if (EventLogType == EventType.EventLog)
			{
				// A new EventLog is made for each call, using a source named after the app domain.
				// Any exception while building or writing the entry, including one from a null
				// Message, is swallowed by the empty catch.
				EventLog oEventLog = new EventLog();
				oEventLog.Log = "Application";
				oEventLog.Source = AppDomain.CurrentDomain.FriendlyName;
				try
				{
					StringBuilder sb = new StringBuilder();
					// Exception details come first and are empty when ex is null. WriteException
					// passes an empty Message, so it gets no Message line.
					sb.Append(GetTextFromException(ex));
					if (Message.Length > 0)
						sb.Append("Message : " + Message);
					
					if (ex != null)
					{
						sb.Append("\r\nException.Message : " + ex.Message);
						sb.Append("\r\nException.Source  : " + ex.Source);                        
                        sb.Append("\r\nException.Source  : " + (ex.TargetSite != null ? ex.TargetSite.Name : string.Empty));                        
					}

					switch (msg_type)
					{
						case MsgType.Error:
							oEventLog.WriteEntry(sb.ToString(), EventLogEntryType.Error);
							break;
						case MsgType.Exception:
							oEventLog.WriteEntry(sb.ToString(), EventLogEntryType.Error);
							break;
						case MsgType.Information:
							oEventLog.WriteEntry(sb.ToString(), EventLogEntryType.Information);
							break;
						case MsgType.Warning:
							oEventLog.WriteEntry(sb.ToString(), EventLogEntryType.Warning);
							break;
					}
				}
				catch{}
			}

			if (EventLogType == EventType.TextFile)
			{
				// This branch has no try, so file errors such as an unwritable path reach the
				// caller.
				StreamWriter sw = null;

				if (!File.Exists(FileName))
					sw = File.CreateText(FileName);
				else
					sw = File.AppendText(FileName);

				string sPrefix = "[" + DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString() + "]";
				// Lines look like "[short date short time] Warning;text". The exception object is
				// not written, so WriteException yields only "Exception;".
				sPrefix = sPrefix + " " + msg_type.ToString() + ";" + Message;

				sw.WriteLine(sPrefix);
				sw.Close();
			}
		}

        /// <summary>
        /// Opens an element named after the message type, with the local time as its occured
        /// attribute, and adds a Message child and the exception children. The closing tag held in
        /// resumeTag comes last. An SqlException passes both type checks, so it gets the general
        /// elements plus LineNumber and Procedure.
        /// </summary>
        private string GetWriteString(MsgType msg_type, string Message, object ex)
        {
            StringBuilder sb = new StringBuilder("");
            string resumeTag = "";

            switch (msg_type)
            {
                case MsgType.Error:
                    sb.Append("\r\n<Error occured='" + DateTime.Now + "'>");
                    resumeTag = "\r\n</Error>\r\n";
                    sb.Append("\r\n<Message>\r\n\t" + Message + "\r\n</Message>");
                    break;

                case MsgType.Exception:
                    sb.Append("\r\n<Exception occured='" + DateTime.Now + "'>");
                    resumeTag = "\r\n</Exception>\r\n";
                    sb.Append("\r\n<Message>\r\n\t" + Message + "\r\n</Message>");
                    break;

                case MsgType.Information:
                    sb.Append("\r\n<Information occured='" + DateTime.Now + "'>");
                    resumeTag = "\r\n</Information>\r\n";
                    sb.Append("\r\n<Message>\r\n\t" + Message + "\r\n</Message>");
                    break;

                case MsgType.Warning:
                    sb.Append("\r\n<Warning occured='" + DateTime.Now + "'>");
                    resumeTag = "\r\n</Warning>\r\n";
                    sb.Append("\r\n<Message>\r\n\t" + Message + "\r\n</Message>");
                    break;

            }

            if (ex is Exception)
            {

                sb.Append("\r\n\t<Exception.message>" + "\r\n\t\t" + (ex as Exception).Message + "\r\n\t</Exception.message>");
                sb.Append("\r\n\t<Exception.source>" + "\r\n\t\t" + (ex as Exception).Source + "\r\n\t</Exception.source>");
                sb.Append("\r\n\t<Exception.stackTrace>" + "\r\n\t\t" + (ex as Exception).StackTrace + "\r\n\t</Exception.stackTrace>");
                sb.Append("\r\n\t<Exception.TargetSite>" + "\r\n\t\t" + (ex as Exception).TargetSite + "\r\n\t</Exception.TargetSite>");
            }

            if (ex is System.Data.SqlClient.SqlException)
            {
                sb.Append("\r\n\t<Exception.LineNumber>" + "\r\n\t\t" + (ex as System.Data.SqlClient.SqlException).LineNumber + "\r\n\t</Exception.LineNumber>");
                sb.Append("\r\n\t<Exception.Procedure>" + "\r\n\t\t" + (ex as System.Data.SqlClient.SqlException).Procedure + "\r\n\t</Exception.Procedure>");
            }

            sb.Append(resumeTag);
            return sb.ToString();
        }

        /// <summary>
        /// A null ex fails the is-check and gives an empty string. Only the first inner exception
        /// is included, and an SqlException also adds its line number and procedure.
        /// </summary>
        private string GetTextFromException(Exception ex)
        {
            StringBuilder sb = new StringBuilder();
            if (ex is Exception)
            {
                sb.Append("Exception.Message      : " + ex.Message);
                sb.Append("\r\nException.Source       : " + ex.Source);
                sb.Append("\r\nException.StackTrace   : " + ex.StackTrace);
                if (ex.InnerException != null)
                {
                    sb.Append("\r\nException.InnerException.Message   : " + ex.InnerException.Message);
                    sb.Append("\r\nException.InnerException.Source    : " + ex.InnerException.Source);
                    sb.Append("\r\nException.InnerException.StackTrace: " + ex.InnerException.StackTrace);
                }
                if (ex.TargetSite != null)
                {
                    sb.Append("\r\nException.TargetSite : " + ex.TargetSite.Name);
                    if (ex.TargetSite.Module != null)
                    {
                        sb.Append("\r\nException.TargetSite.Module.Name : " + ex.TargetSite.Module.Name);
                        sb.Append("\r\nException.TargetSite.Module.ScopeName : " + ex.TargetSite.Module.ScopeName);
                        sb.Append("\r\nException.TargetSite.Module.ModuleVersionId : " + ex.TargetSite.Module.ModuleVersionId.ToString());
                    }
                }
            }

            if (ex is System.Data.SqlClient.SqlException)
            {
                sb.Append("\r\nExceptionSQL.LineNumber>" + "\r\n\t\t" + (ex as System.Data.SqlClient.SqlException).LineNumber);
                sb.Append("\r\nExceptionSQL.Procedure>" + "\r\n\t\t" + (ex as System.Data.SqlClient.SqlException).Procedure);
            }


            return sb.ToString();

        }
    }
}

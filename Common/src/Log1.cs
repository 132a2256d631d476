/*
 * Writes log entries of four kinds (error, warning, exception, information), either as Message
 * elements in a per-day XML file or as entries in the Windows Application event log. The
 * constructor reads appSettings to choose the destination and the base file name, then stamps that
 * name with the current day. Every public Write method passes a stack element and its texts to
 * Write. For XML, Write makes sure the file exists, and AppendItemToXMLFile rolls the name over to
 * a new day when needed, checks and reloads the file, builds the entry with GetWriteXML, places it
 * according to SortByDate and saves. Most failures return false and leave the caught exception in
 * MyException instead of throwing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;
using System.Configuration;
using System.Diagnostics;
using System.Data.SqlClient;

namespace Common
{
    public class Log1
    {
        #region Constants
            /// <summary>
            /// The first three constants are appSettings keys read by the constructor: whether to
            /// use the event log, whether to use the XML file, and the file path.
            /// </summary>
            private const string SystemEvent = "Key_SystemEvent";
            private const string XMLEvent = "Key_XMLEvent";
            private const string XMLEventFile = "Key_EventFile";
            /// <summary>
            /// Stack and FunctionName are element names: GetFunctionStack builds a Stack element,
            /// and Write and GetFunctionName look for a FunctionName node inside it.
            /// </summary>
            private const string Stack = "Stack";
            private const string FunctionName = "FunctionName";
            private const string Line = "Line";
            private const string Script = "Script";
            private const string Message = "Message";
        #endregion

        #region Enumertion
            public enum EventType { EventLog, XmlFile , TextFile , CryptedBinary }
            /// <summary>
            /// Sets the Type attribute of each XML Message element and chooses the event log entry
            /// type; Error and Exception both map to EventLogEntryType.Error.
            /// </summary>
            public enum MsgType { Error, Warning, Exception, Information }
            public enum Sort { Ascending, Descending }
        #endregion

        #region variables
            /// <summary>
            /// The name of the document element. AppendItemToXMLFile finds it with an XPath search,
            /// so it must match the root of any existing file; otherwise the lookup returns null.
            /// </summary>
            public string root_item = "ROOT";
            /// <summary>
            /// Descending puts each new entry first under the root, so the newest is on top;
            /// Ascending appends it last.
            /// </summary>
            public Sort SortByDate = Sort.Descending;
            /// <summary>
            /// Holds the full path with the day stamp; AppendItemToXMLFile rewrites it when the
            /// date changes.
            /// </summary>
            public string filename = "";
            private bool write_enabled = true;
            /// <summary>
            /// Used as the event log source and written into the comment of each new XML file.
            /// </summary>
            private string event_name = Path.GetFileNameWithoutExtension(AppDomain.CurrentDomain.FriendlyName);
            private EventType type = EventType.XmlFile;
            /// <summary>
            /// The day the current file name was stamped for. GetStrDate formats this field rather
            /// than the clock, so it must be updated before the stamp is rebuilt.
            /// </summary>
            private DateTime Today = DateTime.Today;
            
            #region Public Events
                /// <summary>
                /// Holds the exception from the most recent failed operation. A later success does
                /// not clear it, so check it only after a false return.
                /// </summary>
                public Exception MyException;
            #endregion
        #endregion
        
        #region Public Properties
            public string Event_Name { get { return event_name; } }
            public bool Write_Enabled { get { return write_enabled; } }
        #endregion

        #region Private Methods
            /// <summary>
            /// Checks a file by parsing it fully. Any load failure, whether a missing file, an I/O
            /// error or malformed XML, gives false and is stored in MyException.
            /// </summary>
            private bool ValidXMLFile(string FileName)
            {
                XmlDocument xml_document = new XmlDocument();
                try
                {
                    xml_document.Load(FileName);
                    return true;
                }
                catch (XmlException XmlEx)
                {
                    MyException = XmlEx;
                    return false;
                }
                catch (Exception ex)
                {
                    MyException = ex;
                    return false;
                }
            }

            /// <summary>
            /// Writes a new file holding only the XML declaration, a comment with the event name
            /// and creation time, and an empty root element. An existing file at that path is
            /// overwritten.
            /// </summary>
            private bool CreateXMLFile(string FileName)
            {

                XmlDocument xml_document = new XmlDocument();

                XmlProcessingInstruction xml_header_element = xml_document.CreateProcessingInstruction("xml", "version='1.0'");
                XmlComment xml_comment = xml_document.CreateComment(event_name + ";CreateDate: " + System.DateTime.Now.ToString());
                XmlElement xml_root_element_name = xml_document.CreateElement(root_item);

                xml_document.AppendChild(xml_header_element);
                xml_document.AppendChild(xml_comment);
                xml_document.AppendChild(xml_root_element_name);

                try
                {
                    xml_document.Save(FileName);
                    return true;
                }
                catch (XmlException XmlEx)
                {
                    MyException = XmlEx;
                    return false;
                }
                catch (Exception ex)
                {
                    MyException = ex;
                    return false;
                }
            }

            private string GetStrDate()
            {
                // Produces the eight-digit yyyyMMdd stamp. The ":00" formats pad month and day to
                // two digits, so the stamp always has eight characters, which the day rollover
                // relies on.
                return string.Format("{0}{1:00}{2:00}", Today.Year, Today.Month, Today.Day);
            }

            /// <summary>
            /// Builds the Message element in a separate document. The caller must import it into
            /// the target document, because nodes cannot be moved between documents.
            /// </summary>
            private XmlElement GetWriteXML(MsgType msg_type, XmlElement FunctionStack, string error_message, string information_message, object ex)
            {
                XmlDocument xml_document = new XmlDocument();
                XmlElement xml_message = xml_document.CreateElement(Message);

                // The stack element is deep-imported because it belongs to the document
                // GetFunctionStack created.
                XmlNode stack = (XmlNode)xml_document.ImportNode(FunctionStack,true);
                
                switch (msg_type)
                {
                    case MsgType.Error:
                        xml_message.SetAttribute("Type", "Error");
                        break;
                    case MsgType.Exception:
                        xml_message.SetAttribute("Type", "Exception");
                        break;
                    case MsgType.Information:
                        xml_message.SetAttribute("Type", "Information");
                        break;
                    case MsgType.Warning:
                        xml_message.SetAttribute("Type", "Warning");
                        break;
                }

                xml_message.SetAttribute("InsertDate", DateTime.Now.ToString());

                // Empty strings skip the element. The public methods pass "" rather than null for
                // the unused text, because Length would throw on null.
                if (error_message.Length > 0)
                {
                    XmlElement xmle_ErrorMessage = xml_document.CreateElement("Error_Message");
                    xmle_ErrorMessage.InnerText = error_message;
                    xml_message.AppendChild(xmle_ErrorMessage);
                }
                if (information_message.Length > 0)
                {
                    XmlElement xmle_InformationMessage = xml_document.CreateElement("Information_Message");
                    xmle_InformationMessage.InnerText = information_message;
                    xml_message.AppendChild(xmle_InformationMessage);
                }
                xml_message.AppendChild(stack);

                // A null ex fails both type tests, so an entry without an exception has no
                // exception elements.
                if (ex is Exception)
                {
                    XmlElement exception = xml_document.CreateElement("Exception_Message");
                    XmlElement exception_source = xml_document.CreateElement("Exception_Source");
                    XmlElement exception_stackTrace = xml_document.CreateElement("Exception_StackTrace");
                    XmlElement exception_TargetSite = xml_document.CreateElement("Exception_TargetSite");
                    
                    exception.InnerText = (ex as Exception).Message;
                    exception_source.InnerText = (ex as Exception).Source;
                    exception_stackTrace.InnerText = (ex as Exception).StackTrace;
                    exception_TargetSite.InnerText = Convert.ToString((ex as Exception).TargetSite);

                    xml_message.AppendChild(exception);
                    xml_message.AppendChild(exception_source);
                    xml_message.AppendChild(exception_stackTrace);
                    xml_message.AppendChild(exception_TargetSite);
                }

                // SqlException derives from Exception, so a SQL error gets both the four general
                // elements above and this extra nested SQLException element.
                if (ex is SqlException)
                {
                    XmlElement SQLException = xml_document.CreateElement("SQLException");
                    XmlElement SQLException_LineNumber = xml_document.CreateElement("SQLException_LineNumber");
                    XmlElement SQLException_Procedure = xml_document.CreateElement("SQLException_Procedure");

                    SQLException_LineNumber.InnerText = (ex as SqlException).LineNumber.ToString();
                    SQLException_Procedure.InnerText = (ex as SqlException).Procedure;

                    SQLException.AppendChild(SQLException_LineNumber);
                    SQLException.AppendChild(SQLException_Procedure);

                    xml_message.AppendChild(SQLException);
                }
                
                return xml_message;
            }

            private bool AppendItemToXMLFile(MsgType msg_type, XmlElement FunctionStack, string error_message, string information_message, object exception)
            {
                // The first write on a new day switches to a new file. The name is rebuilt from
                // the directory, the stem minus its last eight characters (the old stamp), the new
                // stamp and the extension, so a name ending in " <stamp>.xml" keeps its space and
                // gets the new day's eight digits.
                if (DateTime.Today != Today)
                {
                    string stem = Path.GetFileNameWithoutExtension(this.filename);
                    // Must come before GetStrDate on the next line, which reads this field; in the
                    // opposite order the old day would be stamped again.
                    this.Today = DateTime.Today;
                    this.filename = Path.GetDirectoryName(this.filename) + "\\" + stem.Remove(stem.Length - 8) + GetStrDate() + Path.GetExtension(this.filename);
                    // The result of CreateXMLFile is not checked here; if creation fails, the
                    // ValidXMLFile test below returns false.
                    if (!File.Exists(this.filename))
                        CreateXMLFile(this.filename);
                }

                if (!ValidXMLFile(filename))
                {
                    return false;
                }

                // The file is loaded a second time after the validity check, and this Load is
                // outside a try. A file that changes between the two loads can therefore throw out
                // of the method.
                XmlDocument XmlDoc = new XmlDocument();
                XmlDoc.Load(this.filename);

                XmlElement xml_message = GetWriteXML(msg_type, FunctionStack, error_message, information_message, exception);

                XmlNode xml_message_document_node = (XmlNode)XmlDoc.ImportNode(xml_message, true);
                XmlNode root = XmlDoc.SelectSingleNode("//" + root_item);

                if (SortByDate == Log1.Sort.Ascending)
                {
                    // Appends the entry as the last child. On an empty root the reference node is
                    // null, and the entry becomes the only child either way.
                    root.InsertAfter(xml_message_document_node, root.LastChild);
                }
                else
                {
                    // Inserts the entry as the first child, so in Descending mode the file reads
                    // newest first.
                    root.InsertBefore(xml_message_document_node, root.FirstChild);
                }

                try
                {
                    XmlDoc.Save(filename);
                    return true;
                }
                catch (XmlException XmlEx)
                {
                    MyException = XmlEx;
                    return false;
                }
                catch (Exception ex)
                {
                    MyException = ex;
                    return false;
                }
            }

            private bool Write(MsgType msg_type, XmlElement FunctionStack, string error_message, string information_message, object exception)
            {
                // When writing is disabled, the method skips everything and still returns true, so
                // callers cannot tell that nothing was written.
                if (write_enabled)
                {
                    if (type == EventType.XmlFile)
                    {
                        // Write creates the file only when it is missing. An existing but
                        // malformed file is left as it is and makes AppendItemToXMLFile return
                        // false.
                        if (!File.Exists(this.filename))
                        {
                            if(!CreateXMLFile(this.filename))
                            {
                                return false;
                            }
                        }
                        if (!AppendItemToXMLFile(msg_type, FunctionStack, error_message, information_message, exception))
                        {
                            return false;
                        }
                    }
                    if (type == EventType.EventLog)
                    {
                        // Writes to the Application log under a source named after the
                        // application. Failures when writing the entry are caught below and stored
                        // in MyException.
                        EventLog EL = new EventLog();
                        EL.Log = "Application";
                        EL.Source = this.event_name;
                        try
                        {
                            // Searches the stack element for a FunctionName node and uses an empty
                            // name when there is none.
                            XmlNode function_node = FunctionStack.SelectSingleNode("//" + FunctionName);
                            string function_name = function_node == null ? "" : function_node.InnerText;
                            string write_string = GetWriteString(msg_type, function_name, error_message, information_message, exception);
                            switch (msg_type)
                            {
                            case Log1.MsgType.Error:
                                    
                                    EL.WriteEntry(write_string, EventLogEntryType.Error);
                                break;
                            case Log1.MsgType.Exception:
                                    EL.WriteEntry(write_string, EventLogEntryType.Error);
                                    break;
                                case Log1.MsgType.Information:
                                    EL.WriteEntry(write_string, EventLogEntryType.Information);
                                    break;
                                case Log1.MsgType.Warning:
                                    EL.WriteEntry(write_string, EventLogEntryType.Warning);
                                    break;
                            }
                        }
                        catch (Exception ex)
                        {
                            MyException = ex;
                            return false;
                        }
                    }
                }
                return true;
            }

            /// <summary>
            /// Builds the plain-text body of an event log entry as pseudo-tags. It opens with a tag
            /// named after the message type and the current time, then has function, error and
            /// information sections, followed by exception and SQL details when ex is of those
            /// types.
            /// </summary>
            private string GetWriteString(MsgType msg_type, string function_name, string error_message, string information_message, object ex)
            {
                StringBuilder sb = new StringBuilder("");
                string close_tag = "";
                if (this.type == EventType.XmlFile)
                {
                    sb.Append("\r\n****************************************************************************");
                }
                switch (msg_type)
                {
                    case MsgType.Error:
                        sb.Append("\r\n<Error occured='" + DateTime.Now + "'>");
                        close_tag = "\r\n</Error>\r\n";
                        break;
                    case MsgType.Exception:
                        sb.Append("\r\n<Exception occured='" + DateTime.Now + "'>");
                        close_tag = "\r\n</Exception>\r\n";
                        break;
                    case MsgType.Information:
                        sb.Append("\r\n<Information occured='" + DateTime.Now + "'>");
                        close_tag = "\r\n</Information>\r\n";
                        break;
                    case MsgType.Warning:
                        sb.Append("\r\n<Warning occured='" + DateTime.Now + "'>");
                        close_tag = "\r\n</Warning>\r\n";
                        break;
                }
                sb.Append("\r\n<function>\r\n" + "\t\t" + function_name + "\r\n</function>");
                
                sb.Append("\r\n<error>\r\n" + "\t\t" + error_message + "\r\n</error>");
                sb.Append("\r\n<information>\r\n" + "\t\t" + information_message + "\r\n</information>");
                // As in GetWriteXML, a SqlException meets both conditions, so it gets the general
                // exception sections and the line number and procedure sections.
                if (ex is Exception)
                {
                    sb.Append("\r\n\t<Exception.message>\r\n\t\t" + (ex as Exception).Message+"\r\n\t</Exception.message>");
                    sb.Append("\r\n\t<Exception.source>\r\n\t\t" + (ex as Exception).Source + "\r\n\t</Exception.source>");
                    sb.Append("\r\n\t<Exception.stackTrace>\r\n\t\t" + (ex as Exception).StackTrace + "\r\n\t</Exception.stackTrace>");
                    sb.Append("\r\n\t<Exception.TargetSite>\r\n\t\t" + (ex as Exception).TargetSite + "\r\n\t</Exception.TargetSite>");
                }

                if (ex is SqlException)
                {
                    sb.Append("\r\n\t<Exception.LineNumber>\r\n\t\t" + (ex as SqlException).LineNumber + "\r\n\t</Exception.LineNumber>");
                    sb.Append("\r\n\t<Exception.Procedure>\r\n\t\t" + (ex as SqlException).Procedure + "\r\n\t</Exception.Procedure>");
                }

                sb.Append(close_tag);
                return sb.ToString();
            }
        #endregion

        /// <summary>
        /// Reads settings from appSettings and falls back to defaults when a setting is missing or
        /// unreadable. A missing file key makes ToString throw on null, and the catch below builds
        /// a default path.
        /// </summary>
        public Log1()
        {
            bool IsSystemEvent = false;
            bool IsXmlFileEvent = true;

            //Evaluate Event File
            try
            {
                this.filename = ConfigurationManager.AppSettings[XMLEventFile].ToString();
            }
            catch
            {
                // The directory is taken from the path of the running executable. The log is then
                // named after the application domain with an ".xml" extension.
                this.filename = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AppDomain.CurrentDomain.FriendlyName);
                this.filename = System.IO.Path.GetDirectoryName(filename);
                this.filename = filename + "\\" +
                    Path.GetFileNameWithoutExtension(System.AppDomain.CurrentDomain.FriendlyName) + ".xml";
            }

            // Inserts a space and the eight-digit yyyyMMdd stamp before the extension, so
            // "app.xml" in a folder becomes "app <stamp>.xml" there. Month and day are
            // zero-padded, and the stamp moves on at the first write of each new day.
            filename = Path.GetDirectoryName(filename) +
            "\\" +
            Path.GetFileNameWithoutExtension(filename) +
            " " +
            GetStrDate() +
            Path.GetExtension(filename);


            //Evaluate Is System Event
            try
            {
                // Convert.ToBoolean gives false for a missing (null) value. A value that is not a
                // boolean throws FormatException, which is caught and also treated as false.
                IsSystemEvent = Convert.ToBoolean(ConfigurationManager.AppSettings[SystemEvent]);
            }
            catch
            {
                IsSystemEvent = false;
            }
            //Evaluate Is XmlFile Event
            try
            {
                IsXmlFileEvent = Convert.ToBoolean(ConfigurationManager.AppSettings[XMLEvent]);
            }
            catch
            {
                IsXmlFileEvent = false;
            }

            // The XML check comes after the event log check, so it wins when both settings are
            // true. If both are false, type keeps its initial XmlFile value, so the event log is
            // chosen only when SystemEvent is true and XMLEvent is not.
            if (IsSystemEvent)
            {
                type = EventType.EventLog;
            }
            if (IsXmlFileEvent)
            {
                type = EventType.XmlFile;
            }
        }

        /// <summary>
        /// The parameterless constructor runs first, so the file name still comes from
        /// configuration, but the passed Type replaces whatever destination the configuration
        /// chose.
        /// </summary>
        public Log1(EventType Type)
            : this()
        {
            type = Type;
        }

        /// <summary>
        /// With EnableWrite false, every Write call returns true without writing anything.
        /// </summary>
        public Log1(EventType Type, bool EnableWrite)
            : this(Type)
        {
            write_enabled = EnableWrite;
        }

        public bool WriteInformation(string sInformation)
        {
            // The information text goes in the information slot, and the error slot gets "" so its
            // element is left out.
            if (Write(MsgType.Information, GetFunctionStack(Environment.StackTrace), "", sInformation, null))
            {
                return true;
            }
            return false;
        }

        public bool WriteError(string error_message)
        {
            if (Write(MsgType.Error, GetFunctionStack(Environment.StackTrace), error_message, "", null))
            {
                return true;
            }
            return false;
        }

        public bool WriteWarning(string sInformation)
        {
            // A warning's text goes in the information slot, the same as WriteInformation; only
            // the Type attribute and the event log entry type differ.
            if (Write(MsgType.Warning, GetFunctionStack(Environment.StackTrace), "", sInformation, null))
            {
                return true;
            }
            return false;
        }

        public bool WriteException(Exception ex)
        {
            if (Write(MsgType.Exception, GetFunctionStack(Environment.StackTrace), "", "",ex))
            {
                return true;
            }
            return false;
        }

        public bool WriteException(Exception ex,string message)
        {
            // The extra message is written as the error text next to the exception details.
            if (Write(MsgType.Exception, GetFunctionStack(Environment.StackTrace), message, "", ex))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns a detached element named Stack with empty text. Write and GetFunctionName search
        /// it for a FunctionName child.
        /// </summary>
        public static XmlElement GetFunctionStack(string StackTrace)
        {
            XmlDocument xd = new XmlDocument();
            XmlElement xe_function_name = xd.CreateElement(Stack);
            xe_function_name.InnerText = "";
            return xe_function_name;
        }

        public static string GetFunctionName(string StackTrace)
        {
            // Searches for a FunctionName child of the element and returns its text, or "" when
            // there is no such node.
            XmlNode function_node = Log1.GetFunctionStack(StackTrace).SelectSingleNode(FunctionName);
            return function_node == null ? "" : function_node.InnerText;
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Common
{
    /// <summary>
    /// The old EchoTrack.xml beside the executable, read into the same key/value pairs ETSettings
    /// keeps, so its typed getters and defaults apply. A key is the element path below the root
    /// joined by '_', plus the attribute name: &lt;Sped WindowSize="700|500"/&gt; and
    /// &lt;Sped&gt;&lt;WindowSize&gt;700|500&lt;/WindowSize&gt;&lt;/Sped&gt; both give Sped_WindowSize.
    /// </summary>
    public class ETSettingsOld : ETSettings
    {
        public ETSettingsOld()
            : base(false)
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EchoTrack.xml");
            if (!File.Exists(file))
                return;

            List<string> path = new List<string>();
            XmlTextReader xrd = new XmlTextReader(file);
            while (xrd.Read())
            {
                switch (xrd.NodeType)
                {
                case XmlNodeType.Element:
                    if (xrd.Depth > 0)
                    {
                        path.RemoveRange(xrd.Depth - 1, path.Count - xrd.Depth + 1);
                        path.Add(xrd.Name);
                    }
                    while (xrd.MoveToNextAttribute())
                        this[string.Join("_", path.ToArray()) + (path.Count > 0 ? "_" : "") + xrd.Name] = xrd.Value;
                    break;
                case XmlNodeType.Text:
                case XmlNodeType.CDATA:
                    this[string.Join("_", path.ToArray())] = xrd.Value;
                    break;
                }
            }
            xrd.Close();
        }

        private string Get(string key, string def)
        {
            string value;
            return TryGetValue(key, out value) ? value : def;
        }

        public string DBConnection_DatabaseType => Get("DBConnection_DatabaseType", "SQLServer");
        public string DBConnection_SQLServer => Get("DBConnection_SQLServer", null);
        public string DBConnection_Database => Get("DBConnection_Database", null);
        public string DBConnection_UID => Get("DBConnection_UID", null);
        public string DBConnection_Password => Get("DBConnection_Password", null);
    }
}

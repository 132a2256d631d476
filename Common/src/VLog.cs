/*
 * Keeps one log file path per instance and appends timestamped lines to it through VTrace. The
 * path is folder\yyyy_MM\name. The folder comes from the given settings, or from the static
 * ETSettings value when no settings were passed. The path is rebuilt once a day has passed since
 * the last build, so a long-running process moves into each new month's folder.
 */
using System;

namespace Common
{
    public class VLog
    {
        public string m_sLogFileName;
        public string m_sFullLogFileName;

        private ETSettings m_Settings = null;

        private DateTime m_DateLogFileName;

        public VLog(ETSettings Settings, string sLogFileName)
        {
            m_sLogFileName = sLogFileName;
            m_Settings = Settings;
        }
        public void CreateLogFileName()
        {
            string sFolder = string.Empty;
            // Fallback used when no folder is configured: the bare name directly under the C drive
            // root.
            m_sFullLogFileName = @"C:\" + m_sLogFileName;
            if (m_Settings == null)
            {
                sFolder = ETSettings.Global_LogFolderStatic;
            }
            else
            {
                sFolder = m_Settings.Global_LogFolder;
            }
            if (!string.IsNullOrEmpty(sFolder))
            {
                if (sFolder[sFolder.Length - 1] != '\\')
                    sFolder = sFolder + '\\';
                sFolder = sFolder + DateTime.Now.ToString("yyyy_MM") + '\\';
                m_sFullLogFileName = sFolder + m_sLogFileName;

                if (!System.IO.Directory.Exists(sFolder))
                {
                    try
                    {
                        // If creating the folder fails, the error is ignored and the path still
                        // points into that folder.
                        System.IO.Directory.CreateDirectory(sFolder);
                    }
                    catch (Exception)
                    {
                    }
                }

            }

            // Stored as midnight of the build day; TraceTimeLog rebuilds the path once the clock
            // reaches the next midnight.
            m_DateLogFileName = DateTime.Now.Date;
        }
        public void TraceTimeLog(string Format, params object[] Params)
        {
            if (m_sLogFileName == string.Empty)
                return;

            // m_DateLogFileName starts at DateTime.MinValue, so the first call builds the path
            // without needing an explicit CreateLogFileName.
            if (DateTime.Now >= m_DateLogFileName.AddDays(1))
            {
                CreateLogFileName();
            }
            VTrace.TraceTimeMain(m_sFullLogFileName, Format, Params);

            return;
        }
    }
}

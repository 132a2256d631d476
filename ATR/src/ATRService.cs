/*
 * Hosts the scheduler as a Windows service. OnStart hands StartATR to a background delegate call,
 * which loads TachoTel.xml, checks the database login, records RUNNING and runs the Scheduler
 * until its Stop flag is set, retrying ten minutes after any failure. OnStop raises that flag and
 * records STOPPED.
 */
using Common;
using System;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.ServiceProcess;
using GemCard;


namespace ATR
{
    class ATRService : ServiceBase
    {
        Scheduler m_Scheduler;
        ETSettings m_Settings;
        private System.ComponentModel.IContainer components;

        public ATRService()
        {
            this.InitializeComponent();
            // Replaces the placeholder name set by InitializeComponent, so it must follow that
            // call; this name is also the event log source used later.
            this.ServiceName = Path.GetFileNameWithoutExtension(typeof(ATRService).Assembly.Location);
            // Makes relative paths such as TachoTel.xml and Exceptions_ATR.txt resolve in the
            // assembly's own folder.
            Directory.SetCurrentDirectory(Path.GetDirectoryName(typeof(ATRService).Assembly.Location));
        }

        protected override void OnStart(string[] args)
        {
            // BeginInvoke runs StartATR on a thread-pool thread, so OnStart returns at once while
            // StartATR keeps looping.
            new RunATR(StartATR).BeginInvoke(null, null);
        }

        protected override void OnStop()
        {
            try
            {
                // Run tests this flag once per one-second pass, so a running pass finishes first;
                // exceptions, for instance a null scheduler or settings before StartATR created
                // them, are ignored.
                m_Scheduler.Stop = true;
                ATRCommon.SetServiceState(m_Settings.DBCP, -1, ATRCommon.SERVICE_STATUS.STOPPED, String.Empty);
            }
            catch (Exception)
            {                
            }
        }

        delegate void RunATR();
        void StartATR()
        {            
            while (true)
            {
                try
                {                    
                    if (!EventLog.SourceExists(this.ServiceName))
                        EventLog.CreateEventSource(this.ServiceName, "Application");

                    // settings read
                    m_Settings = new ETSettings(true, "TachoTel.xml");

                    new ETSQLClass().CheckLogin(m_Settings.UserInfo.Uid, m_Settings.UserInfo.Password, m_Settings.DBCP);
                    ATRCommon.SetServiceState(m_Settings.DBCP, -1, ATRCommon.SERVICE_STATUS.RUNNING, String.Empty);

                    Localizer L = new Localizer(m_Settings.DBCP);
                    m_Scheduler = new Scheduler(m_Settings.DBCP, m_Settings, L, this.ServiceName);
                    m_Scheduler.Run();
                    break;
                }
                catch (ThreadAbortException)
                {
                    // Mono ends the process after OnStop by aborting this thread: STOPPED stays the last state.
                }
                catch (Exception ex)
                {
                    try
                    {
                        // The inner try keeps a failure here, such as m_Settings still being null,
                        // from skipping the trace file and event log entry.
                        ATRCommon.SetServiceState(m_Settings.DBCP, -1, ATRCommon.SERVICE_STATUS.ERROR, ex.Message);
                    }
                    catch (Exception)
                    {
                    }
                    VTrace.TraceTimeMain("Exceptions_ATR.txt", ex.Message + System.Environment.NewLine + ex.StackTrace);

                    EventLog.WriteEntry(this.ServiceName,
                        String.Format("TachoTel error - general error ({0})", ex.Message),
                        EventLogEntryType.Error);            
                }

                // Waits 600000 ms (10*60*1000) before the next attempt; a normal return from Run
                // leaves the loop through break instead.
                Thread.Sleep(10*60*1000);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.ServiceName = "Service1";
        }
    }
}

using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Runs a window's message loop on an STA thread the way the program does. Once a window of the
    /// wanted type is idle, check runs on it and it is closed; any other window on top (a message
    /// box) is given to answer or closed; a message box's text is kept, and another window's title when it is closed.
    /// </summary>
    internal static class WinFormsRunner
    {
        public static readonly Common.CommonObjects.DB_CP Db = new Common.CommonObjects.DB_CP
        {
            DB_Type = Common.DatabaseType.SQLServer, DB_Host = "127.0.0.1,14330", DB_DBName = "EchoTrack_Full",
            DB_UserName = "ETUser", DB_UserPassword = "atr", Lang = "CSY"
        };

        // A connection of a test's own, a name no other row has, and SQL run through the product's DB layer
        public static Common.CommonObjects.DB_CP NewDb() { return Db.DeepCopy(); }
        public static string Unique(string prefix) { return prefix + Guid.NewGuid().ToString("N").Substring(0, 10); }
        public static void Exec(string sql) { new Common.ETSQLClass().Exec(NewDb(), sql); }
        public static int Insert(string sql) { return new Common.ETSQLClass().GetScalar(NewDb(), sql + " returning id").ToInt32(); }

        public static int RunMain(string mode, Type window, Action<Form> check, List<string> messages = null, Action<Form> answer = null)
        {
            return Run(() => (int)typeof(ATR.ATR).Assembly.EntryPoint.Invoke(null, new object[] { new[] { mode } }), window, check, messages, answer);
        }

        public static void RunForm(Func<Form> create, Action<Form> check, List<string> messages = null, Action<Form> answer = null)
        {
            Run(() => { Form f = create(); Application.Run(f); return 0; }, null, check, messages, answer);
        }

        public static int Run(Func<int> start, Type window, Action<Form> check, List<string> messages, Action<Form> answer = null)
        {
            int rc = -1;
            bool ran = false;
            Exception err = null;
            Thread t = new Thread(() =>
            {
                Form main = null;
                bool checking = false;
                HashSet<Form> answered = new HashSet<Form>();
                EventHandler idle = null;
                idle = (s, e) =>
                {
                    if (Application.OpenForms.Count == 0)
                        return;
                    Form top = Application.OpenForms[Application.OpenForms.Count - 1];
                    if (main == null && (window == null || top.GetType() == window))
                        main = top;
                    if (top != main)
                    {
                        if (answered.Contains(top))
                            return;
                        FieldInfo text = top.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        if (text != null)
                            messages?.Add((string)text.GetValue(top));
                        if (answer != null && answered.Add(top))
                            answer(top);
                        else
                        {
                            if (text == null)
                                messages?.Add(top.Text);
                            top.Close();
                        }
                        return;
                    }
                    // Idle also comes from inside the window's Load (DoEvents); wait until Load is over.
                    if (checking || Environment.StackTrace.Contains("OnLoad"))
                        return;
                    checking = ran = true;
                    try { check?.Invoke(main); }
                    catch (Exception x) { err = x; }
                    Application.Idle -= idle;
                    main.Close();
                };
                Application.Idle += idle;
                // Mono's WindowsFormsSynchronizationContext posts to the process's first UI thread; post to this one.
                WindowsFormsSynchronizationContext.AutoInstall = false;
                SynchronizationContext.SetSynchronizationContext(new ThreadContext());
                try { rc = start(); }
                catch (Exception x) { err = err ?? x; }
                Application.Idle -= idle; // Mono's Idle is one event for all threads: a run without its window leaves no handler behind
            });
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            Assert.True(t.Join(90000), "the window did not close");
            if (err != null)
                throw err;
            Assert.True(ran || check == null, "the window did not come up");
            return rc;
        }

        private class ThreadContext : SynchronizationContext
        {
            private readonly Control m_Control = new Control();

            public ThreadContext() { m_Control.CreateControl(); }

            public override void Post(SendOrPostCallback d, object state) { m_Control.BeginInvoke(d, state); }

            public override void Send(SendOrPostCallback d, object state) { m_Control.Invoke(d, state); }
        }

        public static Control Find(Form f, string name)
        {
            return f.Controls.Find(name, true)[0];
        }
    }
}

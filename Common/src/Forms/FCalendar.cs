/*
 * Modal date picker: Run opens the form with its MonthCalendar preset to the caller's date.
 * Picking a date sets DialogResult to OK, which closes the modal dialog and lets Run copy the
 * chosen day back through the ref argument.
 */
using System;
using System.Windows.Forms;

namespace Common.Forms
{
    /// <summary>
    /// FCalendar - fce ShowDialog vraci OK, pokud byl datum vybran
    /// </summary>
    public class FCalendar : Form
    {
        #region Cosntructor - Dispose - InitializeComponent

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
            X_Calendar = new System.Windows.Forms.MonthCalendar();
            SuspendLayout();
            //
            // X_Calendar
            //
            X_Calendar.Location = new System.Drawing.Point(0, 1);
            X_Calendar.Name = "X_Calendar";
            X_Calendar.TabIndex = 0;
            X_Calendar.DateSelected += new System.Windows.Forms.DateRangeEventHandler(X_Calendar_DateSelected);
            //
            // FCalendar
            //
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(158, 157);
            Controls.Add(X_Calendar);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            Name = "FCalendar";
            ShowIcon = false;
            ShowInTaskbar = false;
            ResumeLayout(false);
        }

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MonthCalendar X_Calendar;

        public FCalendar()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns true and overwrites dt with the picked day only when the dialog ended with OK;
        /// closing the window any other way returns false and leaves dt unchanged.
        /// </summary>
        public static Boolean Run(ref DateTime dt)
        {
            FCalendar FC = new FCalendar();
            FC.X_Calendar.SetDate(dt);
            if (FC.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                dt = FC.X_Calendar.SelectionStart;
                
                return (true);
            }
            else
                return (false);
        }

        private void X_Calendar_DateSelected(Object sender,
                                             DateRangeEventArgs e)
        {
            DialogResult = DialogResult.OK;
        }
    }
}

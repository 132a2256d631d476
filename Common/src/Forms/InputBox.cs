/*
 * Prompts the user for one line of text in a modal dialog and hands it back through a ref string.
 * Show creates a new form, overrides whichever captions are non-null, seeds the text box and sets
 * the OK state before showing it. While the dialog is open, TextChanged gates OK on the minimum
 * length. The OK handler runs the caller's check and closes with OK only when the check returns
 * normally. A thrown check error is reported through the supplied localizer, or through the static
 * Localizer method when none was given, and the dialog stays open.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using static Common.CommonObjects;

namespace Common.Forms
{
    /// <summary>
    /// Modal text prompt. OK is enabled only once the text has at least m_MinChars characters, and
    /// it closes the form only if the check function does not throw.
    /// </summary>
    public class InputBox : Form
    {
        /// <summary>
        /// A null hook, as with a form built through the constructor alone, means OK accepts any
        /// text that meets the length gate.
        /// </summary>
        public delegate Object CheckDelegate(String Data);
        
        private CheckDelegate m_CheckFunction;
        /// <summary>
        /// Set only by the constructor and compared with Text.Length, so zero or a negative value
        /// never disables OK.
        /// </summary>
        private Int32 m_MinChars;

        /// <summary>
        /// Assigned by Show after construction; null selects the static error reporter in
        /// B_OK_Click.
        /// </summary>
        private Localizer m_L;

        #region Constructor - Dispose - InitializeComponent
        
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
            L_Text = new System.Windows.Forms.Label();
            T_Text = new System.Windows.Forms.TextBox();
            B_OK = new System.Windows.Forms.Button();
            B_Cancel = new System.Windows.Forms.Button();
            SuspendLayout();

            //
            // L_Text
            //
            L_Text.AutoSize = true;
            L_Text.Location = new System.Drawing.Point(12, 9);
            L_Text.Name = "L_Text";
            L_Text.Size = new System.Drawing.Size(76, 13);
            L_Text.TabIndex = 0;
            L_Text.Text = "Zadej hodnotu";
            //
            // T_Text
            //
            T_Text.Location = new System.Drawing.Point(12, 25);
            T_Text.Name = "T_Text";
            T_Text.Size = new System.Drawing.Size(288, 20);
            T_Text.TabIndex = 1;
            T_Text.TextChanged += new System.EventHandler(T_Text_TextChanged);
            //
            // B_OK
            //
            B_OK.Location = new System.Drawing.Point(144, 63);
            B_OK.Name = "B_OK";
            B_OK.Size = new System.Drawing.Size(75, 23);
            B_OK.TabIndex = 2;
            B_OK.Text = "OK";
            B_OK.UseVisualStyleBackColor = true;
            B_OK.Click += new System.EventHandler(B_OK_Click);
            //
            // B_Cancel
            //
            B_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            B_Cancel.Location = new System.Drawing.Point(225, 63);
            B_Cancel.Name = "B_Cancel";
            B_Cancel.Size = new System.Drawing.Size(75, 23);
            B_Cancel.TabIndex = 3;
            B_Cancel.Text = "Storno";
            B_Cancel.UseVisualStyleBackColor = true;
            //
            // InputBox
            //
            AcceptButton = B_OK;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = B_Cancel;
            ClientSize = new System.Drawing.Size(313, 98);
            Controls.Add(B_Cancel);
            Controls.Add(B_OK);
            Controls.Add(T_Text);
            Controls.Add(L_Text);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "InputBox";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "InputBox";
            ResumeLayout(false);
            PerformLayout();
        }
        
        #endregion
        
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label L_Text;
        private System.Windows.Forms.TextBox T_Text;
        private System.Windows.Forms.Button B_OK;
        private System.Windows.Forms.Button B_Cancel;

        public InputBox(Int32 MinChars)
        {
            InitializeComponent();
            
            m_MinChars = MinChars;
            
        }
        
        public static DialogResult Show(Localizer L,
                                        CheckDelegate F,
                                        String sLabel,
                                        String sName,
                                        ref String sData)
        {
            // MinChars 0 keeps OK enabled even for empty text.
            return Show(L, F, sLabel, sName, ref sData, null, null, 0);
        }

        public static DialogResult Show(Localizer L,
                                        CheckDelegate F,
                                        String sLabel,
                                        String sName,
                                        ref String sData,
                                        String sOK,
                                        String sCancel,
                                        Int32 MinChars)
        {
            DialogResult DR;
            InputBox FIB = new InputBox(MinChars);
            FIB.m_L = L;
            FIB.m_CheckFunction = F;
            // Null strings keep the designer captions.
            if (sOK != null)
                FIB.B_OK.Text = sOK;
            if (sCancel != null)
                FIB.B_Cancel.Text = sCancel;
            if (sName != null)
                FIB.Text = sName;
            if (sLabel != null)
                FIB.L_Text.Text = sLabel;
            FIB.T_Text.Text = sData;
            // Assigning text equal to the current text raises no TextChanged, so the OK state is
            // evaluated here explicitly. With MinChars 3 and "ab", OK starts disabled.
            FIB.T_Text_TextChanged(null, null);

            // Blocks until the OK handler sets DialogResult, or until the Cancel button or Escape
            // closes the form with Cancel.
            DR = FIB.ShowDialog();

            // On cancel, sData is left unchanged.
            if (DR == DialogResult.OK)
                sData = FIB.T_Text.Text;

            return DR;
        }

        private void T_Text_TextChanged(object sender, EventArgs e)
        {
            // With m_MinChars 3, "abc" gives 3 >= 3 and enables OK, and deleting back to "ab"
            // disables it again.
            B_OK.Enabled = T_Text.Text.Length >= m_MinChars;
        }

        /// <summary>
        /// B_OK has no DialogResult of its own, so this handler alone closes the form with OK.
        /// </summary>
        private void B_OK_Click(object sender, EventArgs e)
        {
            try
            {
                // The check rejects input by throwing, and its return value is ignored. On an
                // exception the dialog stays open with the text intact.
                if (m_CheckFunction != null)
                {
                    m_CheckFunction(T_Text.Text);
                }
                // Setting DialogResult on a modal form closes it, so ShowDialog in Show returns OK
                // and the text is copied out.
                DialogResult = DialogResult.OK;
            }
            catch (Exception Ex)
            {
                if (m_L != null)
                {
                    m_L.ShowException(Ex);
                }
                else
                {
                    Localizer.ShowExceptionS(Ex);
                }
            }
        }
    }
}

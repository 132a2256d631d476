/*
 * A test window for a smart-card reader. On load it creates one SmartCardReader, hooks its
 * inserted and removed events and fills the reader list. Connect starts and connects the chosen
 * reader and prints the ATR. Send turns the hex text into bytes and prints both the sent bytes and
 * the reply. Disconnect unpowers the card and stops the reader. Each handler catches its own
 * exceptions and writes the message into txtInfo.
 */
using System;
using System.Windows.Forms;
using GemCard;

namespace ATR
{
    /// <summary>
    /// Smart-card reader test: picks a reader, connects to its card and shows the ATR, sends one APDU
    /// given in hex and shows the answer, disconnects.
    /// </summary>
    public class TestSC : Form
    {
        /// <summary>
        /// Created once in TestSC_Load. If that constructor throws, this stays null, and every
        /// later button shows the resulting exception message.
        /// </summary>
        private SmartCardReader m_Card;

        private System.Windows.Forms.Label L_Reader;
        private System.Windows.Forms.ComboBox cmbReader;
        private System.Windows.Forms.Button B_Connect;
        private System.Windows.Forms.Button B_Disconnect;
        private System.Windows.Forms.Label L_APDU;
        private System.Windows.Forms.TextBox T_APDU;
        private System.Windows.Forms.Button B_Send;
        private System.Windows.Forms.TextBox txtInfo;

        public TestSC()
        {
            InitializeComponent();
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.L_Reader = new System.Windows.Forms.Label();
            this.cmbReader = new System.Windows.Forms.ComboBox();
            this.B_Connect = new System.Windows.Forms.Button();
            this.B_Disconnect = new System.Windows.Forms.Button();
            this.L_APDU = new System.Windows.Forms.Label();
            this.T_APDU = new System.Windows.Forms.TextBox();
            this.B_Send = new System.Windows.Forms.Button();
            this.txtInfo = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // L_Reader
            // 
            this.L_Reader.AutoSize = true;
            this.L_Reader.Location = new System.Drawing.Point(12, 15);
            this.L_Reader.Name = "L_Reader";
            this.L_Reader.Text = "Reader";
            // 
            // cmbReader
            // 
            this.cmbReader.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbReader.Location = new System.Drawing.Point(60, 12);
            this.cmbReader.Name = "cmbReader";
            this.cmbReader.Size = new System.Drawing.Size(300, 21);
            this.cmbReader.TabIndex = 0;
            // 
            // B_Connect
            // 
            this.B_Connect.Location = new System.Drawing.Point(366, 11);
            this.B_Connect.Name = "B_Connect";
            this.B_Connect.Size = new System.Drawing.Size(75, 23);
            this.B_Connect.TabIndex = 1;
            this.B_Connect.Text = "Connect";
            this.B_Connect.UseVisualStyleBackColor = true;
            this.B_Connect.Click += new System.EventHandler(this.B_Connect_Click);
            // 
            // B_Disconnect
            // 
            this.B_Disconnect.Location = new System.Drawing.Point(447, 11);
            this.B_Disconnect.Name = "B_Disconnect";
            this.B_Disconnect.Size = new System.Drawing.Size(75, 23);
            this.B_Disconnect.TabIndex = 4;
            this.B_Disconnect.Text = "Disconnect";
            this.B_Disconnect.UseVisualStyleBackColor = true;
            this.B_Disconnect.Click += new System.EventHandler(this.B_Disconnect_Click);
            // 
            // L_APDU
            // 
            this.L_APDU.AutoSize = true;
            this.L_APDU.Location = new System.Drawing.Point(12, 44);
            this.L_APDU.Name = "L_APDU";
            this.L_APDU.Text = "APDU";
            // 
            // T_APDU
            // 
            this.T_APDU.Location = new System.Drawing.Point(60, 41);
            this.T_APDU.Name = "T_APDU";
            this.T_APDU.Size = new System.Drawing.Size(300, 20);
            this.T_APDU.TabIndex = 2;
            this.T_APDU.Text = "00A4020C020002";
            // 
            // B_Send
            // 
            this.B_Send.Location = new System.Drawing.Point(366, 40);
            this.B_Send.Name = "B_Send";
            this.B_Send.Size = new System.Drawing.Size(75, 23);
            this.B_Send.TabIndex = 3;
            this.B_Send.Text = "Send";
            this.B_Send.UseVisualStyleBackColor = true;
            this.B_Send.Click += new System.EventHandler(this.B_Send_Click);
            // 
            // txtInfo
            // 
            this.txtInfo.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.txtInfo.Location = new System.Drawing.Point(12, 70);
            this.txtInfo.Multiline = true;
            this.txtInfo.Name = "txtInfo";
            this.txtInfo.ReadOnly = true;
            this.txtInfo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtInfo.Size = new System.Drawing.Size(510, 200);
            this.txtInfo.TabIndex = 5;
            // 
            // TestSC
            // 
            this.AcceptButton = this.B_Send;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(534, 282);
            this.Controls.Add(this.L_Reader);
            this.Controls.Add(this.cmbReader);
            this.Controls.Add(this.B_Connect);
            this.Controls.Add(this.B_Disconnect);
            this.Controls.Add(this.L_APDU);
            this.Controls.Add(this.T_APDU);
            this.Controls.Add(this.B_Send);
            this.Controls.Add(this.txtInfo);
            this.Name = "TestSC";
            this.Text = "Smart card test";
            this.Load += new System.EventHandler(this.TestSC_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private void TestSC_Load(object sender, EventArgs e)
        {
            try
            {
                m_Card = new SmartCardReader();
                m_Card.OnSmartCardInserted += new SmartCardReader.InsertedEventHandler(this.OnCardInserted);
                m_Card.OnSmartCardRemoved += new SmartCardReader.RemovedEventHandler(this.OnCardRemoved);
                cmbReader.Items.AddRange(m_Card.Readers);
                // A reader is chosen only when one exists, because setting SelectedIndex to 0 on
                // an empty list throws.
                if (cmbReader.Items.Count > 0)
                    cmbReader.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                AddInfo(ex.Message);
            }
        }

        private void B_Connect_Click(object sender, EventArgs e)
        {
            try
            {
                m_Card.Start((string)cmbReader.SelectedItem);
                m_Card.Connect(m_Card.ActualReader);
                AddInfo("Connected to " + m_Card.ActualReader);
                AddInfo("ATR = " + Hex(m_Card.GetATR()));
            }
            catch (Exception ex)
            {
                AddInfo(ex.Message);
            }
        }

        private void B_Send_Click(object sender, EventArgs e)
        {
            try
            {
                // Blanks are removed so "00 A4 02" is read like "00A402". Each two characters
                // become one byte, and an odd trailing character is dropped. For example, "00A"
                // gives the single byte 0x00. A pair that is not hex makes Convert throw, and the
                // catch below reports it.
                string text = T_APDU.Text.Replace(" ", string.Empty);
                byte[] apdu = new byte[text.Length / 2];
                for (int i = 0; i < apdu.Length; i++)
                    apdu[i] = Convert.ToByte(text.Substring(2 * i, 2), 16);
                // The request is echoed before sending, so it still shows when SendCommand throws.
                AddInfo("> " + Hex(apdu));
                AddInfo("< " + Hex(m_Card.SendCommand(apdu)));
            }
            catch (Exception ex)
            {
                AddInfo(ex.Message);
            }
        }

        private void B_Disconnect_Click(object sender, EventArgs e)
        {
            try
            {
                // The card is disconnected before the reader is stopped, the reverse of the order
                // in B_Connect_Click.
                m_Card.Disconnect(DISCONNECT.SCARD_UNPOWER_CARD);
                m_Card.Stop();
                AddInfo("Disconnected");
            }
            catch (Exception ex)
            {
                AddInfo(ex.Message);
            }
        }

        /// <summary>
        /// These events can be raised off the UI thread, so they go through MyAddInfo rather than
        /// AddInfo.
        /// </summary>
        private void OnCardInserted(string reader)
        {
            MyAddInfo("Card inserted in " + reader);
        }

        private void OnCardRemoved(string reader)
        {
            MyAddInfo("Card removed from " + reader);
        }

        private void MyAddInfo(string message)
        {
            if (txtInfo.InvokeRequired)
            {
                // Invoke runs AddInfo on the UI thread and waits for it. The return keeps the
                // message from being appended a second time.
                Invoke(new MyDelegateAddInfo(AddInfo), message);
                return;
            }

            AddInfo(message);
        }

        private void AddInfo(string message)
        {
            txtInfo.AppendText(message + Environment.NewLine);
        }

        private static string Hex(byte[] data)
        {
            // BitConverter writes "00-A4-02", and replacing the dashes gives "00 A4 02".
            return BitConverter.ToString(data).Replace("-", " ");
        }
    }
}

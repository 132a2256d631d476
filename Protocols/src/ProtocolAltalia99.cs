/*
 * Handles the Altalia 99 protocol for a mobile unit. An incoming binary SMS payload is ASCII text
 * whose comma-separated fields start with a report type. Supported types are decoded into a DRBase
 * record, logged, saved, and used to refresh the car's status flags and GPRS parameters. The class
 * also builds the car's two context menus: each item's Tag carries a HandlePopupMenuData, which
 * HandlePopupMenuCommand reads back to dispatch to a private command method. Those methods confirm
 * with the user, queue an SMS or command through the ProtocolAltalia helpers, and record an event
 * through m_Events.
 */
using System;
using System.Text;
using System.Data;
using System.Windows.Forms;
using System.Globalization;
using Common;
using static Common.CommonObjects;
using static Common.CommonMethods;
using Common.Forms;

namespace Protocols
{
    /// <summary>
    /// Relies on state inherited from ProtocolAltalia: m_DBCP for database calls, m_L for localized
    /// strings and exception display, m_Log for logging and m_Events for car events.
    /// </summary>
    class ProtocolAltalia99 : ProtocolAltalia
    {
        /// <summary>
        /// Protocol constants; m_Protocol is the text written into every record decoded by
        /// DecodeGTCTN as SampleProtocol.
        /// </summary>
        public readonly int m_MJConfigDataLength = 0;
        public readonly string m_Protocol = "Altalia_99";
        public readonly int m_ProtocolNumber = 99;
        public readonly byte m_ProtocolMajor = 9;
        public readonly byte m_ProtocolMinor = 9;

        /// <summary>
        /// Passes the database connection, localizer and log straight to ProtocolAltalia; nothing
        /// else is set up here.
        /// </summary>
        public ProtocolAltalia99(DB_CP DBCP, Localizer L, EtTraceListener Log) : base(DBCP, L, Log)
        {

        }

        /// <summary>
        /// Fills rec from the split fields of one report, where ra[0] is the report type and fields
        /// 6 to 15 are read by fixed position. A report with fewer than 16 fields, or a field that
        /// fails to parse or overflows its target type, throws inside the try, and the method
        /// returns false. On success it returns true with rec ready for Save.
        /// </summary>
        public bool DecodeGTCTN(DRBase rec, UDP_OnePacket.Command_Info CI, string[] ra)
        {
            bool boRes = true;

            try
            {
                // The send time is left unknown as MinValue and the saved time is now in UTC.
                // SampleSource 0 is what later makes HandleIncomingSMSBinary update the last
                // loaded sample time.
                rec.SampleProtocol = m_Protocol;
                rec.SampleSend = DateTime.MinValue;
                rec.SampleSaved = DateTime.UtcNow;
                rec.SampleSource = 0;
                rec.IdCar = CI.IdCar;
                rec.IdMj = CI.IdMj;

                // Field 15 must be exactly 14 digits in year, month, day, hour, minute, second
                // order, parsed with the invariant culture; any other form throws and the decode
                // fails.
                rec.SampleTime = DateTime.ParseExact(ra[15], "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
                // The raw report is kept by joining the split fields back with commas, which
                // rebuilds the received text exactly.
                rec.SampleData = string.Join(",", ra);
                rec.Age = 0;

                rec.WgsX = ETConvert.StringToDoubleEx(ra[13]);
                rec.WgsY = ETConvert.StringToDoubleEx(ra[14]);
                // Speed passes through a double and Convert.ToByte, which rounds to the nearest
                // whole number, so 42.6 becomes 43; a speed above 255 throws OverflowException and
                // fails the whole decode.
                rec.SpeedGps = Convert.ToByte(ETConvert.StringToDoubleEx(ra[10]));

                // Only an ignition field of exactly 1 sets BinIn to 1; any other byte value gives
                // 0, and non-numeric text throws.
                byte ignStatus = Convert.ToByte(ra[6]);
                rec.BinIn = (byte)(ignStatus == 1 ? 1 : 0);

                // This decoder reads no tacho or item configuration fields, so all three are
                // zeroed.
                rec.Tacho = 0;
                rec.ItemsCfgHi = 0;
                rec.ItemsCfg = 0;
                // Heading is stored halved to fit a byte: 359 becomes 179 by integer division.
                // Field 11 must be integer text, and a value of 512 or more overflows the byte and
                // fails the decode.
                rec.Azimuth = Convert.ToByte(Convert.ToInt32(ra[11]) / 2);
                // Altitude is parsed as a double, then rounded into a signed 16-bit value.
                rec.Altitude = Convert.ToInt16(ETConvert.StringToDoubleEx(ra[12]));

                // Fields 9 and 8 must be plain unsigned integer text, while field 7 goes through a
                // double conversion first and is rounded into the 16-bit value.
                rec.Ad2 = Convert.ToUInt16(ra[9]);
                rec.Ad3 = Convert.ToUInt16(ra[8]);
                rec.Ad4 = Convert.ToUInt16(ETConvert.StringToDoubleEx(ra[7]));

                // GpsTime is the sample time as an OLE Automation date, so GpsValid is true for
                // any sample time after that format's zero point.
                rec.GpsTime = rec.SampleTime.ToOADate();
                rec.GpsValid = (rec.GpsTime > 0);
                // Status puts GPS validity in bit 0 and maps bits of whatever rec.Alarm holds to
                // upper flags: 1 to 0x080000, 2 to 0x010000, 4 to 0x020000, 8 to 0x040000 and 16
                // to 0x1000000. For example, valid GPS with Alarm 6 gives 0x01 | 0x010000 |
                // 0x020000 = 0x030001.
                rec.Status = (rec.GpsValid ? 0x01 : 0x00) |
                    ((rec.Alarm & 2) != 0 ? 0x010000 : 0x00) |
                    ((rec.Alarm & 4) != 0 ? 0x020000 : 0x00) |
                    ((rec.Alarm & 8) != 0 ? 0x040000 : 0x00) |
                    ((rec.Alarm & 16) != 0 ? 0x1000000 : 0x00) |
                    ((rec.Alarm & 1) != 0 ? 0x080000 : 0x00);

                // The JTSK coordinates are converted from the parsed WGS pair by Wgs2Jtsk.
                rec.Jtsk = Common.Souradnice.Wgs2Jtsk(rec.WgsX, rec.WgsY);
                return boRes;
            }
            catch
            {
                // Any parse or conversion error ends here; the caller still logs the record but
                // skips saving it.
                return false;
            }
        }

        #region override

        public override bool DecodeDRGeneral(DRGeneral rec, SampleInfo si, RecordHeader rh, byte[] data, ref int i)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override bool DecodeDRTCO(DRTCO rec, SampleInfo si, RecordHeader rh, byte[] data, ref int i)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override bool DecodeDRBase(DRBase rec, SampleInfo si, RecordHeader rh, byte[] data, ref int i)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override bool DecodeDRStatistic(DRStatistic rec, SampleInfo si, RecordHeader rh, byte[] data, ref int i)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override bool DecodeDRCard(DRCard rec, SampleInfo si, RecordHeader rh, byte[] data, ref int i)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override bool DecodeDRDiag(DRDiag rec, SampleInfo si, RecordHeader rh, byte[] data, ref int i)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override bool DecodeDRTerminal(DRTerminal rec, SampleInfo si, RecordHeader rh, byte[] data, ref int i)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override bool DecodeDRTab1D(DRTab1D rec, SampleInfo si, RecordHeader rh, byte[] data, ref int i)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override bool DecodeDRTab2D(DRTab2D rec, SampleInfo si, RecordHeader rh, byte[] data, ref int i)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override bool DecodeDRCarInfo(DRCarInfo rec, SampleInfo si, RecordHeader rh, byte[] data, ref int i)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override bool EncodeMJConfig(ref byte[] Data, BBParams bbp)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override bool EncodePrytanisOrder(ref byte[] Data, int IdOrder)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override bool EncodePrytanisOrder2(ref byte[] Data, int IdOrder)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override bool EncodeNorisOrder2(ref byte[] Data, int IdOrder)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override bool EncodeOrderTP1(ref byte[] Data, int IdOrder)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Entry point for a binary SMS. It decodes Data as ASCII, splits it on commas and
        /// dispatches on the first field. The result is true whenever no exception reaches the
        /// catch, even for an unknown type or a failed decode, so false means an exception such as
        /// a failing database call, not a bad report.
        /// </summary>
        public override bool HandleIncomingSMSBinary(UDP_OnePacket.Command_Info CI, DateTime Time,
            string Phone, byte[] Data, int Length, BBParams Params)
        {
            bool boRes = false;
            DRBase rec;
            // Built before the try, so a failure while loading the GPRS parameters for CI.IdMj
            // escapes to the caller instead of being logged. Once built, it is saved at the end
            // whatever the report type.
            BBGPRSParams bbgprs = new BBGPRSParams(m_DBCP, m_L, CI.IdMj);
            string dataAsString;
            string[] sortedData;
            
            try
            {
                dataAsString = Encoding.ASCII.GetString(Data);
                sortedData = dataAsString.Split(',');


                // Split always returns at least one element, so field 0 exists even for empty
                // data; an empty or unrecognised first field takes the warning branch.
                switch (sortedData[0])
                {
                    // These five report types are all decoded by DecodeGTCTN with the same field
                    // positions.
                    case "+RESP:GTCTN":
                    case "+RESP:GTGEO":
                    case "+RESP:GTRTL":
                    case "+RESP:GTSTR":
                    case "+RESP:GTNMR":
                        rec = new DRBase(m_DBCP, m_Log);
                        boRes = DecodeGTCTN(rec, CI, sortedData);

                        // The record goes to the log before the success check, so reports that
                        // fail to decode are still kept there.
                        rec.Save2Log(true); // Uložit do logu                             
                        if (boRes) // Dekodování přijaté zprávy proběhlo OK
                        {
                            rec.Save(); // Uložit do db                                
                            // DecodeGTCTN always sets SampleSource to 0, so every successful
                            // decode advances MemLoadLastSample to this sample's time.
                            if (rec.SampleSource == 0)
                            {
                                bbgprs.MemLoadLastSample = rec.SampleTime;
                            }

                            // Each flag is written only when the stored car status disagrees with
                            // the record, which avoids a status write per report; BAD_GPS is set
                            // while GPS is invalid.
                            if (((CI.CarStatus & (int)OBStatus.CAR_STATUS_BAD_GPS) > 0) != (!rec.GpsValid))
                            {
                                CarSetStatus(CI.IdCar, (int)OBStatus.CAR_STATUS_BAD_GPS, !rec.GpsValid);                                  
                            } 
                            // The alarm flag follows rec.Alarm > 1, so an Alarm value of exactly 1
                            // leaves it cleared even though that value still sets 0x080000 in
                            // Status.
                            if (((CI.CarStatus & (int)OBStatus.CAR_STATUS_ALARM) > 0) != (rec.Alarm > 1))
                            {
                                CarSetStatus(CI.IdCar, (int)OBStatus.CAR_STATUS_ALARM, rec.Alarm > 1);                                       
                            }
                                
                        }
                        else
                        {
                            m_Log.WriteLineError("Záznam se nepodařilo úspešně dekódovat, vložení do databáze stornováno");
                        }
                        break;

                    default:
                        m_Log.WriteLineWarning(string.Format("Neznámý typ záznamu z MJ (type = {0})", sortedData[0]));
                        break;
                }
                 
                // GPRS parameters are saved for every message that gets this far, decoded or not;
                // a failed save is only logged.
                if (!bbgprs.Save())
                {
                    m_Log.WriteLineError("GPRSParams: vložení do db se nezdařilo");
                }

                // Marks the car as having communicated for any message that reaches this point,
                // whether its type is known or not.
                CarSetCommunication(CI.IdCar);
                boRes = true;
            }
            catch (Exception e)
            {
                m_Log.WriteLineError("ProtocolAltalia29.HandleIncomingSMSBinary: " + e.Message);
                boRes = false;
            }
            return boRes;
        }

        public override bool HandleIncomingSMSText(int IdCar, DateTime Time,
            string Phone, string Data)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override bool HandleIncomingTerminalSMSBinary(UDP_OnePacket.Command_Info CI, DateTime Time,
            string Phone, byte[] Data, int Length)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override bool HandleIncomingData(UDP_OnePacket.Command_Info CI, byte[] Data, CommandType CT, bool AllDataTransfered)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        
        public override bool HandleOutgoingData(CommandType CT, string Command, ref byte[] Data, BBParams Params)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        
        /// <summary>
        /// Builds the nine-item unit menu, with separators at indexes 2, 5 and 7. Every item's Tag
        /// holds the command, car, unit and connection that HandlePopupMenuCommand reads back.
        /// </summary>
        public override ToolStripItem[] CreatePopupMenu(int IdCar, int IdMj)
        {
            int iRidRes = -1;
            BBParam bbParam = null;
            ToolStripItem[] ri = new ToolStripItem[9];

            ri[0] = CommonMethods.CreateTSMenuItem(
                m_L.GetString(Lt.sKonfigurovatMJ, "nastaveni jednotky"), "configuremj",
                new EventHandler(HandlePopupMenuCommand),
                new HandlePopupMenuData(BlackBoxPopupMenuCommand.ConfigureMj, IdCar, IdMj, m_DBCP));
            ri[1] = CommonMethods.CreateTSMenuItem(
		m_L.GetString(Lt.sZapsatKonfiguraci, "zapsat konfiguraci"), "writecfg",
		new EventHandler(HandlePopupMenuCommand),
		new HandlePopupMenuData(BlackBoxPopupMenuCommand.WriteCfg, IdCar, IdMj, m_DBCP));
	    // Write configuration stays disabled while the car's MODE parameter has a MinValue edit
	    // time, which counts here as never edited.
	    bbParam = new BBParam(m_DBCP, IdCar, "MODE");
	    if ((bbParam == null)||(bbParam.EditTime == DateTime.MinValue))
	    {
	    	ri[1].Enabled = false;
	    }
            ri[2] = new ToolStripSeparator();
            ri[3] = CommonMethods.CreateTSMenuItem(
                m_L.GetString(Lt.sReaktivovatMJ, "reaktivovat MJ"), "activatemj",
                new EventHandler(HandlePopupMenuCommand),
                new HandlePopupMenuData(BlackBoxPopupMenuCommand.ActivateMj, IdCar, IdMj, m_DBCP));
            ri[4] = CommonMethods.CreateTSMenuItem(
                m_L.GetString(Lt.sDeaktivovatMJ, "deaktivovat MJ"), "deactivatemj",
                new EventHandler(HandlePopupMenuCommand),
                new HandlePopupMenuData(BlackBoxPopupMenuCommand.DeactivateMj, IdCar, IdMj, m_DBCP));
            ri[5] = new ToolStripSeparator();
            // A non-empty Terminal_Firmware value picks the reactivate label; an empty or null
            // value picks the activate label. Both labels send the same ActivateTerminal command.
            bbParam = new BBParam(m_DBCP, IdCar, "Terminal_Firmware");
	    if ((bbParam != null)&&(bbParam.EditValue != null)&&(bbParam.EditValue.Length > 0))
	    {
	    	iRidRes = Lt.sReAktivovatTerminal;
	    }
	    else
	    {
	    	iRidRes = Lt.sAktivovatTerminal;
	    }
            ri[6] = CommonMethods.CreateTSMenuItem(
                m_L.GetString(iRidRes, "re/aktivovat terminal"), "activateterminal",
                new EventHandler(HandlePopupMenuCommand),
                new HandlePopupMenuData(BlackBoxPopupMenuCommand.ActivateTerminal, IdCar, IdMj, m_DBCP));
            ri[7] = new ToolStripSeparator();
            ri[8] = CommonMethods.CreateTSMenuItem(
               m_L.GetString(Lt.sPopisMJ, "popis MJ..."), "descmu",
               new EventHandler(HandlePopupMenuCommand),
               new HandlePopupMenuData(BlackBoxPopupMenuCommand.MUDescription, IdCar, IdMj, m_DBCP));
            
            return ri;
        }
         
        /// <summary>
        /// Builds the ten-item send menu with separators at indexes 1, 3, 6 and 8. Its status,
        /// memory, sleep and roaming items are dispatched with both event writing and user messages
        /// turned on.
        /// </summary>
        public override ToolStripItem[] CreatePopupMenuSend(int IdCar, int IdMj)
        {
            ToolStripItem[] ri = new ToolStripItem[10];
            
            ri[0] = CommonMethods.CreateTSMenuItem(
                m_L.GetString(Lt.sOdeslatText, "odeslat text..."), "sendsms",
                new EventHandler(HandlePopupMenuCommand),
                new HandlePopupMenuData(BlackBoxPopupMenuCommand.SendSMS, IdCar, IdMj, m_DBCP));
            ri[1] = new ToolStripSeparator();
            ri[2] = CommonMethods.CreateTSMenuItem(
                m_L.GetString(Lt.sPozadatOStav, "pozadat o stav"), "statusrequest",
                new EventHandler(HandlePopupMenuCommand),
                new HandlePopupMenuData(BlackBoxPopupMenuCommand.SendStatusRequest, IdCar, IdMj, m_DBCP));
            ri[3] = new ToolStripSeparator();
            ri[4] = CommonMethods.CreateTSMenuItem(
                m_L.GetString(Lt.sNacistPamet, "nacist pamet"), "loadmemory",
                new EventHandler(HandlePopupMenuCommand),
                new HandlePopupMenuData(BlackBoxPopupMenuCommand.LoadMemoryMj, IdCar, IdMj, m_DBCP));
            ri[5] = CommonMethods.CreateTSMenuItem(
                m_L.GetString(Lt.sSmazatPamet, "smazat pamet"), "clearmemory",
                new EventHandler(HandlePopupMenuCommand),
                new HandlePopupMenuData(BlackBoxPopupMenuCommand.ClearMemoryMj, IdCar, IdMj, m_DBCP));
            ri[6] = new ToolStripSeparator();
            ri[7] = CommonMethods.CreateTSMenuItem(
                m_L.GetString(Lt.sUspatMj, "uspat mj"), "sleepmu",
                new EventHandler(HandlePopupMenuCommand),
                new HandlePopupMenuData(BlackBoxPopupMenuCommand.SleepMj, IdCar, IdMj, m_DBCP));
            ri[8] = new ToolStripSeparator();
            ri[9] = CommonMethods.CreateTSMenuItem(
                m_L.GetString(Lt.sZapnoutGPRSvRoamingu, "zapnout GPRS v zahranici"), "gprsroamingon",
                new EventHandler(HandlePopupMenuCommand),
                new HandlePopupMenuData(BlackBoxPopupMenuCommand.GprsRoamingOn, IdCar, IdMj, m_DBCP));
          
            return ri;
        }
      
        /// <summary>
        /// Reads the HandlePopupMenuData back from the clicked item's Tag and runs the matching
        /// private method. A sender that is not a ToolStripMenuItem, or a Tag of another type,
        /// throws an invalid cast, which is shown through m_L.ShowException like any error from the
        /// commands. A command with no case gets a warning box.
        /// </summary>
        public override void HandlePopupMenuCommand(object sender, EventArgs e)
        {
            try
            {
                HandlePopupMenuData hpmd = (HandlePopupMenuData)((ToolStripMenuItem)sender).Tag;

                switch (hpmd.Cmd)
                {
                    case BlackBoxPopupMenuCommand.ConfigureMj:
                        ConfigureMj(hpmd.IdCar, hpmd.IdMj, true);
                        break;
                    case BlackBoxPopupMenuCommand.ImportCfg:
                        ImportMj();
                        break;
                    case BlackBoxPopupMenuCommand.WriteCfg:
                        WriteCfg(hpmd.IdCar);
                        break;
                    case BlackBoxPopupMenuCommand.ActivateMj:
                        ActivateMj(hpmd.IdCar);
                        break;
                    case BlackBoxPopupMenuCommand.DeactivateMj:
                        DeactivateMj(hpmd.IdCar, hpmd.IdMj);
                        break;
                    case BlackBoxPopupMenuCommand.ActivateTerminal:
                        ActivateTerminal(hpmd.IdCar);
                        break;
                    case BlackBoxPopupMenuCommand.MUDescription:
                        ShowMobileUnit(hpmd.IdMj, hpmd.IdCar);
                        break;
                    case BlackBoxPopupMenuCommand.SendSMS:
                        SendMessage(hpmd.IdCar);
		                break;
		            case BlackBoxPopupMenuCommand.SendStatusRequest:
                        SendStatusRequest(hpmd.IdCar, true, true);
                        break;
                    case BlackBoxPopupMenuCommand.LoadMemoryMj:
                        LoadMemory(hpmd.IdCar, true, true);
                        break;
                    case BlackBoxPopupMenuCommand.ClearMemoryMj:
                        ClearMemory(hpmd.IdCar, true, true);
                        break;
                    case BlackBoxPopupMenuCommand.SleepMj:
                        SleepMj(hpmd.IdCar, true, true);
                        break;
                    case BlackBoxPopupMenuCommand.GprsRoamingOn:
                        GprsRoamingOn(hpmd.IdCar, true, true);
                        break;
                    default:
                        MessageBox.Show(m_L.GetString(Lt.sNepodporovanyPrikaz, "nepodporovany prikaz"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        break;
                }
            }
            catch(Exception ex)
            {
                m_L.ShowException(ex, true);
            }
        }
        #endregion override

        #region popupmenu commands
                
        /// <summary>
        /// Opens the unit configuration form modally; the call blocks until the form closes.
        /// </summary>
        private void ConfigureMj(int IdCar, int IdMj, bool boEdit)
        {
            AltaliaMU_29 frm = new AltaliaMU_29(m_DBCP, m_L, IdMj, IdCar);
            frm.ShowDialog();
        }

        private void ImportMj()
        {
            
        }
        
        /// <summary>
        /// Asks first, with No as the default button, then queues a DATA_WRITE_CONFIG command. The
        /// event is added only when queuing succeeds, and the user is told the outcome either way.
        /// </summary>
        private void WriteCfg(int IdCar)
        {
            if (MessageBox.Show(m_L.GetString(Lt.sZapsatKonfiguraciDoMJ, "zapsat konfiguraci do MJ?"), "",
				MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                if (SendCommand(m_DBCP, m_L, IdCar, "",
                    ProtocolAltalia.CommandType.DATA_WRITE_CONFIG, "", "0x00",
                    m_L.GetString(Lt.sZapisKonfiguraceDoMJ, "zapis konfigurace do MJ"), Lt.sZapisKonfiguraceDoMJ, 0))
                {
                    m_Events.AddOB(IdCar, "", "zadan zapis konfigurace do MJ", OBFlags.WriteConfigMU, Lt.sZapsanaKonfigurace);
                    MessageBox.Show(m_L.GetString(Lt.sPrikazBylVlozenDoKomunikacniFronty, "prikaz byl vlozen do komunikacni fronty"),
                        "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    MessageBox.Show(m_L.GetString(Lt.sNepodarilosePrikazVlozit, "nepodarilo se vlozit prikaz do komunikacni fronty"),
                        "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
	        }
        }

        /// <summary>
        /// Queues a text SMS with the VER command for the car and reports only whether it was
        /// queued; no event is recorded.
        /// </summary>
        private void ActivateMj(int IdCar)
        {
            if (ProtocolAltalia.SendSMS(m_DBCP, m_L, IdCar, "VER", 1))
            {
                MessageBox.Show(m_L.GetString(Lt.sPrikazBylVlozenDoKomunikacniFronty, "prikaz byl vlozen do komunikacni fronty"),
                    "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MessageBox.Show(m_L.GetString(Lt.sChybaOdeslaniPrikazu, "chyba odeslani prikazu"),
                    "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// After confirmation, runs the BB_Deactivate procedure for the unit. IdMj is an int, so
        /// the formatted command holds only a number. Success and failure each add a car event, and
        /// the exception itself is neither shown nor logged.
        /// </summary>
        private void DeactivateMj(int IdCar, int IdMj)
        {
            ETSQLClass sql = new ETSQLClass();

            if (MessageBox.Show(m_L.GetString(Lt.sDeaktivacePromptInfo, "opravdu chcete mobilni jednotku deaktivovat?"),
                "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }

            string sqlCmd = string.Format("exec etuser.BB_Deactivate @id_mj = {0}", IdMj);

            try
            {
                sql.Exec(m_DBCP, sqlCmd, ProcType.None);
                m_Events.AddOB(IdCar, "", "mobilni jednotka byla deaktivovana", (OBFlags)OBFlags.State, Lt.sMjJeDeaktivovana);
            }
            catch(Exception)
            {
                m_Events.AddOB(IdCar, "", "deaktivace mobilni jednotky se nezdarila", (OBFlags)OBFlags.State, Lt.sChybaDeaktivace);
            }
        }

        /// <summary>
        /// Same flow as ActivateMj, but it queues the TSTS command.
        /// </summary>
        private void ActivateTerminal(int IdCar)
        {
            if (ProtocolAltalia.SendSMS(m_DBCP, m_L, IdCar, "TSTS", 1))
            {
                MessageBox.Show(m_L.GetString(Lt.sPrikazBylVlozenDoKomunikacniFronty, "prikaz byl vlozen do komunikacni fronty"),
                    "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MessageBox.Show(m_L.GetString(Lt.sChybaOdeslaniPrikazu, "chyba odeslani prikazu"),
                    "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Shows the unit description form modally.
        /// </summary>
        private void ShowMobileUnit(int IdMj, int IdCar)
        {
            frmMobileUnit frm = new frmMobileUnit(m_DBCP, m_L, IdMj, IdCar);
            frm.ShowDialog();
        }
        
        /// <summary>
        /// Opens the send-text form for the car with an empty phone string; the form's Edit call
        /// drives the rest.
        /// </summary>
        private void SendMessage(int IdCar)
        {
            String strPhone = String.Empty;
            frmSendSMS wfmSendSms = new frmSendSMS(m_DBCP, m_L, null, 1);
            wfmSendSms.Edit(strPhone, IdCar, true);
        }

        /// <summary>
        /// Sends without asking when IsDataActual reports the data as not current. When the data is
        /// current, the user must confirm, with No as the default. Because of the short-circuit,
        /// the question box appears only in the second case.
        /// </summary>
        private void SendStatusRequest(int IdCar, bool boWriteEvent, bool boShowMsg)
        {
            if (!IsDataActual(m_DBCP, IdCar) ||
                (MessageBox.Show(m_L.GetString(Lt.sInformaceOVozidleJsouAktualni, "Informace o vozidle jsou aktualni, chcete presto pozadat o stav?"),
                "", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes))
            {
                if (ProtocolAltalia.SendSMSBinary(m_DBCP, m_L, IdCar, ProtocolAltalia.CommandSMS.StateRequest))
                {
                    if (boWriteEvent)
                    {
                        m_Events.AddOB(IdCar, "", "zadana zadost o stav", OBFlags.QuestionState,
                            Lt.sPozadatStav);
                    }
                    if (boShowMsg)
                    {
                        MessageBox.Show(m_L.GetString(Lt.sPrikazBylVlozenDoKomunikacniFronty, "prikaz byl vlozen do komunikacni fronty"),
                            "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else
                {
                    if (boShowMsg) MessageBox.Show(m_L.GetString(Lt.sOdesilaniPrikazuSelhalo, "Chyba odesílání příkazu"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Unlike the other commands, this always asks for confirmation, even when boShowMsg is
        /// false, and then queues DATA_READ_BUFFER. The event and the messages follow the two
        /// flags.
        /// </summary>
        private void LoadMemory(int IdCar, bool boWriteEvent, bool boShowMsg)
        {
            if (MessageBox.Show(m_L.GetString(Lt.sNacistZakazat, "nacist data z MJ?"), "",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                if (SendCommand(m_DBCP, m_L, IdCar, "",
                    ProtocolAltalia.CommandType.DATA_READ_BUFFER, "", "0x00",
                    m_L.GetString(Lt.sNacitaniDatZMJ, "cteni pameti MJ"), Lt.sNacitaniDatZMJ, 0))
                {
                    if (boWriteEvent)
                    {
                        m_Events.AddOB(IdCar, "", "cteni pameti MJ", OBFlags.ReadMU,
                            Lt.sNacistData);
                    }
                    if (boShowMsg)
                    {
                        MessageBox.Show(m_L.GetString(Lt.sPrikazBylVlozenDoKomunikacniFronty, "prikaz byl vlozen do komunikacni fronty"),
                            "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else
                {
                    if (boShowMsg) MessageBox.Show(m_L.GetString(Lt.sNepodarilosePrikazVlozit, "nepodarilo se vlozit prikaz do komunikacni fronty"),
                        "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// With boShowMsg false the prompt is skipped and the clear-memory SMS is sent at once, so
        /// such a caller clears without any confirmation.
        /// </summary>
        private void ClearMemory(int IdCar, bool boWriteEvent, bool boShowMsg)
        {
            if (!boShowMsg ||
                (MessageBox.Show(m_L.GetString(Lt.sSmazatPametPrompt, "opravdu si prejete smazat pamet MJ?"), "",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes))
            {
                if (ProtocolAltalia.SendSMSBinary(m_DBCP, m_L, IdCar, ProtocolAltalia.CommandSMS.ClearMemory))
                {
                    if (boWriteEvent)
                    {
                        m_Events.AddOB(IdCar, "", "Odesláno smazání archivu stavů", OBFlags.ClearMemMU,
                            Lt.sSmazaniDatMJ);
                    }
                    if (boShowMsg)
                    {
                        MessageBox.Show(m_L.GetString(Lt.sPrikazBylVlozenDoKomunikacniFronty, "prikaz byl vlozen do komunikacni fronty"),
                            "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else
                {
                    if (boShowMsg) MessageBox.Show(m_L.GetString(Lt.sOdesilaniPrikazuSelhalo, "Chyba odesílání příkazu"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Follows the ClearMemory pattern for the sleep command: the prompt appears only when
        /// boShowMsg is true.
        /// </summary>
        private void SleepMj(int IdCar, bool boWriteEvent, bool boShowMsg)
        {
            if (!boShowMsg ||
                (MessageBox.Show(m_L.GetString(Lt.sUspatMjPrompt, "opravdu si prejete uspat MJ?"), "",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes))
            {
                if (ProtocolAltalia.SendSMSBinary(m_DBCP, m_L, IdCar, ProtocolAltalia.CommandSMS.SleepMj))
                {
                    if (boWriteEvent)
                    {
                        // This is logged with the ClearMemMU flag, the same flag used for
                        // clearing memory.
                        m_Events.AddOB(IdCar, "", "zadan pozadavek na uspani Mj", OBFlags.ClearMemMU,
                            Lt.sZadanPozadavekNaUspaniMj);
                    }
                    if (boShowMsg)
                    {
                        MessageBox.Show(m_L.GetString(Lt.sPrikazBylVlozenDoKomunikacniFronty, "prikaz byl vlozen do komunikacni fronty"),
                            "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else
                {
                    if (boShowMsg) MessageBox.Show(m_L.GetString(Lt.sOdesilaniPrikazuSelhalo, "Chyba odesílání příkazu"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Follows the same pattern for enabling GPRS in roaming. Unlike the other commands, its
        /// event passes "SMS" as the second argument.
        /// </summary>
        private void GprsRoamingOn(int IdCar, bool boWriteEvent, bool boShowMsg)
        {
            if (!boShowMsg ||
                (MessageBox.Show(m_L.GetString(Lt.sGprsRoamingOnPrompt, "opravdu chcete zapnout gprs v roamingu"), "",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes))
            {
                if (ProtocolAltalia.SendSMSBinary(m_DBCP, m_L, IdCar, ProtocolAltalia.CommandSMS.GPRSRoamingON))
                {
                    if (boWriteEvent)
                    {
                        m_Events.AddOB(IdCar, "SMS", "Příkaz na aktivaci GPRS odeslán", OBFlags.GPRSRoamingON,
                            Lt.sGprsRoamingOnInfo);
                    }
                    if (boShowMsg)
                    {
                        MessageBox.Show(m_L.GetString(Lt.sGprsRoamingOnInfo, "zapnuti GPRS v roamingu"),
                            "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                else
                {
                    if (boShowMsg) MessageBox.Show(m_L.GetString(Lt.sGprsRoamingOnError, "chyba zapnuti GPRS v roamingu"),
                            "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }
        #endregion popupmenu commands
    }
}

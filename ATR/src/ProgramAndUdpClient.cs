/*
 * Runs either as a Windows service or, depending on a command-line keyword, as a Windows Forms
 * window or an install/uninstall step, and carries ATR packets over UDP with acknowledgement.
 * Start hands ReceiveData to a thread-pool thread, which binds the socket, receives datagrams
 * asynchronously, checks CRC and structure, records acknowledgements in ACKList, answers packets
 * that request one, and raises IncomingPacket asynchronously. Send puts each outgoing Ack into
 * ACKList and polls it until the receive loop marks it Found, retrying up to three times. The
 * static StopService event is shared by both loops: Stop sets it, Start resets it, and whichever
 * loop notices it closes the socket through OnStopService.
 */
using System;
using System.Collections.Generic;
using System.ServiceProcess;
using System.Threading;
using System.IO;
using System.Configuration.Install;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using Protocols;

namespace ATR
{
    /// <summary>
    /// Main picks the first keyword that matches in this order: show, test, config, configdb,
    /// install, uninstall. Any other argument, or none at all, starts the service.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            // Any exception from the chosen mode is printed to the console and gives exit code 1.
            try
            {
                // Visual styles have to be enabled before any form is created, so this runs first
                // even in service mode.
                System.Windows.Forms.Application.EnableVisualStyles();
                System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);

                ServiceBase[] ServicesToRun;

                // The arguments are lowercased copies, so "Show" and "SHOW" both match "show".
                // Contains compares whole elements, so "configdb" does not also count as "config".
                List<string> lowerArgs = new List<string>();
                lowerArgs.AddRange(args);
                for (int i = 0; i < lowerArgs.Count; i++)
                    lowerArgs[i] = lowerArgs[i].ToLower();

                if (args.Length > 0 && lowerArgs.Contains("show"))
                    System.Windows.Forms.Application.Run(new ATR());
                else if (args.Length > 0 && lowerArgs.Contains("test"))
                    System.Windows.Forms.Application.Run(new TestSC());
                else if (args.Length > 0 && lowerArgs.Contains("config"))
                    System.Windows.Forms.Application.Run(new ServiceConfig(false));
                else if (args.Length > 0 && lowerArgs.Contains("configdb"))
                    System.Windows.Forms.Application.Run(new ServiceConfig(true));
                else if (args.Length > 0 && lowerArgs.Contains("install"))
                    ServiceConfig.Install();
                else if (args.Length > 0 && lowerArgs.Contains("uninstall"))
                    ServiceConfig.Uninstall();
                else
                {
                    // ServiceBase.Run blocks for as long as the service runs.
                    ServicesToRun = new ServiceBase[] { new ATRService() };
                    ServiceBase.Run(ServicesToRun);
                }
                // 0 is returned once the chosen mode has finished without throwing.
                return 0;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
                return 1;
            }

        }
    }

    /// <summary>
    /// Sends and receives ATRPacket datagrams over one UdpClient. It keeps acknowledgements in
    /// ACKList, keyed by each packet's Ack number, so that the sending thread and the receiving
    /// thread can meet there.
    /// </summary>
    internal class MyUdpClient
    {
        // ------------------------------
        //  PŘIJETÍ NOVÉ TELEMATIKY
        // ------------------------------
        public event IncomingPacketHandler IncomingPacket;
        /// <summary>
        /// Handlers receive the parsed packet and the shared e field; ReceiveData calls them
        /// through RunInPacket.BeginInvoke, so they run on a thread-pool thread and not on the
        /// receive loop.
        /// </summary>
        public delegate void IncomingPacketHandler(ATRPacket packet, EventArgs e);
        // pro asynchroní zpracování přijatého paketu
        public delegate void RunInPacket(ATRPacket packet, EventArgs e);		// Callback Method, ktera se spusti (asynchroniiznne) pri odchytu inpactu

        /// <summary>
        /// Passed unchanged as the event argument with every IncomingPacket call; it is null unless
        /// a caller sets it.
        /// </summary>
        public EventArgs e = null;				// argument metody

        /// <summary>
        /// Target address for every packet built by Send; the caller must set it, together with
        /// m_RemotePort, before sending.
        /// </summary>
        public string m_RemoteIP;					// IP adresa vzdáleného UDP soketu
        public int m_RemotePort;						// port vzdáleného UDP soketu
        /// <summary>
        /// EndReceive fills this with the sender of the latest datagram, and AckReceiving replies
        /// to that endpoint.
        /// </summary>
        private IPEndPoint Remote_IPEndPoint;

        public string m_LocalIP;					    // IP adresa lokálního UDP soketu
        /// <summary>
        /// Start always overwrites this; Start() passes -1, and with that value InitSocket skips
        /// binding.
        /// </summary>
        public int m_LocalPort = 5000;					// port lokálního UDP soketu; implicitně "5000"
        UdpClient m_UdpClient;
        /// <summary>
        /// While this is false, ReceiveData creates a new socket on its next pass; Stop resets it
        /// so the next Start rebuilds the socket.
        /// </summary>
        bool UdpClientInitialized = false;

        /// <summary>
        /// Static, so one Stop halts the loops of every instance, and one Start resets it for all
        /// of them. Send and ReceiveData poll it.
        /// </summary>
        public static ManualResetEvent StopService = new ManualResetEvent(false);
        /// <summary>
        /// One attempt waits 5 seconds, so three unacknowledged attempts take about 15 seconds in
        /// all.
        /// </summary>
        public const byte WaitForPacketBack = 5;		// Timeout kdy čekáme na potvrzeni přijetí paketu ve vteřinach
        /// <summary>
        /// Also works as the sleep between polls of ACKList, so a stop request is noticed within
        /// 250 ms.
        /// </summary>
        public const byte CheckAckTimeOut = 250;		// CheckAck - doba v mils. k dalsi kontrole ACKListu

        public uint IdCmd = 0;						    // IDEntifiCátor agenda telematiky v IDENTČTBL <-> HEADER.IDEC
        /// <summary>
        /// Send abandons its wait as soon as this is false, and Stop pauses for 5 seconds only when
        /// it is true.
        /// </summary>
        public bool boActive = false;                   // určuje, zda vlakno UDP komunikace běží
        /// <summary>
        /// Updated on every send attempt right after the datagram leaves, whether or not it is
        /// later acknowledged.
        /// </summary>
        public ushort LastSendingAck { get { return _LastSendingAck; } }

        public TachoReading MyForm;						// Hlavní okno
        /// <summary>
        /// Shared by InitSocket and ReceiveData so that a repeating bind failure is logged only
        /// once; it is cleared after a successful bind.
        /// </summary>
        private bool ErrMessageLoged = false;               // log message about not initialized UdpClient only once

        public EtTraceListener Trace_Listner;		    // výstup do Trace souboru
        public EtTraceListener Packet_Listner;			// výstup do Packet Listneru
        public EtTraceListener Info_Listner;		    // výstup do Info listneru
        private IAsyncResult ReceiveCallbackThread;
        public MyDelegateAddInfo AddInfo;

        /// <summary>
        /// Only guards _Ack, so Ack numbers handed out concurrently never collide.
        /// </summary>
        private object AckNumberLock = new object();			    // zámek pro generování unikátních Ack. cisel
        /// <summary>
        /// Starts at 1, so the first number handed out is 2.
        /// </summary>
        private ushort _Ack = 1;				    // vnitrní propměnná pro unikátní číslo
        private ushort _LastSendingAck = 1;     // last send Ack
        /// <summary>
        /// ReceiveCallback sets it and ReceiveData resets it before each BeginReceive and then
        /// waits on it.
        /// </summary>
        private ManualResetEvent MessageDelivered = new ManualResetEvent(false);  // control reseting for BeginReceiveCallback

        /// <summary>
        /// Maps an Ack number to its Command_Info. Send adds an entry, SetAckList marks it Found,
        /// and Send removes it again after each attempt. Hashtable.Add throws on a key that is
        /// already present.
        /// </summary>
        public Hashtable ACKList = new Hashtable();		// Seznam ocekávaných potvrzení od KK
        public object AckListLock = new object();			// zámek pro synchronní přístup k ACKList


        /// <summary>
        /// The log directory comes from the registry; when that is empty, a Logs folder next to the
        /// executable is used. Each listener is named after the executable, for example "ATR_Trace"
        /// for ATR.exe. No socket is created here.
        /// </summary>
        public MyUdpClient()
        {
            // UDPClient inicializován v ReceiveData

            string path = Common.EtRegistry.Reg_GET_LogDirectory();
            if (path == null || path.Length == 0) path = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + "\\Logs";
            string mainName = Path.GetFileNameWithoutExtension(System.Windows.Forms.Application.ExecutablePath);

            Trace_Listner = new EtTraceListener(EtTraceListener.LogType.ATR, path, mainName + "_Trace", "", 0);
            Packet_Listner = new EtTraceListener(EtTraceListener.LogType.ATR, path, mainName + "_Packet", "", 0);
            Info_Listner = new EtTraceListener(EtTraceListener.LogType.ATR, path, mainName + "_Info", "", 0);
        }

        /// <summary>
        /// Numbers cycle through 2 to 65535. When _Ack already holds 65535 it is reset to 1 and
        /// then pre-incremented, so the next value is 2 and 0 and 1 never appear.
        /// </summary>
        public ushort GetUniqueACK()
        {
            ushort retur;

            lock (AckNumberLock)		// synchronizace;  automat. odemčení po opuštění bloku
            {
                if (_Ack == ushort.MaxValue)
                    _Ack = 1;
                retur = ++_Ack;
            }
            return retur;
        }

        /// <summary>
        /// Resolves the host's own name and keeps only IPv4 addresses, as strings. The array is
        /// empty when the host has no IPv4 address.
        /// </summary>
        public string[] GetIPAddress()
        {
            List<string> ipList = new List<string>();
            string hostName = Dns.GetHostName();
            IPHostEntry localhost = Dns.GetHostEntry(hostName);
            IPAddress[] retur = localhost.AddressList;

            for (int i = 0; i < retur.Length; i++)
                if (retur[i].AddressFamily == AddressFamily.InterNetwork) ipList.Add(retur[i].ToString());

            return ipList.ToArray();
        }

        public void SendUDPMessage(Common.ByteArr Message, IPEndPoint Address)
        {
            SendUDPMessage(Message, Address.Address.ToString(), Address.Port);
        }

        /// <summary>
        /// Locking on this keeps each send together with its log line, so the packet log follows
        /// the real order of sends. m_UdpClient must already exist, so a call before InitSocket
        /// throws.
        /// </summary>
        private void SendUDPMessage(Common.ByteArr Message, string hostname, int port)
        {
            lock (this)
            {
                m_UdpClient.Send(Message.Bytes, Message.Length, hostname, port);
                // The log line has the form timestamp[local endpoint]->[host:port] and is followed
                // by the raw bytes.
                Packet_Listner.WriteLine(Common.CommonMethods.GetTimeStamp() + "[" + m_UdpClient.Client.LocalEndPoint.ToString() + "]" + "->" + "[" + hostname + ":" + port + "]", Message.Bytes);
            }
        }

        /// <summary>
        /// Every helper like this one takes a fresh Ack and the current IdCmd, sets the packet
        /// type, and sends through the acknowledged path.
        /// </summary>
        public void SendInfo(string message)
        {
            ATRPacket packet = new ATRPacket(GetUniqueACK(), IdCmd);
            packet.Messages_String = message;
            packet.SetType(ATRPacket.Types.Info);

            Send(packet);
        }
        public void SendAPDU(byte[] message)
        {
            ATRPacket packet = new ATRPacket(GetUniqueACK(), IdCmd);
            packet.Messages_Byte = message;
            packet.SetType(ATRPacket.Types.APDU);

            Send(packet);
        }
        public void SendATR(byte[] message)
        {
            ATRPacket packet = new ATRPacket(GetUniqueACK(), IdCmd);
            packet.Messages_Byte = message;
            packet.SetType(ATRPacket.Types.ATR);

            Send(packet);
        }

        public void SendQuestion()
        {
            ATRPacket packet = new ATRPacket(GetUniqueACK(), IdCmd);
            packet.SetType(ATRPacket.Types.Question);

            Send(packet);
        }
        /// <summary>
        /// Passing false sets ok before the first attempt, so the packet goes out only once. The
        /// loop body still registers the Ack and waits up to 5 seconds for a reply before it
        /// returns.
        /// </summary>
        public void SendStop()
        {
            ATRPacket packet = new ATRPacket(GetUniqueACK(), IdCmd);
            packet.SetType(ATRPacket.Types.StopError);

            Send(packet, false);
        }

        public void Send(ATRPacket packet)
        {
            Send(packet, true);
        }
        /// <summary>
        /// Blocks the caller until the packet is acknowledged, three attempts have timed out, or a
        /// stop is requested.
        /// </summary>
        public void Send(ATRPacket packet, bool boRequest)
        {
            try
            {
                // The same object and the same Ack serve every retry, so a late acknowledgement of
                // an earlier attempt still satisfies a later one.
                UDP_OnePacket.Command_Info command_Info = new UDP_OnePacket.Command_Info();

                // The loop ends when ok is true or iSend reaches 3.
                int iSend = 0;
                bool ok = false;
                // 3x se pokusi paket odeslat, jinak zahazuje
                while (!ok && iSend < 3)
                {
                    //Nastavime příznak který bude vyžadovat potvrzení pokud to prikaz vyzaduje
                    if (boRequest) packet.AddFlag(new byte[] { 0x01 });
                    else ok = true;

                    // These fields are reset on each attempt, including Found = false, before the
                    // entry goes into ACKList.
                    command_Info.ACK = packet.Ack;
                    command_Info.IP = m_RemoteIP;
                    command_Info.Port = m_RemotePort;
                    command_Info.Found = false;
                    Trace_Listner.WriteLine("Odeslání paketu na GPRS KA, CI = " + command_Info.ToString());

                    // Nastaví datum a čas odeslání - kvuli timeoutu pri v nekteterych rizenich (swipe card a BasicLearningProfiling)
                    packet.SetTime(DateTime.Now.ToUniversalTime());

                    Trace_Listner.WriteLine("Ack odesílaného paketu je " + packet.Ack + "; Hex = " + packet.Messages_HexString);
                    // The entry must be in the list before the datagram is sent, otherwise a fast
                    // reply would find no entry. If another send is already waiting on the same
                    // Ack, Add throws and the outer catch abandons this send.
                    lock (AckListLock) ACKList.Add(packet.Ack, command_Info);

                    command_Info.CommandSend = DateTime.Now.ToUniversalTime();

                    // odeslání packtu na zadaný UDP port
                    SendUDPMessage(new Common.ByteArr(packet.Packet), m_RemoteIP, m_RemotePort);

                    // poslání hodnoty a dat packetu do hlavního okna
                    if (MyForm != null && MyForm.m_boDebug)
                    {
                        // The log window may only be touched on its own thread, so calls from the
                        // send thread are marshalled with Invoke.
                        if (MyForm.InvokeRequired)
                        {
                            MyForm.Invoke(new MyDelegateAddInfo(MyForm.AddInfo), new object[] { "-> " + packet.ToString() });
                        }
                        else
                        {
                            MyForm.AddInfo("-> " + packet.ToString());
                        }
                    }

                    _LastSendingAck = packet.Ack;
                    //Check for ack response
                    DateTime waitTo = DateTime.Now;
                    // Deadline example: a send at 10:00:00 waits until 10:00:05.
                    waitTo = waitTo.AddSeconds(WaitForPacketBack);
                    while (waitTo > DateTime.Now && !command_Info.Found)
                    {
                        lock (AckListLock)
                        {
                            if (ACKList.Contains(packet.Ack))
                            {   //aktualizuzje se pouze .Found, ostatní zůstává nedotčeno
                                // Takes up Found, Answer and CommandAnswered, which SetAckList
                                // writes on the receive thread under the same lock.
                                UDP_OnePacket.Command_Info commandInfo = (UDP_OnePacket.Command_Info)ACKList[packet.Ack];
                                command_Info.Found = commandInfo.Found;
                                if (command_Info.Found)
                                {
                                    command_Info.Answer = commandInfo.Answer;
                                    command_Info.CommandAnswered = commandInfo.CommandAnswered;
                                }
                            }
                        }
                        // The 250 ms wait doubles as the poll interval and returns early when
                        // StopService is set. Returning here closes the socket and skips the
                        // removal below; Stop clears ACKList afterwards.
                        if (StopService.WaitOne(CheckAckTimeOut, false) || !boActive)
                        {
                            Trace_Listner.WriteLine("Send: Přijat příkaz na ukončení činnosti programu");
                            OnStopService();
                            return;
                        }
                    }

                    // The entry is removed after every attempt so the next attempt can Add the
                    // same Ack without a duplicate-key exception.
                    lock (AckListLock)  //Umzrani prikazy co vyprsel limit
                        ACKList.Remove(packet.Ack);

                    if (command_Info.Found)
                    {
                        ok = true;
                        Trace_Listner.WriteLine("UDP paket úspěšně odeslán do KA");
                    }
                    else Trace_Listner.WriteLineError("Chyba odesílání paketu - nepřijato potvrzeni doručení");

                    // The counter grows even after success; ok alone ends the loop.
                    iSend += 1;

                    // A 1 ms check between attempts lets a stop request end the send before
                    // another 5 second wait.
                    if (StopService.WaitOne(1, false))
                    {
                        TraceWriteLine("Send: process stopped");
                        OnStopService();
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged, so the caller cannot tell a failed send from a
                // successful one.
                Trace_Listner.WriteLineError("Nastala výjimka při odesílání paketu: " + ex.Message);
            }
        }

        /// <summary>
        /// Any earlier client is closed and replaced. Binding happens only for a non-empty local IP
        /// and a positive port. A bad address or a busy port returns false and is logged once, and
        /// ReceiveData retries after 5 seconds.
        /// </summary>
        private bool InitSocket()
        {
            if (m_UdpClient != null) m_UdpClient.Close();
            m_UdpClient = new UdpClient();

            // Start socket
            try
            {
                if (m_LocalIP.Length > 0 && m_LocalPort > 0)
                    m_UdpClient.Client.Bind(new IPEndPoint(IPAddress.Parse(m_LocalIP), m_LocalPort));
            }
            catch (Exception ex)
            {
                if (!ErrMessageLoged)
                {
                    Trace_Listner.WriteLine("IP " + m_LocalIP + ", Port " + m_LocalPort + " cannot be assigned: " + ex.Message);
                    ErrMessageLoged = true;
                }

                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs on an I/O thread. A failed EndReceive, for example after the socket was closed,
        /// stores null so that ReceiveData issues a new BeginReceive. The event is signalled in
        /// both cases so the waiting loop wakes.
        /// </summary>
        private void ReceiveCallback(IAsyncResult ar)
        {
            try
            {
                receiveBytes = m_UdpClient.EndReceive(ar, ref Remote_IPEndPoint);
                MessageDelivered.Set();
            }
            catch
            {
                receiveBytes = null;
                MessageDelivered.Set();
            }
        }
        /// <summary>
        /// Written by ReceiveCallback and read by ReceiveData; null means no datagram has arrived
        /// yet.
        /// </summary>
        byte[] receiveBytes;

        /// <summary>
        /// Runs on a thread-pool thread from Start until a stop is seen or SetAckList fails. An
        /// exception in one pass is logged and the loop continues.
        /// </summary>
        private void ReceiveData()
        {
            string methodName = System.Reflection.MethodBase.GetCurrentMethod().Name;

            while (true)
            {
                // InitSocket if not initialized
                try
                {
                    // The socket is created lazily here, so that a bind failure can be retried
                    // without restarting.
                    if (!UdpClientInitialized)
                    {
                        UdpClientInitialized = InitSocket();
                        if (UdpClientInitialized)
                        {
                            Trace_Listner.WriteLineStamp("ReceiveData: Socket successfully initialized!");
                            ErrMessageLoged = false;
                        }
                        else
                        {
                            if (!ErrMessageLoged)
                            {
                                Trace_Listner.WriteLineStamp("Error: " + methodName + " - ReceiveData: UdpClientInitialized = false");
                                ErrMessageLoged = true;
                            }

                            // The 5 second wait is both the retry delay and a stop check.
                            if (StopService.WaitOne(5000, false)) { OnStopService(); break; }
                            continue;
                        }
                    }

                    // A zero timeout only tests the event without blocking.
                    if (StopService.WaitOne(0, false))
                    {
                        TraceWriteLine(methodName + " - stop message accepted! StopService = true)");
                        OnStopService(); break;
                    }

                    try
                    {
                        //neblokující příjem paketu z UDP (test Ukončení, byla to jedna smyčka s Wait(...))
                        MessageDelivered.Reset();
                        receiveBytes = null;
                        // A null result from a failed receive starts another BeginReceive instead
                        // of handing null on.
                        while (receiveBytes == null)
                        {
                            MessageDelivered.Reset();
                            ReceiveCallbackThread = m_UdpClient.BeginReceive(new AsyncCallback(ReceiveCallback), null);

                            // Waiting in 200 ms slices lets a stop request end the loop while no
                            // datagram arrives.
                            while (!MessageDelivered.WaitOne(200, false))
                            {   // asynchronous receiving; waitning for stop service
                                if (StopService.WaitOne(0, false))
                                {
                                    TraceWriteLine("ReceiveData: " + methodName + " - stop message accepted!");
                                    OnStopService();
                                    return;
                                }
                            }
                        }
                    }
                    catch
                    {
                        // When BeginReceive throws, the loop starts over from the stop check while
                        // keeping the current socket.
                        continue;
                    }

                    TraceWriteLine("ReceiveData: Incoming packet");

                    Packet_Listner.WriteLine(Common.CommonMethods.GetTimeStamp() + "[" + m_UdpClient.Client.LocalEndPoint.ToString() + "]<-[" + Remote_IPEndPoint.ToString() + "]", receiveBytes);

                    //test integrity
                    Packet packet = new Packet();
                    // Datagrams with a bad CRC are logged and dropped without any acknowledgement.
                    if (!packet.PacketCRCOK(receiveBytes))
                    {
                        TraceWriteLine("Error: ReceiveData: Packet damaged - invalid CRC!");
                        Trace_Listner.WriteSeparator("-", 100);
                    }
                    else
                    {
                        TraceWriteLine("ReceiveData: CRC ok");

                        try
                        {
                            ATRPacket ATR_Packet;
                            try
                            {
                                //test structure
                                ATR_Packet = new ATRPacket();
                                // Assigning the raw bytes parses them, and a malformed packet
                                // throws. The continue jumps straight to the next outer pass and
                                // skips the separator and the stop check below.
                                ATR_Packet.Packet = receiveBytes;
                            }
                            catch (Exception ex) { Trace_Listner.WriteLineError("Chyba ve struktuře přijatého paketu: " + ex.Message); continue; }

                            // If the packet carries the Ack flag, SetAckList records it; when that
                            // returns false, the break leaves the receive loop without closing the
                            // socket. Every valid packet then goes through AckReceiving, which
                            // answers only when byte 0 requests an acknowledgement.
                            Trace_Listner.WriteLine("Packet structure OK!");

                            // ulozit Ack, pokud je paket potvrzujici
                            if ((ATR_Packet.Flag & (byte)ATRPacket.Flags.Ack) == (byte)ATRPacket.Flags.Ack)
                                if (!SetAckList(ref ATR_Packet)) break;

                            // odpovedet na prikaz s Ack zadostí
                            AckReceiving(Remote_IPEndPoint, receiveBytes);

                            // vyhodnotit prikaz
                            if (IncomingPacket != null)
                            {
                                // poslání prikazu a dat packetu do hlavniho okna
                                if (MyForm != null && MyForm.m_boDebug)
                                {
                                    if (MyForm.InvokeRequired)
                                    {
                                        MyForm.Invoke(new MyDelegateAddInfo(MyForm.AddInfo), new object[] { "<- " + ATR_Packet.ToString() });
                                    }
                                    else
                                    {
                                        MyForm.AddInfo("<- " + ATR_Packet.ToString());
                                    }
                                }

                                // BeginInvoke runs the handlers asynchronously, so a slow handler
                                // does not hold up receiving; packets may therefore be handled
                                // concurrently and out of order.
                                new RunInPacket(IncomingPacket).BeginInvoke(ATR_Packet, e, null, null);		// volání "Incoming Packet" metody
                            }
                        }
                        catch (Exception ex) { TraceWriteLine("Fatal error: ReceiveData: " + ex.Message); /* serious error */ }

                        Trace_Listner.WriteSeparator("-", 100);
                    }

                    // A 1 ms stop check after each datagram ends the loop between packets.
                    if (StopService.WaitOne(1, false))
                    {
                        TraceWriteLine("ReceiveData: process stopped");
                        OnStopService();
                        break;
                    }
                }
                catch (Exception ex) { TraceWriteLine("ReceiveData: Error - " + ex.Message); }
            }
        }

        /// <summary>
        /// Tests the AckRequest bit in the first raw byte. The reply is built by reparsing the
        /// received bytes, emptying the payload and setting Flag to Ack alone, so it keeps the
        /// sender's Ack number. It goes back to the endpoint it came from, and failures are only
        /// logged.
        /// </summary>
        public void AckReceiving(IPEndPoint IPE, byte[] ReceivedPacket)
        {
            try
            {
                if ((ReceivedPacket[0] & (byte)ATRPacket.Flags.AckRequest) == (byte)ATRPacket.Flags.AckRequest)	//AckRequest == 1
                {
                    // vytvorit AnswerPacket
                    ATRPacket answerPacket = new ATRPacket();
                    try { answerPacket.Packet = ReceivedPacket; answerPacket.Messages_Byte = new byte[] { }; answerPacket.Flag = (byte)ATRPacket.Flags.Ack; }
                    catch (Exception ex) { Trace_Listner.WriteLineStamp("erorr: AckReceiving: Chyba v inicializaci a testování přijatého paketu: " + ex.Message); return; }

                    Common.ByteArr dataToSend = new Common.ByteArr(answerPacket.Packet);
                    SendUDPMessage(dataToSend, IPE);
                    Trace_Listner.WriteLineStamp("AckReceiving: Send packet back: " + IPE.ToString() + ", Data = " + dataToSend.Hex);
                }
            }
            catch (Exception ex) { Trace_Listner.WriteLineStamp("error: AckReceiving: Chyba v odesílání potvrzení na přijatý paket: " + ex.Message); return; }
        }

        /// <summary>
        /// An Ack missing from ACKList, for example one that already timed out and was removed, is
        /// logged but still returns true. Only an exception returns false, and that ends
        /// ReceiveData.
        /// </summary>
        private bool SetAckList(ref ATRPacket packet)
        {
            UDP_OnePacket.Command_Info commandInfo = null;

            try
            {   //save to AckList, when packet is ack response
                if ((packet.Flag & (byte)ATRPacket.Flags.Ack) == (byte)ATRPacket.Flags.Ack)
                {
                    Trace_Listner.WriteLine("Přijata potvrzující zpráva.");
                    lock (AckListLock)
                    {
                        if (ACKList.Contains(packet.Ack))
                        {
                            commandInfo = (UDP_OnePacket.Command_Info)ACKList[packet.Ack];
                            // Writing under AckListLock means the polling loop in Send sees
                            // Answer, Found and the answer time together.
                            commandInfo.Answer = new Common.ByteArr(packet.Messages_Byte);
                            commandInfo.Found = true;
                            commandInfo.CommandAnswered = DateTime.Now.ToUniversalTime();
                            Trace_Listner.WriteLine("Save to AckList OK, Ack = " + packet.Ack);
                        }
                        else Trace_Listner.WriteLineError("Ack number " + packet.Ack + " - v seznamu nenalezeno");
                    }
                }
            }
            catch (Exception ex) { Trace_Listner.WriteLineError("Chyba v zápisu odpovědi na přijatý paket: " + ex.Message); return false; }

            return true;
        }

        /// <summary>
        /// Exceptions from the listener are swallowed so that logging can never break the send or
        /// receive loops.
        /// </summary>
        public void TraceWriteLine(string Message)
        {
            TraceWriteLine(Message, true);
        }
        public void TraceWriteLine(string Message, bool TimeStamp)
        {
            try
            {
                if (TimeStamp) Trace_Listner.WriteLine(Common.CommonMethods.GetTimeStamp() + " - " + Message);
                else Trace_Listner.WriteLine(Message);
            }
            catch { }
        }

        /// <summary>
        /// Spuštění UDP komunikace
        /// </summary>
        public bool Start()
        {
            // An empty IP and port -1 make InitSocket leave the socket unbound.
            return Start("", -1);
        }
        /// <summary>
        /// Spuštění UDP komunikace
        /// </summary>
        public bool Start(string localIP, int localPort)
        {
            try
            {
                // The reset must come before the loop starts, or a Stop left over from before
                // would end it at once.
                StopService.Reset();
                m_LocalIP = localIP;
                m_LocalPort = localPort;

                Trace_Listner.WriteLine("Start - spuštěno vlákno na UDP komunikaci");
                // Returns true as soon as the loop is queued; the socket is bound later, so true
                // does not mean the bind succeeded.
                new Run_ReceiveData(ReceiveData).BeginInvoke(null, null);

                return true;
            }
            catch (Exception ex)
            {
                Trace_Listner.WriteLineError("Selhalo spuštění UDP komunikace " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Ukončení UDP komunikace
        /// </summary>
        public bool Stop()
        {
            try
            {
                // The 5 second pause gives both loops time to see the event, since they poll every
                // 250 ms or less, and OnStopService closes the socket.
                StopService.Set();
                if (boActive) Thread.Sleep(5000);
                // UDP komunikace uzavřena v metodě OnStopService
                UdpClientInitialized = false;
                boActive = false;
                ACKList.Clear();

                return true;
            }
            catch (Exception ex)
            {
                Trace_Listner.WriteLineError("Selhalo ukončení UDP komunikace " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Called by whichever loop notices the stop; closing the socket also completes any pending
        /// BeginReceive.
        /// </summary>
        public void OnStopService()
        {
            m_UdpClient.Close();
            Trace_Listner.WriteLine("UDP komunikace uzavřena");
        }
        /// <summary>
        /// Start uses this to queue ReceiveData on a thread-pool thread through BeginInvoke.
        /// </summary>
        public delegate void Run_ReceiveData();			// delegát pro Callback Metodu, která bude volána asynchronně v jejím vlastním vlákně
    }
}

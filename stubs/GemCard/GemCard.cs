// Stand-in for the smart-card library (GemCard, SmartCardPlayer, SmartCardCommand over PC/SC winscard.dll) and the company card:
// one simulated reader with a card in it that answers APDUs plainly.
using System;
using System.Linq;
using GemCard;
using SmartCardCommand;

namespace GemCard
{
    [Flags]
    public enum CARD_STATE { UNAVAILABLE = 0x8, EMPTY = 0x10, PRESSENT = 0x20 }

    public static class STATE
    {
        public const CARD_STATE EMPTY = CARD_STATE.EMPTY;
    }

    public enum SHARE { Shared = 2 }

    public enum PROTOCOL { T0orT1 = 3 }

    public enum DISCONNECT { SCARD_RESET_CARD = 1, SCARD_UNPOWER_CARD = 2 }

    public enum SCARD_ATTR_VALUE { ATR_STRING = 0x90303 }

    public delegate void CardEventHandler(string reader);

    public class APDUResponse
    {
        public APDUResponse(byte[] dataFull) { DataFull = dataFull; }

        public byte[] DataFull { get; }
    }

    public class CardNative
    {
        const string Reader = "Simulated Smart Card Reader 0";
        static readonly byte[] Atr = { 0x3B, 0x8A, 0x80, 0x01, 0x00, 0x31, 0xC0, 0x73, 0xC0, 0x01, 0x80, 0x00, 0x90, 0x00, 0x58 };
        readonly Random m_Random = new Random();
        bool m_Connected;

        public string m_ActualReader = string.Empty;

        public event CardEventHandler OnCardInserted;
        /// <summary>
        /// Handlers are dropped, so card removal is never reported, unlike the library, which
        /// raises this when the card leaves the reader.
        /// </summary>
        public event CardEventHandler OnCardRemoved { add { } remove { } }

        public bool boRunning { get; private set; }

        /// <summary>
        /// Always present, whereas the library reads the reader's real state.
        /// </summary>
        public CARD_STATE CardState => CARD_STATE.PRESSENT;

        public string CardStateInfo => Reader + ": " + CardState + (m_Connected ? ", connected" : string.Empty);

        public string[] ListReaders() => new[] { Reader };

        public void Connect(string reader, SHARE share, PROTOCOL protocol)
        {
            if (reader != Reader)
                throw new Exception("SCardConnect: unknown reader '" + reader + "'");
            m_Connected = true;
        }

        public void Disconnect(DISCONNECT disposition) => m_Connected = false;

        public byte[] GetAttribute(SCARD_ATTR_VALUE attribute)
        {
            CheckConnected();
            return (byte[])Atr.Clone();
        }

        public void StartCardEvents(string reader)
        {
            m_ActualReader = reader;
            boRunning = true;
            // Raises OnCardInserted at once on the caller's thread, while the library watches the
            // reader on a thread of its own.
            if (reader == Reader)
                OnCardInserted?.Invoke(reader);
        }

        public void StopCardEvents() => boRunning = false;

        internal APDUResponse Transmit(APDUCommand cmd)
        {
            CheckConnected();
            byte[] answer = new byte[cmd.Le + 2];
            switch (cmd.Ins)
            {
                case 0xB0: // READ BINARY: an erased file reads as zeros
                    break;
                case 0x84: // GET CHALLENGE
                case 0x88: // INTERNAL AUTHENTICATE
                case 0x2A: // PERFORM SECURITY OPERATION
                    m_Random.NextBytes(answer);
                    break;
                case 0xA4: // SELECT
                case 0x22: // MANAGE SECURITY ENVIRONMENT
                case 0x82: // EXTERNAL AUTHENTICATE
                // Nothing written by UPDATE BINARY is kept, so a later READ BINARY still gives
                // zeros.
                case 0xD6: // UPDATE BINARY
                    break;
                default:
                    return new APDUResponse(new byte[] { 0x6D, 0x00 });
            }
            answer[cmd.Le] = 0x90;
            answer[cmd.Le + 1] = 0x00;
            return new APDUResponse(answer);
        }

        void CheckConnected()
        {
            if (!m_Connected)
                throw new InvalidOperationException("SCARD_E_INVALID_HANDLE: card not connected");
        }
    }
}

namespace SmartCardCommand
{
    public class APDUCommand
    {
        public byte Cla, Ins, P1, P2;
        public byte[] Data;
        public int Le;
    }
}

namespace SmartCardPlayer
{
    public class APDUPlayer
    {
        readonly CardNative m_Card;

        public APDUPlayer(CardNative card) { m_Card = card; }

        /// <summary>Header bytes and data are hex text; lc is decimal text (Le when no data follows).</summary>
        public APDUResponse ProcessCommand(string cla, string ins, string p1, string p2, string lc, string data)
        {
            byte[] body = Hex(data);
            int n = lc.Length > 0 ? int.Parse(lc) : -1;
            int le = body.Length == 0 ? n : body.Length > n ? body[n] : -1;
            APDUCommand cmd = new APDUCommand
            {
                Cla = Hex(cla)[0], Ins = Hex(ins)[0], P1 = Hex(p1)[0], P2 = Hex(p2)[0],
                Data = body.Take(n).ToArray(),
                Le = le == 0 ? 256 : Math.Max(le, 0),
            };
            return m_Card.Transmit(cmd);
        }

        static byte[] Hex(string s)
        {
            byte[] b = new byte[s.Length / 2];
            for (int i = 0; i < b.Length; i++)
                b[i] = Convert.ToByte(s.Substring(2 * i, 2), 16);
            return b;
        }
    }
}

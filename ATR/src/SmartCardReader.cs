using System;
using System.Diagnostics;
using System.Threading;
using GemCard;
using SmartCardPlayer;

namespace ATR
{
	class SmartCardReader
	{


		CardNative m_Card;
		private APDUPlayer m_apduPlayer;

		// deklarace typu handleru k události OnSmartCardInserted
		public delegate void InsertedEventHandler(string SmartCardReader);
		// událost OnSmartCardInserted je typu InsertedEventHandler
		public event InsertedEventHandler OnSmartCardInserted;

		// deklarace typu handleru k události OnSmartCardRemoved
		public delegate void RemovedEventHandler(string SmartCardReader);
		// událost OnSmartCardRemoved je typu RemovedEventHandler
		public event RemovedEventHandler OnSmartCardRemoved;

		/// <summary>
		/// vrací stav karty - true pokud je 
		/// </summary>
		public bool CardInserted
		{
			get
			{
				if (m_Card != null)
					if ((m_Card.CardState & GemCard.CARD_STATE.PRESSENT) > 0) // pokud je karta ve čtečce
						return true;
				return false;
			}
		}

		/// <summary>
		/// vrací čtečku
		/// </summary>
		public string ActualReader
		{
			get
			{
				if (m_Card != null)
					return m_Card.m_ActualReader;

				return String.Empty;
			}
		}

		/// <summary>
		/// vraci pole čteček
		/// </summary>
		public string[] Readers
		{
			get
			{
				if (m_Card != null)
				{
					Stopwatch sw = new Stopwatch();
					string[] sa = null; //Defaultni hodnota pokud se nenajde ani jedna čtečka
					// The reader list is fetched on a background thread so that a hanging call
					// cannot block this property forever or keep the process alive after exit.
					Thread thread = new Thread(() =>
						{
							// The stopwatch only starts once the thread runs, so the five-second
							// limit counts from the start of the listing call.
							sw.Start();
							sa = m_Card.ListReaders();
						});
					thread.IsBackground = true;
					thread.Start();
					while (5000 > sw.ElapsedMilliseconds)
					{
						// Polls every millisecond so the loop ends as soon as the listing
						// finishes.
						if (thread.Join(1))
							break;
					}
					// Reaching the limit is reported as an exception instead of an empty list, so
					// callers can tell a hung listing from having no readers.
					if (sw.ElapsedMilliseconds >= 5000)
					{
						throw new Exception("43763 - Error in readers detection, need restart of computer");
					}

					if (sa != null)
					{
						return sa;
					}
				}

				// Returned when there is no card object or the listing gave back null.
				return new string[] { };
			}
		}

		public CARD_STATE CardState
		{
			get
			{
				if (m_Card != null)
					return m_Card.CardState;


				return CARD_STATE.UNAVAILABLE;
			}
		}

		public string CardStateInfo
		{
			get
			{
				if (m_Card != null)
					return m_Card.CardStateInfo;

				return string.Empty;
			}
		}

		public bool boRunning
		{
			get
			{
				if (m_Card != null)
					return m_Card.boRunning;

				return false;
			}
		}

		/// <summary>
		/// Konstruktor
		/// </summary>
		public SmartCardReader()
		{
			m_Card = new CardNative();
			m_apduPlayer = new APDUPlayer(m_Card);

			// Event watching is stopped before the handlers are attached, so nothing fires until
			// Start or ChangeReader picks a reader.
			m_Card.StopCardEvents();
			m_Card.OnCardInserted += HandlerSmartCardInserted;
			m_Card.OnCardRemoved += HandlerSmartCardRemoved;
		}

		/// <summary>
		/// Metoda vytvoří spojení s kartou.
		/// </summary>
		public bool Connect(string SmartCardReader)
		{
			try
			{
				m_Card.Connect(SmartCardReader, SHARE.Shared, PROTOCOL.T0orT1);
				return true;
			}
			catch (Exception ex)
			{
				// The original message is kept in the text, but the original exception object is
				// not attached.
				throw new Exception("Nepodařilo se spojit s kartou (" + ex.Message + ")");
			}
		}

		/// <summary>
		/// Metoda korektně uzavře spojení s kartou.
		/// </summary>
		public bool Disconnect(DISCONNECT disconnect)
		{
			try
			{
				m_Card.Disconnect(disconnect);
				return true;
			}
			catch (Exception ex)
			{
				throw new Exception("Nepodařilo se korektně odpojit kartu (" + ex.Message + ")");
			}
		}

		/// <summary>
		/// Metoda vrací ATR odpověď aktuální karty.
		/// </summary>
		public byte[] GetATR()
		{
			if (m_Card != null)
				return m_Card.GetAttribute(SCARD_ATTR_VALUE.ATR_STRING);
			
			return new byte[] { };
		}

		/// <summary>
		///方法 将数据发送到智能卡并接收返回的响应
		/// </summary>
		/// <param name="ba">需要发送的数据，包括长度、数据、LE等参数构成。</param>
		/// <returns>返回响应后的值，包括2个字节返回代码和附带的数据部分。</returns>
		public byte[] SendCommand(byte[] ba)
		{
			try
			{
				string header_cla = string.Empty;
				string header_ins = string.Empty;
				string header_p1 = string.Empty;
				string header_p2 = string.Empty;
				string lc = string.Empty;
				string data = string.Empty;

				// Shorter commands leave the missing fields as empty strings, so a four-byte
				// command is sent with no Lc and no data.
				if (ba.Length > 0)
				{
					header_cla = ba[0].ToString("X2");
				}
				if (ba.Length > 1)
				{
					header_ins = ba[1].ToString("X2");
				}
				if (ba.Length > 2)
				{
					header_p1 = ba[2].ToString("X2");
				}
				if (ba.Length > 3)
				{
					header_p2 = ba[3].ToString("X2");
				}
				if (ba.Length > 4)
				{
					// Lc is passed as decimal text, while the four header bytes above are passed
					// as two-digit hex.
					lc = ba[4].ToString();
				}
				if (ba.Length > 5)
				{
					// Drops the first ten hex characters, which are the five header and Lc bytes,
					// so only the data bytes remain. For 00 A4 04 00 02 3F 00 the hex is
					// "00A40400023F00" and data becomes "3F00".
					data = (BitConverter.ToString(ba).Replace("-", "")).Remove(0, 10);
				}

				APDUResponse response = m_apduPlayer.ProcessCommand(header_cla, header_ins, header_p1, header_p2, lc, data);

				return response.DataFull; 
			}
			catch (Exception ex)
			{
				throw new Exception("Nepodařilo se odeslat příkaz do karty (" + ex.Message + ")");
			}
		}


		/// <summary>
		/// Metoda handleru události OnSmartCardInserted. Obsluhuje událost vložení karty.
		/// </summary>
		/// <param name="SmartCardReader">název čtečky</param>
		public void HandlerSmartCardInserted(string SmartCardReader)
		{
			if (OnSmartCardInserted != null) OnSmartCardInserted(SmartCardReader);
		}

		/// <summary>
		/// Metoda handleru události OnSmartCardRemoved. Obsluhuje událost vytažení karty.
		/// </summary>
		/// <param name="SmartCardReader">název čtečky</param>
		public void HandlerSmartCardRemoved(string SmartCardReader)
		{
			if (OnSmartCardRemoved != null) OnSmartCardRemoved(SmartCardReader);
		}

		/// <summary>
		/// Metoda změní aktivní čtečku
		/// </summary>
		/// <param name="SmartCardReader">název čtečky</param>
		public void ChangeReader(string SmartCardReader)
		{
			try
			{
				if (m_Card == null)
					return;

				// The previous reader's watching is stopped before the new one starts.
				m_Card.StopCardEvents();


				m_Card.StartCardEvents(SmartCardReader);


				// Waits at most about ten seconds, checking twenty times at 500 ms, for watching
				// to begin. If it never starts, the method returns without an error, so callers
				// should check boRunning.
				for (int i = 0; (m_Card.boRunning == false); i++)
				{
					if (i >= 20)
					{ break; }

					Thread.Sleep(500);
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Metoda spustí sledování karet
		/// </summary>
		/// <param name="SmartCardReader">název čtečky</param>
		public void Start(string SmartCardReader)
		{
			if (m_Card == null)
				return;

			ChangeReader(SmartCardReader);
		}

		/// <summary>
		/// Metoda zastaví sledování karet
		/// </summary>
		public void Stop()
		{
			if (m_Card == null)
				return;

			m_Card.StopCardEvents();
		}




	}
}

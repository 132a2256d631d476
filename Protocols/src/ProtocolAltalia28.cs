/*
 * Converts between the protocol-28 binary format of a mobile unit and the application's database
 * records, and supplies the unit's context-menu actions. Incoming SMS and buffer reads are walked
 * record by record: a record header selects a DecodeDR method, each method advances a shared
 * offset through the byte array, and the filled record is logged and saved. Terminal records get
 * their parameters from a per-type mask table. Outgoing command types go to encoders that either
 * fill a fixed-size configuration image closed by a four-byte checksum, or pack an order header
 * and its points behind a length field written last. Menu items carry their command in Tag and
 * queue SMS or commands through ProtocolAltalia helpers.
 */
using System;
using System.Windows.Forms;

using Common;
using static Common.CommonObjects;

namespace Protocols
{
	/// <summary>
	/// Summary description for ProtocolAltalia28.
	/// </summary>
	public class ProtocolAltalia28 : ProtocolAltalia
	{
		#region member properties

		/// <summary>
		/// Stored as the sample protocol text in the general records filled by DecodeDRGeneral.
		/// </summary>
		public readonly string	m_Protocol          = "Altalia_28";
		/// <summary>
		/// Incoming SMS headers, buffer sample infos and terminal SMS versions must equal this
		/// value, otherwise the data is rejected with an error; it is also stamped into TCO and
		/// terminal records.
		/// </summary>
		public readonly int		m_ProtocolNumber    = 28;
		/// <summary>
		/// Together with m_ProtocolMinor, written as bytes 0 and 1 of the configuration image and
		/// copied into diagnostic records.
		/// </summary>
		public readonly byte	m_ProtocolMajor     = 2;
		public readonly byte	m_ProtocolMinor     = 8;
		/// <summary>
		/// Total size of the configuration image built by EncodeMJConfig. The sections reach 0xD10,
		/// and the last four bytes (0xD70 to 0xD73, i.e. 3440 to 3443) hold the checksum of the
		/// first 3440 bytes.
		/// </summary>
		public readonly int		m_MJConfigDataLength= 3444;

		#endregion member properties

		#region constructors & destructors

		/// <summary>
		/// Konstruktor
		/// </summary>
		/// <param name="DBCP">Connection parameters</param>
		/// <param name="L">Localizer</param>
		/// <param name="Log">Error log</param>
		public ProtocolAltalia28(DB_CP DBCP, Localizer L, EtTraceListener Log) : base(DBCP, L, Log)
		{
		}

		#endregion constructors & destructors

		#region member functions

		#region	base protocol functions v1.0

		/// <summary>
		/// Fills only the common sample fields and keeps the raw hex of the record; the payload
		/// itself is skipped, not decoded. Returns false when the header carried no time
		/// (DateTime.MinValue), but still advances the offset so the caller can go on with the next
		/// record.
		/// </summary>
		public override bool DecodeDRGeneral(DRGeneral rec, SampleInfo si, RecordHeader rh, byte[] data, ref int i)
		{
			bool boOK = true;

			try
			{
				rec.SampleProtocol = m_Protocol;
				rec.SampleSource = si.Source;
				rec.IdCar = si.IdCar;
				rec.SampleTime = rh.Time;
				if (rh.Time == DateTime.MinValue)
					boOK = false;
				rec.SampleData = rh.DataHex;

				// The code treats the header as 7 bytes already consumed, so adding Length - 7
				// leaves i at record start + Length, where the callers' length check expects it;
				// e.g. a 20-byte record skips 13 payload bytes.
				i += rh.Length - 7;

				return boOK;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Reads the type byte, and for types 0x01 and 0x02 also four state bytes, a uint and three
		/// length-prefixed strings. Any other type leaves the rest of the record unread, and the
		/// caller's length check then jumps to the next record.
		/// </summary>
		public override bool DecodeDRTCO(DRTCO rec, SampleInfo si, RecordHeader rh, byte[] data, ref int i)
		{
			bool boOK = true;

			try
			{
				rec.SampleProtocolNumber = m_ProtocolNumber;
				rec.SampleSource = si.Source;
				rec.IdCar = si.IdCar;
				rec.SampleTime = rh.Time;
				if (rh.Time == DateTime.MinValue)
					boOK = false;
				rec.SampleData = rh.DataHex;

				rec.TcoType = GetByte(data, ref i);

				switch(rec.TcoType)
				{
					case 0x01:					// DDD
					case 0x02:					// V.U.
						rec.WorkStates = GetByte(data, ref i);
						rec.DriverStates = GetByte(data, ref i);
						rec.CodriverStates = GetByte(data, ref i);
						rec.TachographStatus = GetByte(data, ref i);
						rec.AdditionalInfo = GetUInt(data, ref i);

						// Each string is stored as a length byte followed by its bytes; for type
						// 0x01 the first two bytes after the length byte are not part of the card
						// text.
						int sizeOffset = 0;
						if (rec.TcoType == 0x01)
							sizeOffset = 2;

						// Worked example: type 0x01 and data[i] = 18 reads 16 characters starting
						// at i + 3, then i advances by 19 to the next length byte; for type 0x02
						// the same byte reads 18 characters from i + 1.
						rec.DriverCard = GetStringManual(data, i + 1 + sizeOffset, data[i] - sizeOffset);
						i += data[i] + 1;
						rec.CodriverCard = GetStringManual(data, i + 1 + sizeOffset, data[i] - sizeOffset);
						i += data[i] + 1;

						// The registration string always skips one leading byte, whatever the
						// type, so a length byte of 8 yields 7 characters.
						sizeOffset = 1;
						rec.Spz = GetStringManual(data, i + 1 + sizeOffset, data[i] - sizeOffset);
						i += data[i] + 1;

						break;
				}

				return boOK;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Decodes the fixed part of a status record, then the optional values selected by
		/// ItemsCfg, and finally derives GPS time, validity, a combined status word and coordinates
		/// converted by Souradnice.Wgs2Jtsk. The order of the reads is the wire order; moving or
		/// dropping one shifts every later field.
		/// </summary>
		public override bool DecodeDRBase(DRBase rec, SampleInfo si, RecordHeader rh, byte[] data, ref int i)
		{
			bool boOK = true;

			try
			{
				rec.SampleProtocol = si.Protocol;
				rec.SampleSend = si.Send;
				rec.SampleSaved = si.Saved;
				rec.SampleSource = si.Source;
				rec.IdCar = si.IdCar;
				rec.IdMj = si.IdMj;
				rec.SampleTime = rh.Time;
				if (rh.Time == DateTime.MinValue)
					boOK = false;
				rec.SampleData = rh.DataHex;

				#region decode raw values

				// Age is the fix age in seconds, used below to derive GpsTime and GpsValid.
				rec.Age = GetUShort(data, ref i);
				// Coordinates arrive as ten-thousandths of a minute; dividing by 60 and by 10000
				// gives degrees, e.g. 30000000 / 600000 = 50.0. The order encoders below apply the
				// inverse factor.
				rec.WgsY = (double)GetInt(data, ref i) / 60.0 / 10000.0;
				rec.WgsX = (double)GetInt(data, ref i) / 60.0 / 10000.0;
				rec.SpeedGps = GetByte(data, ref i);
				rec.BinIn = GetByte(data, ref i);
				rec.Alarm = GetByte(data, ref i);
				rec.Tacho = GetUInt(data, ref i);
				// Each set bit in ItemsCfg means the value is present, and values are packed in
				// bit order with no gaps; fields for clear bits keep the record object's defaults.
				// Example: ItemsCfg = 0x00000041 reads Ad1 (2 bytes), then Revolutions (2 bytes)
				// and nothing else.
				rec.ItemsCfg = GetUInt(data, ref i);

				if ((rec.ItemsCfg & 0x00000001) != 0)
					rec.Ad1 = GetUShort(data, ref i);
				if ((rec.ItemsCfg & 0x00000002) != 0)
					rec.Ad2 = GetUShort(data, ref i);
				if ((rec.ItemsCfg & 0x00000004) != 0)
					rec.Ad3 = GetUShort(data, ref i);
				if ((rec.ItemsCfg & 0x00000008) != 0)
					rec.Ad4 = GetUShort(data, ref i);
				if ((rec.ItemsCfg & 0x00000010) != 0)
					rec.AdNet = GetUShort(data, ref i);
				if ((rec.ItemsCfg & 0x00000020) != 0)
					rec.AdBat = GetUShort(data, ref i);
				if ((rec.ItemsCfg & 0x00000040) != 0)
					rec.Revolutions = GetUShort(data, ref i);
				if ((rec.ItemsCfg & 0x00000080) != 0)
					rec.Flowmeter = GetUInt(data, ref i);
				if ((rec.ItemsCfg & 0x00000100) != 0)
					rec.Temperature = GetByte(data, ref i);
				if ((rec.ItemsCfg & 0x00000200) != 0)
					rec.InputHi = GetByte(data, ref i);
				if ((rec.ItemsCfg & 0x00000400) != 0)
					rec.Weight = GetUShort(data, ref i);
				if ((rec.ItemsCfg & 0x00000800) != 0)
					rec.Service = GetUShort(data, ref i);
				if ((rec.ItemsCfg & 0x00001000) != 0)
					rec.HwSrc = GetByte(data, ref i);
				if ((rec.ItemsCfg & 0x00002000) != 0)
					rec.MotoMinutes = GetUShort(data, ref i);
				if ((rec.ItemsCfg & 0x00004000) != 0)
					rec.Azimuth = GetByte(data, ref i);
				if ((rec.ItemsCfg & 0x00008000) != 0)
					rec.Altitude = GetShort(data, ref i);
				if ((rec.ItemsCfg & 0x00010000) != 0)
					rec.IdTrailer = GetInt(data, ref i);
				if ((rec.ItemsCfg & 0x00020000) != 0)
					rec.IdDriver = GetInt(data, ref i);
				if ((rec.ItemsCfg & 0x00040000) != 0)
					rec.SpeedCan = GetByte(data, ref i);
				if ((rec.ItemsCfg & 0x00080000) != 0)
					rec.EngineStatus = GetUShort(data, ref i);
				// This is the only optional value read with GetSharpUInt rather than GetUInt, so
				// its byte layout follows that helper.
				if ((rec.ItemsCfg & 0x00100000) != 0)
					rec.Accelerator = GetSharpUInt(data, ref i);
				if ((rec.ItemsCfg & 0x00200000) != 0)
					rec.EngineLoad = GetByte(data, ref i);
				if ((rec.ItemsCfg & 0x00400000) != 0)
					rec.Transmission = GetByte(data, ref i);
				if ((rec.ItemsCfg & 0x00800000) != 0)
					rec.PtoTime = GetUInt(data, ref i);
				if ((rec.ItemsCfg & 0x01000000) != 0)
					rec.BrakingCritical = GetByte(data, ref i);
				if ((rec.ItemsCfg & 0x02000000) != 0)
					rec.BrakingCount = GetByte(data, ref i);
				if ((rec.ItemsCfg & 0x04000000) != 0)
					rec.EngineTemperature = GetByte(data, ref i);
				// Bits above 0x08000000 are not read; if the unit sets them, their bytes stay
				// unread and the caller's length check moves the offset to the record end.
				if ((rec.ItemsCfg & 0x08000000) != 0)
					rec.AdBlue = GetByte(data, ref i);

				#endregion decode raw values

				// Age 0xFFFF marks no GPS fix, giving GpsTime 0 and therefore GpsValid false.
				// Otherwise the fix time is the header time minus Age seconds as an OLE automation
				// date, e.g. Age 30 puts it 30 seconds before rh.Time.
				if (rec.Age == 0xFFFF)
					rec.GpsTime = 0;
				else
					rec.GpsTime = rh.Time.AddSeconds(-rec.Age).ToOADate();

				// Valid only when a fix time exists and Age is below the limit m_GPSValid held by
				// the base class.
				rec.GpsValid = rec.GpsTime > 0 && rec.Age < m_GPSValid;

				// Status packs validity into bit 0 and moves the alarm bits up: 0x02 to
				// 0x00010000, 0x04 to 0x00020000, 0x08 to 0x00040000, 0x10 to 0x01000000 and 0x01
				// to 0x00080000. Example: a valid fix with Alarm 0x03 gives 0x00090001.
				rec.Status = (rec.GpsValid ? 1 : 0) | 
					((rec.Alarm & 0x02) != 0 ? 0x00010000 : 0) | 
					((rec.Alarm & 0x04) != 0 ? 0x00020000 : 0) | 
					((rec.Alarm & 0x08) != 0 ? 0x00040000 : 0) | 
					((rec.Alarm & 0x10) != 0 ? 0x01000000 : 0) | 
					((rec.Alarm & 0x01) != 0 ? 0x00080000 : 0);

				// Wgs2Jtsk takes X before Y, although Y was read from the data first.
				rec.Jtsk = Souradnice.Wgs2Jtsk(rec.WgsX, rec.WgsY);

				return boOK;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Reads twelve DecodeStatistic blocks, each constructor advancing i by itself, followed by
		/// a 19-character VIN, a count byte and a 10-character registration; this fixed sequence is
		/// the wire layout.
		/// </summary>
		public override bool DecodeDRStatistic(DRStatistic rec, SampleInfo si, RecordHeader rh, byte[] data, ref int i)
		{
			bool boOK = true;

			try
			{
				// Unlike the TCO and terminal decoders, this takes the protocol number from the
				// sample info rather than m_ProtocolNumber.
				rec.SampleProtocolNumber = si.ProtocolNumber;
				rec.SampleSource = si.Source;
				rec.IdCar = si.IdCar;
				rec.SampleTime = rh.Time;
				if (rh.Time == DateTime.MinValue)
					boOK = false;
				rec.SampleData = rh.DataHex;
		
				rec.Jizda = new DecodeStatistic(data, ref i);
				rec.Volnobeh = new DecodeStatistic(data, ref i);
				rec.Usporna = new DecodeStatistic(data, ref i);
				rec.VolnyDojezd = new DecodeStatistic(data, ref i);
				rec.VolnyNeutral = new DecodeStatistic(data, ref i);
				rec.Tempomat = new DecodeStatistic(data, ref i);
				rec.Omezovac = new DecodeStatistic(data, ref i);
				rec.Retarder = new DecodeStatistic(data, ref i);
				rec.Pto = new DecodeStatistic(data, ref i);
				rec.PrekroceniRychlosti = new DecodeStatistic(data, ref i);
				rec.PrekroceniOtacek = new DecodeStatistic(data, ref i);
				rec.VyssiPrevod = new DecodeStatistic(data, ref i);
				rec.Vin = GetString(data, ref i, 19);
				rec.Count = GetByte(data, ref i);
				rec.Spz = GetString(data, ref i, 10);

				return boOK;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Reads three ushort fields and copies the rest of the payload verbatim into rec.Data.
		/// </summary>
		public override bool DecodeDRCard(DRCard rec, SampleInfo si, RecordHeader rh, byte[] data, ref int i)
		{
			bool boOK = true;

			try
			{
				rec.SampleSource = si.Source;
				rec.IdCar = si.IdCar;
				rec.SampleTime = rh.Time;
				if (rh.Time == DateTime.MinValue)
					boOK = false;
				rec.SampleData = rh.DataHex;

				rec.IdCardRecord = GetUShort(data, ref i);
				rec.Size = GetUShort(data, ref i);
				rec.Index = GetUShort(data, ref i);

				// 13 = 7 header bytes + 6 bytes for the three ushorts, so a record of Length 45
				// copies 32 bytes. A Length below 13 gives a negative count; the allocation throws
				// and the method returns false.
				int count = rh.Length - 13;
				rec.Data = new byte[count];
				Buffer.BlockCopy(data, i, rec.Data, 0, count);
				
				i += count;

				return boOK;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Like DecodeDRGeneral, keeps only the raw hex and skips the payload, but tags the record
		/// with this class's major and minor protocol bytes.
		/// </summary>
		public override bool DecodeDRDiag(DRDiag rec, SampleInfo si, RecordHeader rh, byte[] data, ref int i)
		{
			bool boOK = true;

			try
			{
				rec.ProtocolMajor = m_ProtocolMajor;
				rec.ProtocolMinor = m_ProtocolMinor;
				rec.IdCar = si.IdCar;
				rec.SampleTime = rh.Time;
				if (rh.Time == DateTime.MinValue)
					boOK = false;
				rec.SampleData = rh.DataHex;

				i += rh.Length - 7;

				return boOK;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// The record type comes from the header's IdRecord; the order short id and subtype bytes
		/// come next and precede the parameters that DecodeDRTerminalParams reads according to type
		/// and subtype.
		/// </summary>
		public override bool DecodeDRTerminal(DRTerminal rec, SampleInfo si, RecordHeader rh, byte[] data, ref int i)
		{
			bool boOK = true;

			try
			{
				rec.SampleProtocolNumber = m_ProtocolNumber;
				rec.SampleSource = si.Source;
				rec.IdCar = si.IdCar;
				rec.SampleTime = rh.Time;
				if (rh.Time == DateTime.MinValue)
					boOK = false;
				rec.SampleData = rh.DataHex;

				rec.Type = rh.IdRecord;
				rec.IdOrderShort = GetByte(data, ref i);
				rec.SubType = GetByte(data, ref i);

				DecodeDRTerminalParams(rec, data, ref i);

				return boOK;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Dekoduje parametry u zpráv z terminálu
		/// </summary>
		/// <param name="rec"></param>
		/// <param name="data"></param>
		/// <param name="i"></param>
		/// <returns></returns>
		public bool DecodeDRTerminalParams(DRTerminal rec, byte[] data, ref int i)
		{
			// Works in two steps: the switch picks a mask string for rec.Type and rec.SubType,
			// then the loop reads one parameter per mask character. In the mask, 's' is a length
			// byte plus text, 'b' a byte, 'w' a ushort and 'd' a uint, all stored as text in
			// rec.Params at the character's position.
			int len;
			// An empty mask means the message carries no parameters. The mask also stays empty
			// when the type or subtype is unknown, so nothing is read.
			string parsProperties = "";

			try
			{
				#region ur_253R zprava
				// Unknown types and subtypes throw here only to reach the inner catch, which logs
				// the message with the raw hex; the loop below then runs with the empty mask and
				// the method still returns true.
				try
				{
					// Types run from 0x80 to 0xA0, plus 0xC8; types with a single layout set the
					// mask without looking at SubType.
					switch(rec.Type)
					{
						case 0x80://zpravy od terminalu k MJ
							switch(rec.SubType)
							{
								case 0x00: //DR Poradi plneno
								case 0x01: //DR Poradi zruseno
								case 0x02: //DR Zadost o potvrzeni
								case 0x03: //DR Dokonceni poradi
								case 0x05: //DR Prejezd
								case 0x15: //DR Jedeme ZPET I
								case 0x17: //DR Vyloz PALETY
									parsProperties = "s";
									break;
								case 0x04: //DR Zhasnout majak
								case 0x0C: //DR Nahlaseni
								case 0x14: //DR ParkovaniI
								case 0x16: //DR Jedeme ZPET II
								case 0x1C: //DR Pozadavek na KONTROLU VOZIDLA
								case 0x1E: //Odjezd
									parsProperties = "ss";
									break;
								case 0x0F: //DR POVOLENI kooperace
								case 0x11: //DR Zakaz kooperace
								case 0x13: //DR PARKOVANI II
								case 0x19: //DR JEDEME ZPET III
								case 0x1B: //DR NALOZ PALETY
								case 0x1F: //Prijezd
									parsProperties = "sss";
									break;
								case 0x0D: //DR Pozadavek na mapu
								case 0x12: //DR Prijezd na misto
								case 0x1D:
								case 0x20: //Prejezd pres statni hranice
									parsProperties = "ssss";
									break;
								case 0x0E: // DR POTVRZENO PUSTENI
								case 0x18: // DR POTVRZENO ZASTAVENI
								case 0x1A: // DR Prijezd zpet
								case 0x22: // DR poruseni Evropske unie
								case 0x23: // DR Zmena trailera
									parsProperties = "sssss";
									break;
								case 0x21: // DR Stav spinace HW
									parsProperties = "ssssss";
									break;
								case 0x10: // DR KALIBRACE FINE
									parsProperties = "";
									break;
								default:
									throw new Exception(String.Format("Neznámý podtyp terminálové zprávy: {0},{1} - {2}", rec.Type, rec.SubType, rec.SampleData));
							}
							break;
						case 0x81: //zadost o odfoceni fotografie
							parsProperties = "";
							break;
						case 0x82: //zadost o kontrolu terminalu
							parsProperties = "";
							break;
						case 0x83: //odpoved o zpracovani potvrzeni
							switch(rec.SubType)
							{
								case 0x00: //DR Poradi plneno
									parsProperties = "sss";
									break;
								case 0x01: //DR Poradi zruseno
								case 0x02: //DR Zadost o potvrzeni
								case 0x03: //DR Dokonceni poradi
									parsProperties = "ssss";
									break;
								case 0x04: //DR Zhasnout majak
								case 0x05: //DR Prejezd
									parsProperties = "sssss";
									break;
								case 0x06: //DR KALIBRACE COARSE
									parsProperties = "";
									break;
								default:
									throw new Exception(String.Format("Neznámý podtyp terminálové zprávy: {0},{1} - {2}", rec.Type, rec.SubType, rec.SampleData));
							}
							break;
						case 0x84: //odpoved ma potvrzeni - vysledek
							parsProperties = "";
							break;
						case 0x85: //DR Kontrola terminálu
							switch(rec.SubType)
							{
								case 0x00: //DR Poradi plneno
								case 0x0A: //DR Pozadavek na fotku
									parsProperties = "s";
									break;
								case 0x01: //DR Poradi zruseno
								case 0x10: //DR kontrola komunikace s ur24R
									parsProperties = "ssss";
									break;
								case 0x02: //DR Zadost o potvrzeni
								case 0x0D: //DR Prejezd
									// Example: mask "ssssdb" fills Params[0] to Params[3] with
									// strings, Params[4] with a uint in decimal and Params[5] with
									// a byte.
									parsProperties = "ssssdb";
									break;
								case 0x03: //DR Dokonceni poradi
								case 0x0F: //DR Pozadavek na mapu
									parsProperties = "ssdb";
									break;
								case 0x04: //DR Zhasnout majak
								case 0x0B: //DR Nahlaseni
								case 0x0C: //DR Pozadavek na KONTROLU VOZIDLA
									parsProperties = "ss";
									break;
								case 0x0E: //DR Prijezd na misto
									parsProperties = "sssdb";
									break;
								case 0x11: // DR POTVRZENO PUSTENI
								case 0x12: // DR POTVRZENO ZASTAVENI
								case 0x13: // DR Prijezd zpet
								case 0x14: // DR poruseni Evropske unie
									parsProperties = "sssss";
									break;
								default:
									throw new Exception(String.Format("Neznámý podtyp terminálové zprávy: {0},{1} - {2}", rec.Type, rec.SubType, rec.SampleData));
							}
							break;
						case 0x86: //stav procesu, zobrazeni tisku
							switch(rec.SubType)
							{
								case 0x00: //DR odpoved na dotaz
									parsProperties = "d";
									break;
								case 0x01: //DR pripraven
								case 0x03: //DR zruseno
								case 0x04: //DR odbaveno
									parsProperties = "s";
									break;
								case 0x02: //DR timeout
									parsProperties = "sdb";
									break;
								case 0x05: //DR
									parsProperties = "ssdb";
									break;
								default:
									throw new Exception(String.Format("Neznámý podtyp terminálové zprávy: {0},{1} - {2}", rec.Type, rec.SubType, rec.SampleData));
							}
							break;
						case 0x87: //DR Jizda na zure
							parsProperties = "s";
							break;
						case 0x88: //DR nakladani bez povoleni -> jizda na zure
							parsProperties = "s";
							break;
						case 0x89: //DR stojiznure- do 1 - 5  minut
							parsProperties = "s";
							break;
						case 0x8A: //Nevolat sofera info jen na telef
							parsProperties = "";
							break;
						case 0x8B: //DR volat silnicni strediska u bodu odjezd a prijezd
							parsProperties = "";
							break;
						case 0x8C: //DR volat silnicni strediska u bodu odjezd a prijezd
							parsProperties = "";
							break;
						case 0x8D: //DR Dojel do bodu jizdy na zure
							parsProperties = "";
							break;
						case 0x8E: //Opozdeni do bodu na jizde na zure
							switch(rec.SubType)
							{
								case 0x00:
									parsProperties = "s";
									break;
								case 0x01:
								case 0x07:
									parsProperties = "sssd";
									break;
								case 0x02:
									// Masks do not always put strings first: "sbd" reads a string,
									// then a byte into Params[1], then a uint into Params[2].
									parsProperties = "sbd";
									break;
								case 0x03:
								case 0x0F:
									parsProperties = "ssd";
									break;
								case 0x04:
								case 0x06:
								case 0x08:
								case 0x09:
								case 0x0A:
								case 0x0B:
									parsProperties = "";
									break;
								case 0x05:
									parsProperties = "sdb";
									break;
								case 0x0C:
									parsProperties = "sb";
									break;
								case 0x0D:
								case 0x0E:
									parsProperties = "sssdb";
									break;
								case 0x10:
									parsProperties = "ssdb";
									break;
								default:
									throw new Exception(String.Format("Neznámý podtyp terminálové zprávy: {0},{1} - {2}", rec.Type, rec.SubType, rec.SampleData));
							}
							break;
						case 0x8F: //DR Odjel z bodu
							switch(rec.SubType)
							{
								case 0x00:
									parsProperties = "s";
									break;
								case 0x01:
								case 0x06:
									parsProperties = "sssd";
									break;
								case 0x02:
									parsProperties = "sbd";
									break;
								case 0x03:
								case 0x0A:
									parsProperties = "ssd";
									break;
								case 0x04:
								case 0x07:
									parsProperties = "";
									break;
								case 0x05:
									parsProperties = "sdb";
									break;
								case 0x08:
									parsProperties = "sb";
									break;
								case 0x09:
								case 0x0C:
									parsProperties = "sssdb";
									break;
								case 0x0B:
									parsProperties = "ssdb";
									break;
								default:
									throw new Exception(String.Format("Neznámý podtyp terminálové zprávy: {0},{1} - {2}", rec.Type, rec.SubType, rec.SampleData));
							}
							break;
						case 0x90: // DR MJ Odeslat id karet
							switch(rec.SubType)
							{
								case 0x00:
								case 0x02:
								case 0x05:
									parsProperties = "";
									break;
								case 0x01:
									parsProperties = "s";
									break;
								case 0x03:
								case 0x04:
									parsProperties = "db";
									break;
								default:
									throw new Exception(String.Format("Neznámý podtyp terminálové zprávy: {0},{1} - {2}", rec.Type, rec.SubType, rec.SampleData));
							}
							break;
						case 0x91:	//DR T->MJ: test majaku
							parsProperties = "db";
							break;
						case 0x92: // DR T->MJ: RS232 komunikace
							switch(rec.SubType)
							{
								case 0x00:
								case 0x01:
								case 0x02:
								case 0x03:
								case 0x04:
								case 0x05:
								case 0x06:
								case 0x07:
								case 0x09:
								case 0x0A:
								case 0x0B:
								case 0x0C:
								case 0x0D:
								case 0x12:
								case 0x14:
								case 0x15:
								case 0x16:
								case 0x17:
									parsProperties = "";
									break;
								case 0x08:
								case 0x0E:
								case 0x0F:
								case 0x11:
									parsProperties = "db";
									break;
								case 0x10:
								case 0x13:
									parsProperties = "s";
									break;
								default:
									throw new Exception(String.Format("Neznámý podtyp terminálové zprávy: {0},{1} - {2}", rec.Type, rec.SubType, rec.SampleData));
							}
							break;
						case 0x93: // DR T->MJ: RS232 komunikace
							parsProperties = "s";
							break;
						case 0x94:// DR T->MJ: RS232 komunikace-vcetne model,protokol,verze
							switch(rec.SubType)
							{
								case 0x00:
									parsProperties = "ssss";
									break;
								case 0x01:
									parsProperties = "sss";
									break;
								default:
									throw new Exception(String.Format("Neznámý podtyp terminálové zprávy: {0},{1} - {2}", rec.Type, rec.SubType, rec.SampleData));
							}
							break;
						case 0x95: //DR zpracovaní povelu CONNECT
							parsProperties = "ssss";
							break;
						case 0x96:
							parsProperties = "";
							break;
						case 0x97: //posila se 453R protokol
							parsProperties = "";
							break;
						case 0x98: //DR T->MJ: RS232 komunikace
							parsProperties = "ss";
							break;
						case 0x9A: //odesla se info o stavu vstupu X 53R
							switch(rec.SubType)
							{
								case 0x00:
								case 0x03:
								case 0x04:
									parsProperties = "s";
									break;
								case 0x01:
								case 0x02:
									parsProperties = "";
									break;
								default:
									throw new Exception(String.Format("Neznámý podtyp terminálové zprávy: {0},{1} - {2}", rec.Type, rec.SubType, rec.SampleData));
							}
							break;
						case 0x9B: //odesla se tlacitko start/stop ve stavu PORADI DOKONCENO, PORADI
							parsProperties = "";
							break;
						case 0x9C://zadost o info o vystupech
							switch(rec.SubType)
							{
								case 0x00:
								case 0x01:
								case 0x02:
								case 0x04:
								case 0x05:
								case 0x06:
								case 0x09:
								case 0x0A:
								case 0x0B:
									parsProperties = "";
									break;
								case 0x03:
								case 0x07:
								case 0x08:
								case 0x0C:
									parsProperties = "s";
									break;
								case 0x0E:
								case 0x0F:
									parsProperties = "ss";
									break;
								case 0x0D:
									parsProperties = "sss";
									break;
								default:
									throw new Exception(String.Format("Neznámý podtyp terminálové zprávy: {0},{1} - {2}", rec.Type, rec.SubType, rec.SampleData));
							}
							break;
						case 0x9D://odeslani zadosti o stitek
							parsProperties = "";
							break;
						case 0x9e://barcode odesle se stitek
							switch (rec.SubType)
							{
								case 0x00:
								case 0x01:
									parsProperties = "s";
									break;
								default:
									throw new Exception(String.Format("Neznámý podtyp terminálové zprávy: {0},{1} - {2}", rec.Type, rec.SubType, rec.SampleData));
							}

							break;
						case 0x9f:   //prvni zpravy od terminalu po smsce o vypadku napajeni eeprom mi nedekodujeme, v nulce je splasek
							parsProperties = "";
							break;
						case 0xa0: //zadost o potvrzeni od sofera - dal, chci zpet => sweet sixteen
							switch(rec.SubType)
							{
								case 0x00:
									parsProperties = "sss";
									break;
							case 0x01:
									parsProperties = "ssss";
									break;
								default:
									throw new Exception(String.Format("Neznámý podtyp terminálové zprávy: {0},{1} - {2}", rec.Type, rec.SubType, rec.SampleData));
							}
							break;
						case 0xC8: //zpravy pro zmenu firmu na terminalu pres GPRS
							switch (rec.SubType)
							{
								case 0x01:
									parsProperties = "s";
									break;

								case 0x02:
									parsProperties = "ssssss";
									break;
								case 0x03:
									parsProperties = "";
									break;
								default:
									throw new Exception(String.Format("Neznámý podtyp terminálové zprávy: {0},{1} - {2}", rec.Type, rec.SubType, rec.SampleData));
							}
							break;
						default:
							throw new Exception(String.Format("Neznámý typ terminálové zprávy: {0} - {1}", rec.Type, rec.SampleData));
					}
				}
				catch(Exception exc)
				{
					// Only the message is logged; the exception does not reach the outer catch, so
					// the method carries on.
					m_Log.WriteLine(String.Format("Error -> {0}",exc.Message));
				}
				#endregion
				
				// The Params index k follows the mask position, so Params needs as many slots as
				// the longest mask, six characters; a shorter array throws and the outer catch
				// returns false.
				for(int k = 0; k < parsProperties.Length; k++)
				{
					switch (parsProperties[k])
					{
						case 's':
							// A zero length consumes only the length byte and leaves Params[k] as
							// it was, so empty strings are not written.
							len = GetByte(data, ref i);
							if (len > 0)
								rec.Params[k] = GetString(data, ref i, len);
							break;
						case 'b':
							rec.Params[k] = GetByte(data, ref i).ToString();
							break;
						case 'w':
							rec.Params[k] = GetUShort(data, ref i).ToString();
							break;
						case 'd':
							rec.Params[k] = GetUInt(data, ref i).ToString();
							break;
						// The masks set above contain only 's', 'b' and 'd'. Any other character
						// is logged and consumes no bytes before the next character is handled.
						case 'c':
						default:
							m_Log.WriteLine(String.Format("Error -> Neznámá maska {0}", parsProperties));
							break;
					}
				}

				// True once the loop ends, even when the type was unknown; only an exception
				// during the reads yields false.
				return true;
			}
			catch
			{
				return false;
			}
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

		#endregion	base protocol functions v1.0

		#region	special protocol functions v1.0

		#region encode values for temporary configuration

		/// <summary>
		/// Writes the basic settings from 0x02 in a fixed order, 268 bytes in all, ending at 0x10E
		/// where EncodeMJConfig places the binary alarms. The bytes are 1+2+1, two groups of six
		/// ushorts (24), 5 flag bytes, 1 packed byte, the 4-byte ITEM_CFG, 1 signed byte, 5 braking
		/// and accelerator bytes, a 64-byte APN slot and a 160-byte text slot. A value that does
		/// not convert, such as text or 300 for a byte, throws and EncodeMJConfig reports failure.
		/// </summary>
		private void EncodeBasicCfg(ref byte[] Data, ref int Pos, BBParams bbp)
		{
			ProtocolAltalia.SetByte(Data, ref Pos, Convert.ToByte(bbp.Find("MODE").EditValue));
			ProtocolAltalia.SetUShort(Data, ref Pos, Convert.ToUInt16(bbp.Find("SLEEP_DELAY").EditValue));
			
			ProtocolAltalia.SetByte(Data, ref Pos, Convert.ToByte(bbp.Find("SEND_STATUS_MODE").EditValue));
			// Data[Pos - 1] is the mode byte just written. Mode 0 writes one period and five zero
			// words; any other value writes six daily times. Both branches take 12 bytes, so later
			// fields keep their offsets.
			if (Data[Pos - 1] == 0)		// jedna perioda
			{
				ProtocolAltalia.SetUShort(Data, ref Pos, Convert.ToUInt16(bbp.Find("SEND_STATUS_PERIOD_NORMAL").EditValue));
				ProtocolAltalia.SetUShort(Data, ref Pos, 0);
				ProtocolAltalia.SetUShort(Data, ref Pos, 0);
				ProtocolAltalia.SetUShort(Data, ref Pos, 0);
				ProtocolAltalia.SetUShort(Data, ref Pos, 0);
				ProtocolAltalia.SetUShort(Data, ref Pos, 0);
			}
			else						// denní perioda
			{
				ProtocolAltalia.SetUShort(Data, ref Pos, Convert.ToUInt16(bbp.Find("SEND_STATUS_TIME",0).EditValue));
				ProtocolAltalia.SetUShort(Data, ref Pos, Convert.ToUInt16(bbp.Find("SEND_STATUS_TIME",1).EditValue));
				ProtocolAltalia.SetUShort(Data, ref Pos, Convert.ToUInt16(bbp.Find("SEND_STATUS_TIME",2).EditValue));
				ProtocolAltalia.SetUShort(Data, ref Pos, Convert.ToUInt16(bbp.Find("SEND_STATUS_TIME",3).EditValue));
				ProtocolAltalia.SetUShort(Data, ref Pos, Convert.ToUInt16(bbp.Find("SEND_STATUS_TIME",4).EditValue));
				ProtocolAltalia.SetUShort(Data, ref Pos, Convert.ToUInt16(bbp.Find("SEND_STATUS_TIME",5).EditValue));
			}
			ProtocolAltalia.SetUShort(Data, ref Pos, Convert.ToUInt16(bbp.Find("SEND_STATUS_NOGPS_DELAY").EditValue));
			ProtocolAltalia.SetUShort(Data, ref Pos, Convert.ToUInt16(bbp.Find("SEND_STATUS_PERIOD_ALARM").EditValue));
			ProtocolAltalia.SetUShort(Data, ref Pos, Convert.ToUInt16(bbp.Find("ALARM_NOGPS_DELAY").EditValue));
			ProtocolAltalia.SetUShort(Data, ref Pos, Convert.ToUInt16(bbp.Find("SAVE_DATA_PERIOD_ON").EditValue));
			ProtocolAltalia.SetUShort(Data, ref Pos, Convert.ToUInt16(bbp.Find("SAVE_DATA_PERIOD_OFF").EditValue));
			ProtocolAltalia.SetUShort(Data, ref Pos, Convert.ToUInt16(bbp.Find("autosend_delay").EditValue));
			ProtocolAltalia.SetByte(Data, ref Pos, Convert.ToByte(bbp.Find("BORDER_MODE").EditValue));
			ProtocolAltalia.SetByte(Data, ref Pos, Convert.ToByte(bbp.Find("BIN_IN_XOR").EditValue));
			ProtocolAltalia.SetByte(Data, ref Pos, Convert.ToByte(bbp.Find("FUEL_FLAGS").EditValue));
			ProtocolAltalia.SetByte(Data, ref Pos, Convert.ToByte(bbp.Find("MOTOR_FLAGS").EditValue));
			ProtocolAltalia.SetByte(Data, ref Pos, Convert.ToByte(bbp.Find("BYTE_CIDLO").EditValue));
			// co desetiny bytu je byte poslany v optiplanu
			byte optiplan_about = (byte) (32 * Convert.ToByte(bbp.Find("GPRS_NAT_STILL_ALIVE").EditValue) + 64 * Convert.ToByte(bbp.Find("GPRS_SMS_TUNNELING").EditValue));
			ProtocolAltalia.SetByte(Data, ref Pos, optiplan_about);
			ProtocolAltalia.SetUInt(Data, ref Pos, Convert.ToUInt32(bbp.Find("ITEM_CFG").EditValue));
			ProtocolAltalia.SetSByte(Data, ref Pos, Convert.ToSByte(bbp.Find("UTC2LOC").EditValue));

			ProtocolAltalia.SetByte(Data, ref Pos, Convert.ToByte(bbp.Find("CRITICAL_BRAKING_SPEED").EditValue));
			ProtocolAltalia.SetByte(Data, ref Pos, Convert.ToByte(bbp.Find("CRITICAL_BRAKING_TIME").EditValue));

			ProtocolAltalia.SetByte(Data, ref Pos, Convert.ToByte(bbp.Find("ACCELERATOR_BOUND_1").EditValue));
			ProtocolAltalia.SetByte(Data, ref Pos, Convert.ToByte(bbp.Find("ACCELERATOR_BOUND_2").EditValue));
			ProtocolAltalia.SetByte(Data, ref Pos, Convert.ToByte(bbp.Find("ACCELERATOR_BOUND_3").EditValue));

			// APN, user and password are joined with "|", and a blank user or password is skipped;
			// e.g. APN "a", user "u" and an empty password give "a|u".
			string apn = bbp.Find("GPRS_APN").EditValue.Trim() ;
			string user = bbp.Find("GPRS_APN_USER").EditValue;
			if (user != null &&  user.Trim().Length > 0)
				apn += "|" + user.Trim();
			user = bbp.Find("GPRS_APN_PASSWORD").EditValue;
			if (user != null &&  user.Trim().Length > 0)
				apn += "|" + user.Trim();
			// SetStringManual does not move Pos, so the slot width is added by hand; the APN slot
			// is 64 bytes whatever the text length.
			ProtocolAltalia.SetStringManual(Data, Pos, apn);
			Pos += 64;

			user = bbp.Find("MSG_TEXT").EditValue;
			// A null MSG_TEXT is written as an empty string into the 160-byte slot.
			ProtocolAltalia.SetStringManual(Data, Pos, user == null ? string.Empty : user);
			Pos += 160;
		}

		/// <summary>
		/// Writes a count byte from AlarmsBinaryActiveCount, then one 10-byte block per active
		/// alarm among indexes 1 to 24, in index order. With all 24 active the section is 1 + 240 =
		/// 241 bytes, ending at 0x1FF where the phone numbers start. The count comes from BBParams
		/// while the blocks follow the ACTIVE check here, so both have to agree on which alarms are
		/// active.
		/// </summary>
		private void EncodeBinAlarms(ref byte[] Data, ref int Pos, BBParams bbp)
		{
			ProtocolAltalia.SetByte(Data, ref Pos, bbp.AlarmsBinaryActiveCount());
			for(int i = 1; i < 25; i++)
			{
				string strItem = bbp.Find("ALARMS_BINARY", "ACTIVE", i).RealValue;
				// An alarm is active only when its ACTIVE value exists and converts to 1; inactive
				// slots write nothing, and the rest of the section stays zero.
				if (strItem != null && Convert.ToByte(strItem) == 1)
				{
					byte val = Convert.ToByte(bbp.Find("ALARMS_BINARY", "BIN_IN_MASK", i).RealValue);
					// The expected input values are masked with BIN_IN_MASK before writing, so
					// bits outside the mask are always sent as 0; e.g. values 0x0F with mask 0x05
					// give 0x05.
					ProtocolAltalia.SetByte(Data, ref Pos, (byte)(Convert.ToByte(bbp.Find("ALARMS_BINARY", "BIN_IN_VALUES", i).RealValue) & val));
					ProtocolAltalia.SetByte(Data, ref Pos, (byte)val);
					ProtocolAltalia.SetByte(Data, ref Pos, Convert.ToByte(bbp.Find("ALARMS_BINARY", "BIN_IN_TIME", i).RealValue));
					ProtocolAltalia.SetByte(Data, ref Pos, Convert.ToByte(bbp.Find("ALARMS_BINARY", "BIN_OUT_MASK", i).RealValue));
					ProtocolAltalia.SetByte(Data, ref Pos, Convert.ToByte(bbp.Find("ALARMS_BINARY", "BIN_OUT_VALUES", i).RealValue));
					ProtocolAltalia.SetByte(Data, ref Pos, Convert.ToByte(bbp.Find("ALARMS_BINARY", "BIN_OUT_TIME", i).RealValue));
					ProtocolAltalia.SetByte(Data, ref Pos, Convert.ToByte(bbp.Find("ALARMS_BINARY", "BIN_OUT_DELAY", i).RealValue));
					// Three zero bytes pad each block to 10 bytes.
					ProtocolAltalia.SetByte(Data, ref Pos, 0);
					ProtocolAltalia.SetByte(Data, ref Pos, 0);
					ProtocolAltalia.SetByte(Data, ref Pos, 0);
				}
			}
		}

		/// <summary>
		/// Writes 15 entries of 18 bytes each: a 16-byte number slot, a flags byte and a daily SMS
		/// byte. That is 270 bytes from 0x1FF to 0x30D; the bytes from 0x30D up to the IP section
		/// at 0x31F stay zero.
		/// </summary>
		private void EncodePhoneNumbers(ref byte[] Data, ref int Pos, BBParams bbp)
		{
			string flags;

			for(int i = 0; i < 15; i++)
			{
				ProtocolAltalia.SetStringManual(Data, Pos, bbp.Find("PHONE_NUMBER", i).EditValue);
				Pos += 16;
				flags = bbp.Find("PHONE_FLAGS", i).EditValue;
				// An empty flags value is sent as 0.
				if (flags.Length == 0)
					flags = "0";
				ProtocolAltalia.SetByte(Data, ref Pos, Convert.ToByte(flags));
				ProtocolAltalia.SetByte(Data, ref Pos, Convert.ToByte(bbp.Find("DAY_SMS", i).EditValue));
			}
		}

		/// <summary>
		/// Writes 8 entries of 7 bytes each (four address bytes from GetIP, a ushort port, a flags
		/// byte). That is 56 bytes from 0x31F, ending at 0x357 where EncodeGSMNetworks begins.
		/// </summary>
		private void EncodeIPAddresses(ref byte[] Data, ref int Pos, BBParams bbp)
		{
			byte[] ipa=new Byte[4]; 
			for(int i = 0; i < 8; i++)
			{
				ipa = ProtocolAltalia.GetIP(bbp.Find("IP_ADDRESS", i).EditValue);
				ProtocolAltalia.SetByte(Data, ref Pos, ipa[0]);
				ProtocolAltalia.SetByte(Data, ref Pos, ipa[1]);
				ProtocolAltalia.SetByte(Data, ref Pos, ipa[2]);
				ProtocolAltalia.SetByte(Data, ref Pos, ipa[3]);
				ProtocolAltalia.SetUShort(Data, ref Pos, Convert.ToUInt16(bbp.Find("IP_PORT", i).EditValue));
				ProtocolAltalia.SetByte(Data, ref Pos, Convert.ToByte(bbp.Find("IP_FLAGS", i).EditValue));
			} 
		}

		/// <summary>
		/// Lists the unit's roaming configuration rows as 3-byte entries, then writes the GPRS time
		/// schedule in a block placed 51 bytes after the last entry.
		/// </summary>
		private void EncodeGSMNetworks(ref byte[] Data, ref int Pos, BBParams bbp)
		{
            ETSQLClass etSQL = new ETSQLClass();
            ETDataReader etDR;
			string strSQLSP;
			int initialOffset = 0;
			byte byteSequence = 0;
            byte maskVal = 0;

			#region Seznam GSM sítí

			strSQLSP = String.Format("exec etuser.GPRS_GetRoamingCfg @id_mj = {0}", bbp.IdMJ);
			// The stored procedure is called with bbp.IdMJ formatted into the SQL text, and every
			// row read becomes one entry, in the order returned.
			etDR = etSQL.GetDr(m_DBCP, strSQLSP, ProcType.OutputTable);

			initialOffset = Pos;
			byteSequence = 0;
			while (etDR.Read())
			{
				// Pos is recomputed from the row number before each write, so entry n occupies
				// initialOffset + 3n: the country code as a ushort, then the roaming flag at +2.
				Pos = initialOffset + byteSequence * 3;
				SetUShort(Data, ref Pos, Convert.ToUInt16(etDR.GetInt32("country_code")));
				// roaming - pouziva se do mj pri seznamu operatoru
				Pos = initialOffset + byteSequence * 3 + 2;
				SetByte(Data, ref Pos, Convert.ToByte(etDR.GetInt32("roaming")));
				// increment
				byteSequence++;
			}

			#endregion Seznam GSM sítí

			// Pos here points just past the last entry, so the schedule block moves with the row
			// count. Ten rows from 0x357 (855) leave Pos at 885 and put the block at 936; with no
			// rows it starts at 906.
			initialOffset = Pos + 51;		// 51 = 1 + 48 + 2
			// Type 0 writes nothing, so the block stays zero; any value other than 0, 1 or 2 also
			// writes nothing.
			switch(Convert.ToByte(bbp.Find("GPRS_TYPE").EditValue))
			{
				case 0:					// typ zakázán
					break;
				case 1:					// typ povolen - časy
					byteSequence = 0;

					maskVal = 0x01;
					// Bits 0 to 5 of GPRS_TIME_MASK select which of the six GPRS_TIME values are
					// sent. Selected times are packed without gaps from +13, and their number goes
					// to +12. Example: mask 0x05 writes GPRS_TIME 0 at +13 and GPRS_TIME 2 at +15,
					// with a count of 2.
					for(int i = 0; i < 6; i ++ )
					{
						if ((Convert.ToByte(bbp.Find("GPRS_TIME_MASK").EditValue) & maskVal) == maskVal)
						{
							Pos = initialOffset + 13 + byteSequence * 2;
							SetUShort(Data, ref Pos, Convert.ToUInt16(bbp.Find("GPRS_TIME",i).EditValue));
							byteSequence++;
						}
						maskVal *=2;
					}

					Pos = initialOffset + 12;
					SetByte(Data, ref Pos, byteSequence);
				    break;
				case 2:					// typ povolen - statistika
					// The statistics variant stores a length at +0, a count of 1 at +12 and a
					// start time at +13.
					Pos = initialOffset;
					SetUShort(Data, ref Pos, Convert.ToUInt16(bbp.Find("GPRS_TIME_LENGTH").EditValue));
					Pos = initialOffset + 12;
					SetByte(Data, ref Pos, 1);
					Pos = initialOffset + 13;
					SetUShort(Data, ref Pos, Convert.ToUInt16(bbp.Find("GPRS_TIME_FROM").EditValue));
					break;
			}
		}

		/// <summary>
		/// Writes five ushort limits and one byte, 11 bytes from 0xD05 to 0xD10.
		/// </summary>
		private void EncodeStatistic(ref byte[] Data, ref int Pos, BBParams bbp)
		{
			SetUShort(Data, ref Pos, Convert.ToUInt16(bbp.Find("DriveQ_SaveInterval").EditValue));
			SetUShort(Data, ref Pos, Convert.ToUInt16(bbp.Find("DriveQ_EconomicRevolutionsMin").EditValue));
			SetUShort(Data, ref Pos, Convert.ToUInt16(bbp.Find("DriveQ_EconomicRevolutionsMax").EditValue));
			SetUShort(Data, ref Pos, Convert.ToUInt16(bbp.Find("DriveQ_MaxSpeed").EditValue));
			SetUShort(Data, ref Pos, Convert.ToUInt16(bbp.Find("DriveQ_MaxRevolutions").EditValue));
			SetByte(Data, ref Pos, Convert.ToByte(bbp.Find("DriveQ_MaxGear").EditValue));
		}

		#endregion encode values for temporary configuration

		#region public functions

		/// <summary>
		/// Vytvoøí kongiguraèní balíek pro MJ (vèetnì zabezpeèovací sekvence)
		/// </summary>
		/// <param name="Data">queue data</param>
		/// <param name="bbp">mobile unit configuration</param>
		/// <returns>success</returns>
		public override bool EncodeMJConfig(ref byte[] Data, BBParams bbp)
		{
			int dataOffset = 0;

			try
			{
				// The image is built in a fresh array of m_MJConfigDataLength bytes, so any byte
				// not written by a section encoder is zero.
				Data = new byte[m_MJConfigDataLength];

				ProtocolAltalia.SetByte(Data, ref dataOffset, m_ProtocolMajor);
				ProtocolAltalia.SetByte(Data, ref dataOffset, m_ProtocolMinor);

				// Each section starts at a fixed offset, and dataOffset is reset before every
				// call, so the length of one section never shifts the next; the section sizes
				// given at each encoder show how the fixed starts line up.
				dataOffset = 0x02;
				EncodeBasicCfg(ref Data, ref dataOffset, bbp);
				
				dataOffset = 0x10E;
				EncodeBinAlarms(ref Data, ref dataOffset, bbp);
				
				dataOffset = 0x1FF;
				EncodePhoneNumbers(ref Data, ref dataOffset, bbp);

				dataOffset = 0x31F;
				EncodeIPAddresses(ref Data, ref dataOffset, bbp);

				dataOffset = 0x357;
				// The roaming entries and schedule end at a position that depends on the row
				// count, but EncodeStatistic still starts at 0xD05.
				EncodeGSMNetworks(ref Data, ref dataOffset, bbp);

				dataOffset = 0xD05;
				EncodeStatistic(ref Data, ref dataOffset, bbp);

				// get adler sum
				MyAdler32 adler = new MyAdler32();
				// The checksum covers bytes 0 to 3439, everything except its own four bytes, so it
				// has to be computed after all sections are written; changing any byte afterwards
				// invalidates it.
				byte[] originalArray = new byte[m_MJConfigDataLength - 4];
				Buffer.BlockCopy(Data, 0, originalArray, 0, originalArray.Length);
				byte[] adlerBytes = adler.Radim(originalArray);

				// append Adler32 sum
				dataOffset = 0x0D70;
				// The four checksum bytes are written at 0xD70 to 0xD73 in the order the checksum
				// object returns them.
				ProtocolAltalia.SetByte(Data, ref dataOffset, adlerBytes[0]);
				ProtocolAltalia.SetByte(Data, ref dataOffset, adlerBytes[1]);
				ProtocolAltalia.SetByte(Data, ref dataOffset, adlerBytes[2]);
				ProtocolAltalia.SetByte(Data, ref dataOffset, adlerBytes[3]);
				
				return true;
			}
			catch(Exception exc)
			{
				// On failure the caller's array has already been replaced by the partly filled
				// image; only the false result signals the error.
				m_Log.WriteLineError("EncodeMJConfig: " + exc.Message);
				return false;
			}
		}

		/// <summary>
		/// Builds an order message from two stored procedures: header fields first, then one
		/// fixed-layout entry per order point. The point count and the length field are written
		/// into their reserved places at the end.
		/// </summary>
		public override bool EncodePrytanisOrder(ref byte[] Data, int IdOrder)
		{
			ETSQLClass etSQL = new ETSQLClass();
			ETDataReader etDR;
			string strSQLSP;
			// Scratch buffer of maxArrayLength bytes, a size from the base class; the message is
			// copied out at its real length.
			byte[] tmpData = new byte[maxArrayLength];

			try
			{
				strSQLSP = String.Format("exec etuser.Prytanis_GetOrderHeader @id_order = {0}", IdOrder);
				etDR = etSQL.GetDr(m_DBCP, strSQLSP, ProcType.OutputTable);
				// A missing header row is an error; missing point rows only log a warning, and the
				// message then carries a count of 0.
				if (!etDR.HasRows)
					throw new Exception("volání sp " + strSQLSP + " nevrátilo žádná data");

				int tmpOffset = 0;
				int cntPos = 0;
				// Normally there is one header row; if several come back, each is appended and
				// only the last row's count position is filled in later.
				while (etDR.Read())
				{
					// Placeholders: the length ushort and the count byte are rewritten once the
					// whole message is known.
					SetUShort(tmpData, ref tmpOffset, 0);		// délka protokolu uložit na začátek
					SetByte(tmpData, ref tmpOffset, 0);			// typ protokolu
					SetByte(tmpData, ref tmpOffset, (byte) etDR.GetInt32("ORDER_SHORT"));
					// 'M' when the trimmed TELEPHONE is not empty, otherwise 'N'.
					if (etDR.GetString("TELEPHONE").Trim().Length > 0)
						SetByte(tmpData, ref tmpOffset, Convert.ToByte('M'));
					else
						SetByte(tmpData, ref tmpOffset, Convert.ToByte('N'));
					// info o aktuálnosti
					cntPos = tmpOffset;
					SetByte(tmpData, ref tmpOffset, 0);
					// pokraèování objednávky a nová objednávka
					SetString(tmpData, ref tmpOffset, etDR.GetString("ORDER_NO"));
					SetString(tmpData, ref tmpOffset, etDR.GetString("ORDER_TERM"));
					// '+' is removed from both phone numbers before they are written.
					SetString(tmpData, ref tmpOffset, etDR.GetString("TELEPHONE").Replace("+",""));
					SetString(tmpData, ref tmpOffset, etDR.GetString("MODEM_PHONE").Replace("+",""));
					SetString(tmpData, ref tmpOffset, etDR.GetString("OPERATOR"));
					SetString(tmpData, ref tmpOffset, etDR.GetString("COMMODITY"));
					SetString(tmpData, ref tmpOffset, etDR.GetString("CODE"));
					SetString(tmpData, ref tmpOffset, etDR.GetString("WORK_ORDER"));
				}

				// The header reader is closed before the points query reuses etDR.
				etDR.Close();
				strSQLSP = String.Format("exec etuser.Prytanis_GetOrderPoints @id_order = {0}", IdOrder);
				etDR = etSQL.GetDr(m_DBCP, strSQLSP, ProcType.OutputTable);
				if (!etDR.HasRows)
					m_Log.WriteLine("Warning -> volání sp " + strSQLSP + " nevrátilo žádná data");

				byte cntPoints = 0;
				while (etDR.Read())
				{
					SetByte(tmpData, ref tmpOffset, (byte) etDR.GetInt32("SEQUENCE"));
					SetUInt(tmpData, ref tmpOffset, Convert.ToUInt32(etDR.GetInt32("ID_POINT")));
					SetUInt(tmpData, ref tmpOffset, GetTimeMJ(etDR.GetDateTime("POINT_TIME")));
					SetUInt(tmpData, ref tmpOffset, GetTimeMJ(etDR.GetDateTime("ERR_TIME")));
					// Degrees become ten-thousandths of a minute, the inverse of DecodeDRBase:
					// 50.0 * 60 * 10000 = 30000000; the cast truncates toward zero.
					SetInt(tmpData, ref tmpOffset, (int) (etDR.GetDouble("GPS_X_MIN") * 60 * 10000));
					SetInt(tmpData, ref tmpOffset, (int) (etDR.GetDouble("GPS_Y_MIN") * 60 * 10000));
					SetInt(tmpData, ref tmpOffset, (int) (etDR.GetDouble("GPS_X_MAX") * 60 * 10000));
					SetInt(tmpData, ref tmpOffset, (int) (etDR.GetDouble("GPS_Y_MAX") * 60 * 10000));
					// TYPE and ALARM send the code of their first character, or 0 when the text is
					// empty.
					byte val = etDR.GetString("TYPE").Length > 0 ? Convert.ToByte(etDR.GetString("TYPE")[0]) : (byte) 0;
					SetByte(tmpData, ref tmpOffset, val );
					val = etDR.GetString("ALARM").Length > 0 ? Convert.ToByte(etDR.GetString("ALARM")[0]) : (byte) 0;
					SetByte(tmpData, ref tmpOffset, val );
					SetString(tmpData, ref tmpOffset, etDR.GetString("NAME"));
					SetString(tmpData, ref tmpOffset, etDR.GetString("NOTICE"));
					cntPoints++;
				}
				etDR.Close();

				// tmpOffset now equals the message length; e.g. a 120-byte message stores 118 in
				// the length field, which excludes its own two bytes.
				ushort arrayLen = (ushort) tmpOffset;
				// The point count is known only after the loop, so it is written back into the
				// byte reserved at cntPos; cntPoints is a byte.
				tmpOffset = cntPos;
				SetByte(tmpData, ref tmpOffset, cntPoints);

				// aktualizace 
				tmpOffset = 0;
				SetUShort(tmpData, ref tmpOffset, (ushort) (arrayLen - 2));

				// Data is replaced by an array of exactly the message length.
				Data = new byte[arrayLen];
				Buffer.BlockCopy(tmpData, 0, Data, 0, arrayLen);

				return true;
			}
			catch(Exception exc)
			{
				m_Log.WriteLineError("EncodePrytanisOrder: " + exc.Message);
				return false;
			}
		}

		/// <summary>
		/// Generovat objednávku (hlavička a body objednávky)
		/// </summary>
		/// <param name="Data">odpovìï</param>
		/// <param name="IdOrder">id objednávky</param>
		/// <returns></returns>
		public override bool EncodePrytanisOrder2(ref byte[] Data, int IdOrder)
		{
			// Same framing as EncodePrytanisOrder (the length excludes its own two bytes, no
			// checksum), but with an ORDER_VERSION byte after ORDER_SHORT and with ORDER_TERM read
			// as an integer and sent as its decimal text.
			ETSQLClass etSQL = new ETSQLClass();
			ETDataReader etDR;
			string strSQLSP;
			byte[] tmpData = new byte[maxArrayLength];
			int tmpOffset = 0, cntPos;
			byte cntPoints;
			ushort arrayLen;
			byte val;

			try
			{
				strSQLSP = String.Format("exec etuser.Prytanis_GetOrderHeader @id_order = {0}", IdOrder);
				etDR = etSQL.GetDr(m_DBCP, strSQLSP, ProcType.OutputTable);
				if (!etDR.HasRows)
					throw new Exception("volání sp " + strSQLSP + " nevrátilo žádná data");

				tmpOffset = 0;
				cntPos = 0;
				while (etDR.Read())
				{
					SetUShort(tmpData, ref tmpOffset, 0);		// délka protokolu uložit na začátek
					SetByte(tmpData, ref tmpOffset, 0);			// typ protokolu
					SetByte(tmpData, ref tmpOffset, (byte) etDR.GetInt32("ORDER_SHORT"));
					SetByte(tmpData, ref tmpOffset, (byte) etDR.GetInt32("ORDER_VERSION"));
					// Unlike EncodePrytanisOrder, the TELEPHONE text is not trimmed, so a value of
					// spaces only gives 'M'.
					if (etDR.GetString("TELEPHONE").Length > 0)
						SetByte(tmpData, ref tmpOffset, Convert.ToByte('M'));
					else
						SetByte(tmpData, ref tmpOffset, Convert.ToByte('N'));
					// info o aktuálnosti
					cntPos = tmpOffset;
					SetByte(tmpData, ref tmpOffset, 0);
					// pokraèování objednávky a nová objednávka
					SetString(tmpData, ref tmpOffset, etDR.GetString("ORDER_NO"));
					SetString(tmpData, ref tmpOffset, etDR.GetInt32("ORDER_TERM").ToString());
					SetString(tmpData, ref tmpOffset, etDR.GetString("TELEPHONE").Replace("+",""));
					SetString(tmpData, ref tmpOffset, etDR.GetString("MODEM_PHONE").Replace("+",""));
					SetString(tmpData, ref tmpOffset, etDR.GetString("OPERATOR"));
					SetString(tmpData, ref tmpOffset, etDR.GetString("COMMODITY"));
					SetString(tmpData, ref tmpOffset, etDR.GetString("CODE"));
					SetString(tmpData, ref tmpOffset, etDR.GetString("WORK_ORDER"));
				}

				etDR.Close();
				strSQLSP = String.Format("exec etuser.Prytanis_GetOrderPoints @id_order = {0}", IdOrder);
				etDR = etSQL.GetDr(m_DBCP, strSQLSP, ProcType.OutputTable);
				if (!etDR.HasRows)
					m_Log.WriteLine("Warning -> volání sp " + strSQLSP + " nevrátilo žádná data");

				cntPoints = 0;
				while (etDR.Read())
				{
					SetByte(tmpData, ref tmpOffset, (byte) etDR.GetInt32("SEQUENCE"));
					SetUInt(tmpData, ref tmpOffset, Convert.ToUInt32(etDR.GetInt32("ID_POINT")));
					SetUInt(tmpData, ref tmpOffset, GetTimeMJ(etDR.GetDateTime("POINT_TIME")));
					SetUInt(tmpData, ref tmpOffset, GetTimeMJ(etDR.GetDateTime("ERR_TIME")));

					double x_min = etDR.GetDouble("GPS_X_MIN");
					double y_min = etDR.GetDouble("GPS_Y_MIN");
					double x_max = etDR.GetDouble("GPS_X_MIN");
					double y_max = etDR.GetDouble("GPS_Y_MIN");

					SetInt(tmpData, ref tmpOffset, (int) (etDR.GetDouble("GPS_X_MIN") * 60 * 10000));
					SetInt(tmpData, ref tmpOffset, (int) (etDR.GetDouble("GPS_Y_MIN") * 60 * 10000));
					SetInt(tmpData, ref tmpOffset, (int) (etDR.GetDouble("GPS_X_MAX") * 60 * 10000));
					SetInt(tmpData, ref tmpOffset, (int) (etDR.GetDouble("GPS_Y_MAX") * 60 * 10000));
					val = etDR.GetString("TYPE").Length > 0 ? Convert.ToByte(etDR.GetString("TYPE")[0]) : (byte) 0;
					SetByte(tmpData, ref tmpOffset, val );
					val = etDR.GetString("ALARM").Length > 0 ? Convert.ToByte(etDR.GetString("ALARM")[0]) : (byte) 0;	// flags
					SetByte(tmpData, ref tmpOffset, val );
					SetString(tmpData, ref tmpOffset, etDR.GetString("NAME"));
					SetString(tmpData, ref tmpOffset, etDR.GetString("NOTICE"));
					cntPoints++;
				}
				etDR.Close();

				arrayLen = (ushort) tmpOffset;
				tmpOffset = cntPos;
				SetByte(tmpData, ref tmpOffset, cntPoints);

				// aktualizace 
				tmpOffset = 0;
				// Length field = total - 2, as in EncodePrytanisOrder.
				SetUShort(tmpData, ref tmpOffset, (ushort) (arrayLen - 2));

				Data = new byte[arrayLen];
				Buffer.BlockCopy(tmpData, 0, Data, 0, arrayLen);

				return true;
			}
			catch(Exception exc)
			{
				m_Log.WriteLineError("EncodePrytanisOrder2: " + exc.Message);
				return false;
			}
		}

		/// <summary>
		/// Builds an order from Order_GetHead and Order_GetBody. Unlike the Prytanis encoders, it
		/// stores the full length including the length field and appends a CRC16 over the message.
		/// </summary>
		public override bool EncodeNorisOrder2(ref byte[] Data, int IdOrder)
		{
			ETSQLClass etSQL = new ETSQLClass();
			ETDataReader etDR;
			string strSQLSP;
			byte[] tmpData = new byte[maxArrayLength]; 

			try
			{
				strSQLSP = String.Format("exec etuser.Order_GetHead @id_order = {0}", IdOrder);
				etDR = etSQL.GetDr(m_DBCP, strSQLSP, ProcType.OutputTable);
				if (!etDR.HasRows)
					throw new Exception("volání sp " + strSQLSP + " nevrátilo žádná data");

				int tmpOffset = 0;
				int cntPos = 0;
				while (etDR.Read())
				{	// 48
					SetUShort(tmpData, ref tmpOffset, 0);		// délka protokolu uložit na zaèátek
					SetByte(tmpData, ref tmpOffset, 0);			// typ protokolu
					// ORDER_SHORT, NEG_ORDER_SHORT and FLAGS are read directly as bytes, followed
					// by the count placeholder.
					SetByte(tmpData, ref tmpOffset, etDR.GetByte("ORDER_SHORT"));
					SetByte(tmpData, ref tmpOffset, etDR.GetByte("NEG_ORDER_SHORT"));
					SetByte(tmpData, ref tmpOffset, etDR.GetByte("FLAGS"));
					// info o aktuálnosti
					cntPos = tmpOffset;
					SetByte(tmpData, ref tmpOffset, 0);
					// pokraèování objednávky a nová objednávka
					SetString(tmpData, ref tmpOffset, etDR.GetString("ORDER_NO"));
					SetString(tmpData, ref tmpOffset, etDR.GetString("ORDER_TERM"));
					SetString(tmpData, ref tmpOffset, etDR.GetString("MODEM_PHONE").Replace("+", ""));
					SetString(tmpData, ref tmpOffset, etDR.GetString("DISPATCHER"));
					SetString(tmpData, ref tmpOffset, etDR.GetString("NOTE"));
					SetString(tmpData, ref tmpOffset, etDR.GetString("DRIVER1"));
					SetString(tmpData, ref tmpOffset, etDR.GetString("DRIVER2"));
					// WEIGHT is cast to ushort, so values outside 0 to 65535 wrap.
					SetUShort(tmpData, ref tmpOffset, (ushort)etDR.GetInt32("WEIGHT"));
					SetString(tmpData, ref tmpOffset, etDR.GetString("ZP"));
					SetString(tmpData, ref tmpOffset, etDR.GetString("TRAILER"));
					SetString(tmpData, ref tmpOffset, etDR.GetString("PLANNED_KM"));
				}

				etDR.Close();
				strSQLSP = String.Format("exec etuser.Order_GetBody @id_order = {0}", IdOrder);
				etDR = etSQL.GetDr(m_DBCP, strSQLSP, ProcType.OutputTable);
				if (!etDR.HasRows)
					m_Log.WriteLineWarning("volání sp " + strSQLSP + " nevrátilo žádná data");

				byte cntPoints = 0;
				while (etDR.Read())
				{
					SetByte(tmpData, ref tmpOffset, (byte)etDR.GetInt32("SEQUENCE"));
					SetUInt(tmpData, ref tmpOffset, (uint)etDR.GetInt32("ID_POINT"));
					SetUInt(tmpData, ref tmpOffset, GetTimeMJ(etDR.GetDateTime("POINT_TIME")));
					SetUInt(tmpData, ref tmpOffset, GetTimeMJ(etDR.GetDateTime("ERR_TIME")));

					SetInt(tmpData, ref tmpOffset, (int)(etDR.GetDouble("GPS_X_MIN") * 60 * 10000));
					SetInt(tmpData, ref tmpOffset, (int)(etDR.GetDouble("GPS_Y_MIN") * 60 * 10000));
					SetInt(tmpData, ref tmpOffset, (int)(etDR.GetDouble("GPS_X_MAX") * 60 * 10000));
					SetInt(tmpData, ref tmpOffset, (int)(etDR.GetDouble("GPS_Y_MAX") * 60 * 10000));
					// TYPE still sends the code of its first character, or 0 when empty.
					byte val = etDR.GetString("TYPE").Length > 0 ? Convert.ToByte(etDR.GetString("TYPE")[0]) : (byte)0;
					SetByte(tmpData, ref tmpOffset, val);
					// The point flag is a byte column here, not the first character of a text
					// column.
					SetByte(tmpData, ref tmpOffset, etDR.GetByte("FLAG"));
					SetString(tmpData, ref tmpOffset, etDR.GetString("PLACE"));
					SetString(tmpData, ref tmpOffset, etDR.GetString("COMMODITY"));
					SetString(tmpData, ref tmpOffset, etDR.GetString("NOTE"));
					SetUShort(tmpData, ref tmpOffset, (ushort)etDR.GetInt32("WEIGHT"));
					SetString(tmpData, ref tmpOffset, etDR.GetString("IMPORTANT"));
					cntPoints++;
				}
				etDR.Close();

				ushort arrayLen = (ushort)tmpOffset;
				tmpOffset = cntPos;
				SetByte(tmpData, ref tmpOffset, cntPoints);

				// aktualizace 
				tmpOffset = 0;
				// The stored length is the whole message before the CRC, e.g. 200. It is written
				// before the CRC is computed, so the CRC covers the final length and point count.
				SetUShort(tmpData, ref tmpOffset, arrayLen);

				// TLBlockCRC runs over bytes 0 to arrayLen - 1, and its low 16 bits are appended,
				// giving a 202-byte message for a 200-byte body.
				uint CRCTotal = CRC16.TLBlockCRC(tmpData, arrayLen, 0);
				tmpOffset = arrayLen;
				SetUShort(tmpData, ref tmpOffset, (ushort)CRCTotal);

				Data = new byte[arrayLen + 2];
				Buffer.BlockCopy(tmpData, 0, Data, 0, (arrayLen + 2));
				
				return true;	
			}
			catch (Exception exc)
			{
				m_Log.WriteLineError("EncodeNorisOrder2: " + exc.Message);
				return false;
			}
		}

		/// <summary>
		/// Uses the same queries and length-plus-CRC framing as EncodeNorisOrder2 with a different
		/// layout: a PROTOCOL_VERSION string after the type byte, then ORDER_VERSION, and for each
		/// point start and end times and ten text fields.
		/// </summary>
		public override bool EncodeOrderTP1(ref byte[] Data, int IdOrder)
		{
			ETSQLClass etSQL = new ETSQLClass();
			ETDataReader etDR;
			string strSQLSP;
			byte[] tmpData = new byte[maxArrayLength];

			try
			{
				strSQLSP = String.Format("exec etuser.Order_GetHead @id_order = {0}", IdOrder);
				etDR = etSQL.GetDr(m_DBCP, strSQLSP, ProcType.OutputTable);
				if (!etDR.HasRows)
					throw new Exception("volání sp " + strSQLSP + " nevrátilo žádná data");

				int tmpOffset = 0;
				int cntPos = 0;
				byte val;

				while (etDR.Read())
				{	// 48
					SetUShort(tmpData, ref tmpOffset, 0);		// délka protokolu uložit na začátek
					SetByte(tmpData, ref tmpOffset, 0);			// typ protokolu
					SetString(tmpData, ref tmpOffset, etDR.GetString("PROTOCOL_VERSION"));			//verze protokolu

					SetByte(tmpData, ref tmpOffset, (byte)etDR.GetInt32("ORDER_SHORT"));
					SetByte(tmpData, ref tmpOffset, (byte)etDR.GetInt32("ORDER_VERSION"));
					// In the header an empty FLAG becomes 'N'; in the points below an empty FLAG
					// becomes 0.
					val = etDR.GetString("FLAG").Length > 0 ? Convert.ToByte(etDR.GetString("FLAG")[0]) : Convert.ToByte('N');
					SetByte(tmpData, ref tmpOffset, val);
					// info o aktuálnosti
					cntPos = tmpOffset;
					SetByte(tmpData, ref tmpOffset, 0);
					// pokraèování objednávky a nová objednávka
					SetString(tmpData, ref tmpOffset, etDR.GetString("ORDER_NO"));
					SetString(tmpData, ref tmpOffset, etDR.GetString("MODEM_PHONE").Replace("+", ""));
					SetString(tmpData, ref tmpOffset, etDR.GetString("DISPATCHER"));
					SetString(tmpData, ref tmpOffset, etDR.GetString("NOTE"));
				}

				etDR.Close();
				strSQLSP = String.Format("exec etuser.Order_GetBody @id_order = {0}", IdOrder);
				etDR = etSQL.GetDr(m_DBCP, strSQLSP, ProcType.OutputTable);
				if (!etDR.HasRows)
					m_Log.WriteLine("Warning -> volání sp " + strSQLSP + " nevrátilo žádná data");

				byte cntPoints = 0;
				while (etDR.Read())
				{
					// Points use POSITION as their sequence byte.
					SetByte(tmpData, ref tmpOffset, (byte)etDR.GetInt32("POSITION"));
					SetUInt(tmpData, ref tmpOffset, Convert.ToUInt32(etDR.GetInt32("ID_POINT")));
					SetUInt(tmpData, ref tmpOffset, GetTimeMJ(etDR.GetDateTime("POINT_TIME")));
					SetUInt(tmpData, ref tmpOffset, GetTimeMJ(etDR.GetDateTime("POINT_TIME_END")));

					SetInt(tmpData, ref tmpOffset, (int)(etDR.GetDouble("GPS_X_MIN") * 60 * 10000));
					SetInt(tmpData, ref tmpOffset, (int)(etDR.GetDouble("GPS_Y_MIN") * 60 * 10000));
					SetInt(tmpData, ref tmpOffset, (int)(etDR.GetDouble("GPS_X_MAX") * 60 * 10000));
					SetInt(tmpData, ref tmpOffset, (int)(etDR.GetDouble("GPS_Y_MAX") * 60 * 10000));
					val = etDR.GetString("TYPE").Length > 0 ? Convert.ToByte(etDR.GetString("TYPE")[0]) : (byte) 0;
					SetByte(tmpData, ref tmpOffset, (byte)val);
					val = etDR.GetString("FLAG").Length > 0 ? Convert.ToByte(etDR.GetString("FLAG")[0]) : (byte) 0;
					SetByte(tmpData, ref tmpOffset, (byte)val);

					SetString(tmpData, ref tmpOffset, etDR.GetString("PLACE"));
					SetString(tmpData, ref tmpOffset, etDR.GetString("NOTE"));

					SetString(tmpData, ref tmpOffset, etDR.GetString("CODE"));
					SetString(tmpData, ref tmpOffset, etDR.GetString("COMMODITY"));
					// Weight, volume and temperatures are sent as text, unlike the ushort WEIGHT
					// of EncodeNorisOrder2.
					SetString(tmpData, ref tmpOffset, etDR.GetString("WEIGHT"));
					SetString(tmpData, ref tmpOffset, etDR.GetString("VOLUME"));
					SetString(tmpData, ref tmpOffset, etDR.GetString("TEMPERATURE1"));
					SetString(tmpData, ref tmpOffset, etDR.GetString("TEMPERATURE2"));
					SetString(tmpData, ref tmpOffset, etDR.GetString("CHANGE_PALLET"));
					SetString(tmpData, ref tmpOffset, etDR.GetString("ADR"));

					cntPoints++;
				}
				etDR.Close();

				ushort arrayLen = (ushort)tmpOffset;
				tmpOffset = cntPos;
				SetByte(tmpData, ref tmpOffset, cntPoints);

				// aktualizace 
				tmpOffset = 0;
				SetUShort(tmpData, ref tmpOffset, arrayLen);

				uint CRCTotal = CRC16.TLBlockCRC(tmpData, arrayLen, 0);
				tmpOffset = arrayLen;
				SetUShort(tmpData, ref tmpOffset, (ushort)CRCTotal);

				Data = new byte[arrayLen + 2];
				Buffer.BlockCopy(tmpData, 0, Data, 0, (arrayLen + 2));

				return true;
			}
			catch (Exception exc)
				{
				m_Log.WriteLineError("EncodeOrderTP1: " + exc.Message);
				return false;
				}
		}

		#endregion public functions

		/// <summary>
		/// Text SMS are only logged with their time; the car is then marked as having communicated.
		/// </summary>
		public override bool HandleIncomingSMSText(int IdCar, DateTime Time, string Phone, string Data)
		{
			try
			{
				m_Log.WriteLine(String.Format("-> {0:dd.MM.yyyy HH:mm:ss}  {1}", Time, Data));	

				// nasetujeme zprávu
				CarSetCommunication(IdCar);

				return true;
			}
			catch (Exception exc)
			{
				m_Log.WriteLineError("ProtocolAltalia28.HandleIncomingSMSText " + exc.Message);
				return false;
			}
		}

		#region handle incoming data

		/// <summary>
		/// Turns a terminal SMS into one DRTerminal. Bytes 0 and 1 give the protocol version and
		/// byte 2 the message id, and each id maps to a terminal type and subtype with its own
		/// payload layout; the record is logged and saved even for an unknown id.
		/// </summary>
		public override bool HandleIncomingTerminalSMSBinary(UDP_OnePacket.Command_Info CI, DateTime Time, string Phone, byte[] Data, int Length)
		{
			DRTerminal rec;				// základní objekt (stavová informace), používá se pro všechny typy

			int offset = 0;
			int i = 0;					
			int protoNumber = -1;

			try
			{
				// identifikace verze protokolu
				protoNumber = (new ProtocolVersion(Data[0], Data[1])).ProtocolNumber;
				if (protoNumber != m_ProtocolNumber)
					throw new Exception("Chybná verze protokolu (" + protoNumber.ToString() + ")");

				// získání zprávy od terminalu
				rec = new DRTerminal(m_DBCP, m_Log);
				rec.IdCar = CI.IdCar;
				rec.SampleTime = Time;
				rec.SampleProtocolNumber = m_ProtocolNumber;
				// Marked with the SMS sample source.
				rec.SampleSource = (byte) SampleSrc.SMS;
				rec.SampleData = ProtocolAltalia.GetHexData(Data);
	
				// 0x02 (2)         Message ID
				offset = Data[2];

				// Ids 0x60 to 0x67 are decoded here; any other id only logs a warning, and the
				// record is still saved with the common fields.
				switch(offset)
				{
					case 0x60:
						rec.Type = 0x80;
						rec.SubType = 0x00;
						rec.IdOrderShort = Data[4];
						break;
					case 0x61:
						rec.Type = 0x80;
						rec.SubType = 0x01;
						rec.IdOrderShort = Data[4];
						i = 5;
						// Byte 5 is the length of the text that follows from byte 6.
						rec.Params[0] = GetStringManual(Data, i + 1, Data[i]);
						i += Data[i];
						break;
					case 0x62:
						rec.Type = 0x80;
						rec.SubType = 0x02;
						rec.IdOrderShort = Data[4];
						i = 5;
						rec.Params[0] = GetStringManual(Data, i + 1, Data[i]);
						i += Data[i];
						break;
					case 0x63:
						rec.Type = 0x80;
						rec.SubType = 0x05;
						rec.IdOrderShort = Data[4];
						i = 5;
						rec.Params[0] = GetStringManual(Data, i + 1, Data[i]);
						i += Data[i];
						break;
					case 0x64:
						rec.Type = 0x91;
						rec.SubType = 0x03;
						rec.IdOrderShort = Data[4];
						i = 5;
						rec.Params[0] = GetUInt(Data, ref i).ToString();
						rec.Params[1] = GetByte(Data, ref i).ToString();
						break;
					case 0x65:
						rec.Type = 0x80;
						// The subtype is counted from 0x05, e.g. Data[5] = 3 gives subtype 0x08 of
						// type 0x80.
						rec.SubType = (byte)(0x05 + Data[5]);
						rec.IdOrderShort = Data[4];
						break;
					case 0x66:
						rec.Type = Data[4];
						rec.IdOrderShort = Data[5];
						rec.SubType = Data[6];
						i = 7;
						// Here the type, order id and subtype are carried in bytes 4 to 6, and the
						// parameters follow from byte 7, decoded with the same mask table as
						// buffered terminal records.
						DecodeDRTerminalParams(rec, Data, ref i);
						break;
					case 0x67:
						rec.Type = Data[14];
						rec.IdOrderShort = Data[15];
						rec.SubType = Data[16];
						// Bytes 4 to 13 hold the GPS age (2 bytes) and two 4-byte coordinates, so
						// the type bytes sit at 14 to 16 and the parameters start at 17.
						i = 4;
						rec.GpsAge = GetUShort(Data, ref i);
						rec.WgsX = GetInt(Data, ref i);
						rec.WgsY = GetInt(Data, ref i);
						i = 17;
						DecodeDRTerminalParams(rec, Data, ref i);
						break;
					default:
						m_Log.WriteLineWarning(string.Format("Neznámý typ binární SMS z terminalu (id_sms = {0:x2})", offset));
						break;
				}

				// Logged before saving; a failing save is caught below and returns false.
				rec.Save2Log(true);

				rec.Save();

				return true;
			}
			catch (Exception exc)
			{
				m_Log.WriteLineError("ProtocolAltalia28.HandleIncomingTerminalSMSBinary " + exc.Message);
				return false;
			}
		}

		/// <summary>
		/// Zpracování pøíchozích dat pro SMS
		/// </summary>
		/// <param name="CI">info o vozidle</param>
		/// <param name="Time">èas zanesení</param>
		/// <param name="Phone">telefonní èíslo</param>
		/// <param name="Data">pole dat</param>
		/// <param name="Length">délka pole</param>
		/// <param name="Params">konfigurace MJ</param>
		/// <returns>úspìch</returns>
		public override bool HandleIncomingSMSBinary(UDP_OnePacket.Command_Info CI, DateTime Time, string Phone, byte[] Data, int Length, BBParams Params)
		{
			SMSHeader smsHeader = new SMSHeader();

			RecordHeader recHead = new RecordHeader();  // slouží pro dekódování hlavièky souboru

			SampleInfo si;
			
			int offset = 0;
			int offsetAfter = 0;		// následující pozice v dekódovaném bufferu
			int i = 0;					// index záznamu
			bool boOK = false;
			int	commandNum = -1;		// identifikace kódu potvrzovaného pøíkazu

			// objekty reprezentující data poslaná v jednotlivých datovích zpráách
			DRGeneral recGen;			// obecné informace mj (protokol, verze adresáøe, èas, verze proto, verze devices)
			DRTCO recTco;				// pøídavné informace z tco (pracovní stav, poèet vybavení, aktivní bity, spz)
			DRBase recBase;				// základní objekt (stavová informace), používá se pro všechny typy
			DRStatistic recStat;		// statistika jízdy
			DRCard recCard;				// informace o kartì
			DRDiag recDiag;				// diagnostika
			DRTerminal recTerm;			// data do terminálu

			// Params28 collects memory and SMS counters for the unit during decoding and is saved
			// once after the record loop.
			BBGPRSParams Params28 = new BBGPRSParams(m_DBCP, m_L, CI.IdMj);

			try
			{
				// Message ids 96 to 111 (0x60 to 0x6F) belong to the terminal and take the
				// separate path.
				int realCommand = Data[2];
				if (realCommand >= 96 && realCommand <= 111)
					return HandleIncomingTerminalSMSBinary(CI, Time, Phone, Data, Length);

				// binární zpráva - SMS header
				offset = 0;

				// získání hlavièky od mj
				smsHeader.Decode(Data, ref offset);

				// Rejects the whole SMS when the header's protocol is not 28; nothing has been
				// saved at that point.
				if (smsHeader.ProtocolNumber != m_ProtocolNumber)
					throw new Exception("Chybná verze protokolu (" + smsHeader.ProtocolNumber.ToString() + ")");

				// Vyhodnocení Kódu a Identifikace
				if (smsHeader.Kcp > 0)
				{
					// A non-zero Kcp identifies the command being answered. Its user command
					// number is looked up for the events below, the command is marked answered
					// now, and it is deleted after the loop.
					commandNum = PrikazyGetUser(m_DBCP, CI.IdCar, smsHeader.Kcp);
					CommCommandsAnswered(CI.IdCar, smsHeader.Kcp);
				}

				// nastavení paramertù ve frontì
				if (smsHeader.Icp == 0x10)
					Params28.ConfigSavedToMj = Time;
				if (smsHeader.Icp == 0x24)
					Params28.MemClear = Time;
				Params28.MemFill = smsHeader.MemFill;
				Params28.MemRecordCount = smsHeader.MemRecords;
				Params28.SMSCount = smsHeader.SMSCount;

				// získání obecných informací
				si = new SampleInfo(CI, smsHeader, Time);

				// cyklus - jednotlivé bloky jsou prohledávány, dokud není nalezen konec paketu nebo jejich konec
				for (i = 0; i < smsHeader.ItemsCount; i++)
				{
					offsetAfter = offset;

					// A header that fails to decode stops the loop, but the counters are still
					// saved and the command still handled.
					if (!recHead.Decode(Data, ref offset))
					{
						m_Log.WriteLineError(String.Format("Nepodařilo se dekódovat hlavičku záznamu číslo {0} z {1}", i + 1, smsHeader.ItemsCount));
						break;
					}

					// offsetAfter is where the record should end according to its header length;
					// it is used to realign the offset below.
					offsetAfter += recHead.Length;

					switch(recHead.RecordType)
					{
						#region Genral Items

						case DRType.DR_NAVES_ID:
						case DRType.DR_MJ:
						case DRType.DR_NEW_TIME:
						case DRType.DR_IP:
							recGen = new DRGeneral(m_DBCP, m_Log);
							boOK = DecodeDRGeneral(recGen, si, recHead, Data, ref offset);
							// General records are decoded and logged but not saved to the
							// database.
							recGen.Save2Log(false);
							m_Log.WriteLine(String.Format("Nezpracovávaný záznam ({0} - id_record = {1})", ((DRType)recHead.RecordType).ToString(), recHead.IdRecord));
							break;
						#endregion Genral Items
						#region TCO Items

						case DRType.DR_TCO:
							recTco = new DRTCO(m_DBCP, m_Log);
							boOK = DecodeDRTCO(recTco, si, recHead, Data, ref offset);
							recTco.Save2Log(true);

							if (boOK)
								recTco.Save();
							else
								m_Log.WriteLineError("Záznam se nepodařilo úspešně dekódovat, vložení do databáze stornováno");
							break;

						#endregion TCO Items
						#region BASE Items

						case DRType.DR_BASE28:
						case DRType.DR_BASE28_TERM:
							recBase = new DRBase(m_DBCP, m_Log);
							boOK = DecodeDRBase(recBase, si, recHead, Data, ref offset);
							recBase.Save2Log(true);
							
							if (boOK)
							{
								recBase.Save();
								// Source 0 moves the last-sample time; the events below need a
								// source above 0.
								if (recBase.SampleSource == 0)
									Params28.MemLoadLastSample = recBase.SampleTime;
								// Events and car status flags are driven only by the last record
								// of the SMS, so earlier records never raise them.
								if (i == (smsHeader.ItemsCount - 1))
								{
									// pokud je posledni blok, nasetujeme vazne vlastnosti
									if (recBase.SampleSource > 0)
									{
										if (recBase.GpsValid)
											m_Events.Add(CI.IdCar, "SMS", "stavova informace", 0, OBFlags.State, commandNum, 10316);
										else
											m_Events.Add(CI.IdCar, "BAD_GPS", "stavova informace (neplatna gps)", (int)OBStatus.CAR_STATUS_BAD_GPS, OBFlags.BadGPS, commandNum, 10393);
									}

									// Alarm > 1 means an alarm byte of 2 or more; a value of
									// exactly 1 (bit 0x01 alone) raises no alarm event.
									if (recBase.Alarm > 1)
										m_Events.Add(CI.IdCar, "ALARM", "Alarm", (int)OBStatus.CAR_STATUS_ALARM, OBFlags.Alarm, commandNum, 10352);

									// The XOR is true only when the stored flag and the new state
									// differ, so CarSetStatus is called only on a change; e.g. a
									// stored BAD_GPS flag with a valid fix gives true ^ false,
									// which clears the flag.
									if ((CI.CarStatus & (int)OBStatus.CAR_STATUS_BAD_GPS) > 0 ^ !recBase.GpsValid)
										CarSetStatus(CI.IdCar, (int)OBStatus.CAR_STATUS_BAD_GPS, !recBase.GpsValid);

									if ((CI.CarStatus & (int)OBStatus.CAR_STATUS_ALARM) > 0 ^ recBase.Alarm > 1)
										CarSetStatus(CI.IdCar, (int)OBStatus.CAR_STATUS_ALARM, recBase.Alarm > 1);
								}
							}
							else
								m_Log.WriteLineError("Záznam se nepodařilo úspešně dekódovat, vložení do databáze stornováno");
							break;
						#endregion BASE Items
						#region STATISTIC Items

						case DRType.DR_STATISTIC:
							recStat = new DRStatistic(m_DBCP, m_Log);
							boOK = DecodeDRStatistic(recStat, si, recHead, Data, ref offset);
							recStat.Save2Log(true);
							
							if (boOK)
								recStat.Save();
							else
								m_Log.WriteLineError("Záznam se nepodařilo úspešně dekódovat, vložení do databáze stornováno");
							break;

						#endregion STATISTIC Items
						#region CARD Items

						case DRType.DR_CARD:
							recCard = new DRCard(m_DBCP, m_Log);
							boOK = DecodeDRCard(recCard, si, recHead, Data, ref offset);
							recCard.Save2Log(true);
							
							if (boOK)
								recCard.Save();
							else
								m_Log.WriteLineError("Záznam se nepodařilo úspešně dekódovat, vložení do databáze stornováno");
							break;

						#endregion CARD Items
						#region DIAG Items

						case DRType.DR_DIAG:
							recDiag = new DRDiag(m_DBCP, m_Log);
							boOK = DecodeDRDiag(recDiag, si, recHead, Data, ref offset);
							recDiag.Save2Log(true);
							
							if (boOK)
								recDiag.Save();
							else
								m_Log.WriteLineError("Záznam se nepodařilo úspešně dekódovat, vložení do databáze stornováno");
							break;

						#endregion DIAG Items
						#region UNKNOWN & TERMINAL Items

						case DRType.DR_END:
							break;

						default:
						{
							// Record types 0x80 to 0xFD are terminal messages; anything else is
							// logged as unknown and skipped by the length check.
							if ((int)recHead.RecordType >= 0x80 && (int)recHead.RecordType < 0xFE)
							{
								recTerm = new DRTerminal(m_DBCP, m_Log);
								boOK = DecodeDRTerminal(recTerm, si, recHead, Data, ref offset);
								recTerm.Save2Log(true);
								
								if (boOK)
									recTerm.Save();
								else
									m_Log.WriteLineError("Záznam se nepodařilo úspešně dekódovat, vložení do databáze stornováno");
							}
							else
								m_Log.WriteLineWarning(String.Format("Neznámý typ záznamu z MJ (id_record = {0} ({1:x2}))", recHead.IdRecord, recHead.IdRecord));
							break;
						}

						#endregion UNKNOWN Items
					}

					// If decoding stopped somewhere other than where the header length says, and
					// that end lies inside the buffer, the offset jumps to it so the next record
					// starts where the header placed it; the warning shows both lengths.
					if (offsetAfter < Data.Length && offsetAfter != offset)
					{
						m_Log.WriteLineWarning(string.Format("Délka záznamu po dekódování ({0}B) neodpovídá informaci o délce v jeho hlavičce ({1}B)", recHead.Length - (offsetAfter - offset), recHead.Length));
						offset = offsetAfter;
					}
				}

				#region update and save GPRS memory i.e. period memory data

				// A failed counter save is logged but does not change the true result.
				if (!Params28.Save())
					m_Log.WriteLineError("GPRSParams: vložení do db se nezdařilo");

				#endregion update and save GPRS memory i.e. period memory data

				// identifikovat Kcp
				if (smsHeader.Kcp > 0)
					PrikazyDelete(m_DBCP, CI.IdCar, smsHeader.Kcp);

				// nasetujeme zprávu
				CarSetCommunication(CI.IdCar);

				return true;
			}
			catch (Exception exc)
			{
				m_Log.WriteLineError("ProtocolAltalia28.HandleIncomingSMSBinary: " + exc.Message);
				return false;
			}
		}

		/// <summary>
		/// Zpracování pøíchozích dat
		/// </summary>
		/// <param name="CI">informace o vozidle</param>
		/// <param name="Data">pole dat</param>
		/// <param name="CT">typ pøíkazu</param>
		/// <param name="boAllDataTransfered">všechna data byla pøenesena</param>
		/// <returns>úspìch</returns>
		public override bool HandleIncomingData(UDP_OnePacket.Command_Info CI, byte[] Data, CommandType CT, bool boAllDataTransfered)
		{
			SampleInfo si;
			RecordHeader recHead = new RecordHeader();                    // slouží pro dekódování hlavièky souboru

			int offset = 0;					// aktuální pozice v dekódovaném bufferu
			int offsetBefore = 0;			// počáteční pozice záznamu v dekódovaném bufferu
			int offsetAfter = 0;			// následující pozice v dekódovaném bufferu
			bool boOK = false;
			// Once any status record in the packet fails to decode this stays false, and later
			// records no longer move MemLoadLastSample.
			bool boSampleValid = true;		// stavové záznamy jsou dekódovány bez chyby
			bool boPacketEnd = false;	    // bylo dosaženo konce packetu
			// Returned to the caller and, for a clearing read, decides whether the unit's memory
			// is cleared.
			bool boClearBuffer = false;		// je možné vymazat paket z DSP

			// objekty reprezentující data poslaná v jednotlivých datovích zpráách
			DRGeneral recGen;				// obecné informace mj (protokol, verze adresáøe, èas, verze proto, verze devices)
			DRTCO recTco;					// pøídavné informace z tco (pracovní stav, poèet vybavení, aktivní bity, spz)
			DRBase recBase;					// základní objekt (stavová informace), používá se pro všechny typy
			DRStatistic recStat;			// statistika jízdy
			DRCard recCard;					// informace o kartì
			DRDiag recDiag;					// diagnostika
			DRTerminal recTerm;				// data do terminálu

			BBGPRSParams Params28 = new BBGPRSParams(m_DBCP, m_L, CI.IdMj);

			try
			{
				// buffer je v poøádku, pokud existuje
				if (Data.Length == 0)
				{
					m_Log.WriteLineWarning("Nebyla načtena žádná data");
					boClearBuffer = true;
					boPacketEnd = true;
				}

				// cyklus - jednotlivé bloky jsou prohledávány, dokud není nalezen konec paketu nebo jejich konec
				offset = 0;
				// Only the two buffer-read commands are decoded; other command types log a warning
				// and return false.
				switch (CT)
				{
					case CommandType.DATA_READ_BUFFER_CLEAR:
					case CommandType.DATA_READ_BUFFER:
						// Bytes 0 and 1 are the protocol version. A mismatch ends the packet
						// before any record and leaves boClearBuffer false, but the counters are
						// still saved.
						si = new SampleInfo(CI, Data[offset], Data[offset + 1]);
						offset += 2;
						if (si.ProtocolNumber != m_ProtocolNumber)
						{
							m_Log.WriteLineError("Chybná verze protokolu (" + si.ProtocolNumber.ToString() + ")");
							boClearBuffer = false;
							boPacketEnd = true;
						}

						// The loop stops at the end of the buffer, at an end record, or when a
						// header fails to decode.
						while (offset < Data.Length && !boPacketEnd)
						{
							offsetBefore = offset;

							if (!recHead.Decode(Data, ref offset))
							{
								// A bad header forces false even if earlier records were
								// processed, so the memory is not cleared.
								boClearBuffer = false;
								m_Log.WriteLineError("Nepodařilo se dekódovat hlavičku záznamu");
								break;
							}

							offsetAfter = offsetBefore + recHead.Length;
							switch(recHead.RecordType)
							{
								#region Genral Items

								case DRType.DR_NAVES_ID:
								case DRType.DR_MJ:
								case DRType.DR_NEW_TIME:
								case DRType.DR_IP:
									recGen = new DRGeneral(m_DBCP, m_Log);
									boOK = DecodeDRGeneral(recGen, si, recHead, Data, ref offset);
									recGen.Save2Log(false);
									m_Log.WriteLine(String.Format("Nezpracovávaný záznam ({0} - id_record = {1})", ((DRType)recHead.RecordType).ToString(), recHead.IdRecord));
									break;

								#endregion Genral Items
								#region TCO Items

								case DRType.DR_TCO:
									recTco = new DRTCO(m_DBCP, m_Log);
									boOK = DecodeDRTCO(recTco, si, recHead, Data, ref offset);
									recTco.Save2Log(true);

									if (boOK)
										recTco.Save();
									else
										m_Log.WriteLineError("Záznam se nepodařilo úspešně dekódovat, vložení do databáze stornováno");
									break;

								#endregion TCO Items
								#region BASE Items

								case DRType.DR_BASE28:
								case DRType.DR_BASE28_TERM:
									recBase = new DRBase(m_DBCP, m_Log);
									boOK = DecodeDRBase(recBase, si, recHead, Data, ref offset);
									if (!boOK)
										boSampleValid = false;
									recBase.Save2Log(true);

									if (boOK)
									{
										recBase.Save();
										if (boSampleValid)
											Params28.MemLoadLastSample = recBase.SampleTime;
									}
									else
									{
										// záznam je na konci dat nebo je prázdný
										if (((offsetBefore + 3) >= Data.Length) ||
											(Data[offsetBefore] == 0x00 && Data[offsetBefore + 1] == 0x00 && Data[offsetBefore + 2] == 0x00 && Data[offsetBefore + 3] == 0x00))
											boSampleValid = false;
										m_Log.WriteLineError("Záznam se nepodařilo úspešně dekódovat, vložení do databáze stornováno");
									}
									break;

								#endregion BASE Items
								#region STATISTIC Items

								case DRType.DR_STATISTIC:
									recStat = new DRStatistic(m_DBCP, m_Log);
									boOK = DecodeDRStatistic(recStat, si, recHead, Data, ref offset);
									recStat.Save2Log(true);
									if (boOK)
										recStat.Save();
									else
										m_Log.WriteLineError("Záznam se nepodařilo úspešně dekódovat, vložení do databáze stornováno");
									break;

								#endregion STATISTIC Items
								#region CARD Items

								case DRType.DR_CARD:
									recCard = new DRCard(m_DBCP, m_Log);
									boOK = DecodeDRCard(recCard, si, recHead, Data, ref offset);
									recCard.Save2Log(true);
									
									if (boOK)
										recCard.Save();
									else
										m_Log.WriteLineError("Záznam se nepodařilo úspešně dekódovat, vložení do databáze stornováno");
									break;

								#endregion CARD Items
								#region DIAG Items

								case DRType.DR_DIAG:
									recDiag = new DRDiag(m_DBCP, m_Log);
									boOK = DecodeDRDiag(recDiag, si, recHead, Data, ref offset);
									recDiag.Save2Log(true);
									
									if (boOK)
										recDiag.Save();
									else
										m_Log.WriteLineError("Záznam se nepodařilo úspešně dekódovat, vložení do databáze stornováno");
									break;

								#endregion DIAG Items
								#region UNKNOWN & TERMINAL Items

								case DRType.DR_END:
									// Unlike the SMS path, an end record stops reading here.
									boPacketEnd = true;
									break;

								default:
								{
									if ((int)recHead.RecordType >= 0x80 && (int)recHead.RecordType < 0xFE)
									{
										recTerm = new DRTerminal(m_DBCP, m_Log);
										boOK = DecodeDRTerminal(recTerm, si, recHead, Data, ref offset);
										recTerm.Save2Log(true);
										
										if (boOK)
											recTerm.Save();
										else
											m_Log.WriteLineError("Záznam se nepodařilo úspešně dekódovat, vložení do databáze stornováno");
									}
									else
										m_Log.WriteLineWarning(String.Format("Neznámý typ záznamu z MJ (id_record = {0} ({1:x2}))", recHead.IdRecord, recHead.IdRecord));
									break;
								}

								#endregion UNKNOWN Items
							}

							// Set after each record that got past its header; a later header
							// failure resets it, so the latest outcome wins.
							boClearBuffer = true;

							if (offsetAfter < Data.Length && offsetAfter != offset)
							{
								m_Log.WriteLineWarning(string.Format("Délka záznamu po dekódování ({0}B) neodpovídá informaci o délce v jeho hlavičce ({1}B)", recHead.Length - (offsetAfter - offset), recHead.Length));
								offset = offsetAfter;
							}
						}

						#region update and save GPRS memory i.e. period memory data

						// MemLoad is stamped with the current UTC time whether or not any records
						// were decoded.
						Params28.MemLoad = DateTime.UtcNow;
						Params28.Save();

						#endregion update and save GPRS memory i.e. period memory data

						// Memory is cleared only for DATA_READ_BUFFER_CLEAR, when the caller
						// reports all data transferred and the final state allows clearing;
						// ClearMemory is called without a dialog.
						if (CT == CommandType.DATA_READ_BUFFER_CLEAR && boAllDataTransfered)
						{
							if (boClearBuffer)
								ClearMemory(CI.IdCar, true, false);
						}
						break;

					default:
						m_Log.WriteLineWarning(String.Format("Neznámý typ příkazu ({0}) pro příchozí data", CT.ToString()));
						break;
				}

				// Returns the clearing flag rather than a general success flag, so a packet
				// rejected for its protocol version returns false.
				return boClearBuffer;
			}
			catch (Exception exc)
			{
				m_Log.WriteLineError("ProtocolAltalia28.HandleIncomingData - " + exc.Message);
				return false;
			}
		}

		#endregion handle incoming data

		#region handle outgoing data

		/// <summary>
		/// Pøíprava dat pro MJ
		/// </summary>
		/// <param name="CT">typ pøíkazu</param>
		/// <param name="Command">údaje pøíkazu, pokud je prázdný(o), neovlivòuje vytvoøení poþ adavku pro MJ</param>
		/// <param name="Data">data pøíkazu, pokud je prázdný(o) a typ pøíkazu požaduje data, nejsou žádná data odeslána</param>
		/// <returns>úspìch</returns>
		public override bool HandleOutgoingData(CommandType CT, string Command, ref byte[] Data, BBParams Params)
		{
			// Maps the command type to an encoder. For orders, Command must hold the order id as
			// an integer; a non-numeric value throws, is logged and returns false. Unknown types
			// return false with a warning.
			bool boOK = false;
			try
			{
				switch(CT)
				{
					case CommandType.DATA_WRITE_CONFIG:
						boOK = EncodeMJConfig(ref Data, Params);
						break;
					case CommandType.DATA_WRITE_PRYT_ORDER:
						boOK = EncodePrytanisOrder(ref Data, Convert.ToInt32(Command));
						break;
					case CommandType.DATA_WRITE_PRYTANIS_ORDER2:
						boOK = EncodePrytanisOrder2(ref Data, Convert.ToInt32(Command));
						break;
					case CommandType.DATA_WRITE_NORIS_ORDER2:
						boOK = EncodeNorisOrder2(ref Data, Convert.ToInt32(Command));
						break;
					case CommandType.DATA_WRITE_ORDER_TP1:
						boOK = EncodeOrderTP1(ref Data, Convert.ToInt32(Command));
						break;
					default:
						m_Log.WriteLineWarning(String.Format("Neznámý typ příkazu ({0}) pro odchozí data", CT.ToString()));
						break;
				}

				return boOK;
			}
			catch (Exception exc)		// chyba pøi zpracování
			{
				m_Log.WriteLineError("ProtocolAltalia28.HandleOutgoingData " + exc.Message);
				return false;
			}
		}

		#endregion handle outgoing data

		#region popup menu funcions

		public override ToolStripItem[] CreatePopupMenu(int IdCar, int IdMj)
		{
			// Builds ten items at fixed indexes, separators included; the Tag data on each item
			// tells HandlePopupMenuCommand what to run for which car and unit.
			int titleNumber = -1;
			BBParam prmTerminal = null;
			ToolStripItem[] popupMenu;

			popupMenu = new ToolStripItem[10];
			popupMenu[0] = Common.CommonMethods.CreateTSMenuItem(m_L.GetString(30052, "nastaveni jednotky"), "configuremj", 
				new EventHandler(HandlePopupMenuCommand), new HandlePopupMenuData(BlackBoxPopupMenuCommand.ConfigureMj, IdCar, IdMj, m_DBCP));
			popupMenu[1] = Common.CommonMethods.CreateTSMenuItem(m_L.GetString(30345, "aktivovat GPRS"),"activegprs", 
				new System.EventHandler(this.HandlePopupMenuCommand), new ProtocolAltalia.HandlePopupMenuData(ProtocolAltalia.BlackBoxPopupMenuCommand.ActiveGPRS, IdCar, IdMj, m_DBCP));
			// The GPRS activation item is hidden for every user whose UserCID differs from a fixed
			// code.
			if(m_DBCP.UserCID != "DVL")
			{
				popupMenu[1].Visible = false;
			}

			popupMenu[2] = Common.CommonMethods.CreateTSMenuItem(m_L.GetString(30153, "zapsat konfiguraci"), "writecfg", 
				new EventHandler(HandlePopupMenuCommand), new HandlePopupMenuData(BlackBoxPopupMenuCommand.WriteCfg, IdCar, IdMj, m_DBCP));
			// Writing the configuration stays disabled until the car's MODE parameter has an edit
			// time, i.e. until a configuration has been edited.
			prmTerminal = new BBParam(m_DBCP, IdCar, "MODE");
			if (prmTerminal == null || prmTerminal.EditTime == DateTime.MinValue)
				popupMenu[2].Enabled = false;

			popupMenu[3] = new ToolStripSeparator() ;

			popupMenu[4] = Common.CommonMethods.CreateTSMenuItem(m_L.GetString(30195, "reaktivovat MJ"), "activatemj", 
				new EventHandler(HandlePopupMenuCommand), new HandlePopupMenuData(BlackBoxPopupMenuCommand.ActivateMj, IdCar, IdMj, m_DBCP));
			popupMenu[5] = Common.CommonMethods.CreateTSMenuItem(m_L.GetString(30250, "deaktivovat MJ"), "deactivatemj", 
				new EventHandler(HandlePopupMenuCommand), new HandlePopupMenuData(BlackBoxPopupMenuCommand.DeactivateMj, IdCar, IdMj, m_DBCP));

			popupMenu[6] = new ToolStripSeparator();

			// The localized title depends on whether Terminal_Firmware has a value; both variants
			// share the same fallback text.
			prmTerminal = new BBParam(m_DBCP, IdCar, "Terminal_Firmware");
			if (prmTerminal != null && prmTerminal.EditValue != null && prmTerminal.EditValue.Length > 0)
				titleNumber = 31253;
			else
				titleNumber = 31252;
			popupMenu[7] = Common.CommonMethods.CreateTSMenuItem(m_L.GetString(titleNumber, "re/aktivovat terminal"), "activateterminal", 
				new EventHandler(HandlePopupMenuCommand), new HandlePopupMenuData(BlackBoxPopupMenuCommand.ActivateTerminal, IdCar, IdMj, m_DBCP));

			popupMenu[8] = new ToolStripSeparator() ;

			popupMenu[9] = Common.CommonMethods.CreateTSMenuItem(m_L.GetString(31016, "popis MJ..."), "descmu", 
				new EventHandler(HandlePopupMenuCommand), new HandlePopupMenuData(BlackBoxPopupMenuCommand.MUDescription, IdCar, IdMj, m_DBCP));

			return popupMenu;
		}

		public override ToolStripItem[] CreatePopupMenuSend(int IdCar, int IdMj)
		{
			ToolStripItem[] popupMenu;

			// Eight items: send text, status request, memory read and clear, and GPRS roaming,
			// split by separators.
			popupMenu = new ToolStripItem[8];
			popupMenu[0] = Common.CommonMethods.CreateTSMenuItem(m_L.GetString(31012, "odeslat text..."), "sendsms", 
				new EventHandler(HandlePopupMenuCommand), new HandlePopupMenuData(BlackBoxPopupMenuCommand.SendSMS, IdCar, IdMj, m_DBCP));
			popupMenu[1] = new ToolStripSeparator();

			popupMenu[2] = Common.CommonMethods.CreateTSMenuItem(m_L.GetString(30045, "pozadat o stav"), "statusrequest", 
				new EventHandler(HandlePopupMenuCommand), new HandlePopupMenuData(BlackBoxPopupMenuCommand.SendStatusRequest, IdCar, IdMj, m_DBCP));

			popupMenu[3] = new ToolStripSeparator();

			popupMenu[4] = Common.CommonMethods.CreateTSMenuItem(m_L.GetString(30046, "nacist pamet"), "loadmemory", 
				new EventHandler(HandlePopupMenuCommand), new HandlePopupMenuData(BlackBoxPopupMenuCommand.LoadMemoryMj, IdCar, IdMj, m_DBCP));
			popupMenu[5] = Common.CommonMethods.CreateTSMenuItem(m_L.GetString(30049, "smazat pamet"), "clearmemory", 
				new EventHandler(HandlePopupMenuCommand), new HandlePopupMenuData(BlackBoxPopupMenuCommand.ClearMemoryMj, IdCar, IdMj, m_DBCP));

			popupMenu[6] = new ToolStripSeparator();

			popupMenu[7] = Common.CommonMethods.CreateTSMenuItem(m_L.GetString(30207, "zapnout GPRS v zahranici"), "gprsroamingon", 
				new EventHandler(HandlePopupMenuCommand), new HandlePopupMenuData(BlackBoxPopupMenuCommand.GprsRoamingOn, IdCar, IdMj, m_DBCP));

			return popupMenu;
		}

		public override void HandlePopupMenuCommand(object sender, EventArgs e)
		{
			try
			{
				// The sender must be a ToolStripMenuItem whose Tag is HandlePopupMenuData;
				// otherwise the cast throws and the exception is shown to the user.
				HandlePopupMenuData data = ((HandlePopupMenuData) ((ToolStripMenuItem) sender).Tag);

				switch (data.Cmd)
				{
					case BlackBoxPopupMenuCommand.ConfigureMj:
						ConfigureMj(data.IdCar, data.IdMj, true);
						break;
					case BlackBoxPopupMenuCommand.ImportCfg:
						ImportMj();
						break;
					case BlackBoxPopupMenuCommand.ActiveGPRS:
						ActivateGPRS(data.IdCar, data.IdMj);
						break;
					case BlackBoxPopupMenuCommand.WriteCfg:
						WriteCfg(data.IdCar);
						break;
					case BlackBoxPopupMenuCommand.ActivateMj:
						ActivateMj(data.IdCar);
						break;
					case BlackBoxPopupMenuCommand.DeactivateMj:
						DeactivateMj(data.IdCar, data.IdMj);
						break;
					case BlackBoxPopupMenuCommand.ActivateTerminal:
						ActivateTerminal(data.IdCar);
						break;
					case BlackBoxPopupMenuCommand.MUDescription:
						ShowMobileUnit(data.IdMj, data.IdCar);
						break;
					case BlackBoxPopupMenuCommand.SendSMS:
						SendMessage(data.IdCar);
						break;
					case BlackBoxPopupMenuCommand.SendStatusRequest:
						// Menu actions pass true for both the event and the message flags, so the
						// user sees dialogs and the action is recorded.
						SendStatusRequest(data.IdCar, true, true);
						break;
					case BlackBoxPopupMenuCommand.LoadMemoryMj:
						LoadMemory(data.IdCar, true, true);
						break;
					case BlackBoxPopupMenuCommand.ClearMemoryMj:
						ClearMemory(data.IdCar, true, true);
						break;
					case BlackBoxPopupMenuCommand.GprsRoamingOn:
						GprsRoamingOn(data.IdCar, true, true);
						break;
					default:
						MessageBox.Show(m_L.GetString(30297, "nepodporovany prikaz"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
						break;
				}
			}
			catch(Exception exc)
			{
				m_L.ShowException(exc, true);
			}
		}

		private void ConfigureMj(int IdCar, int IdMj, bool boEdit)
		{
			// Opens the configuration dialog for this unit and car modally.
			AltaliaMU_28 altaliaMu = new AltaliaMU_28(m_DBCP, m_L, IdMj, IdCar);
			altaliaMu.ShowDialog();
		}

		private void ImportMj()
		{
		}

		private void ActivateGPRS(int IdCar, int IdMj)
		{
			ETSQLClass esql = new ETSQLClass();
			string strSQL = String.Empty;

			try
			{
				// The activation text comes from a stored procedure. If the call fails, the error
				// is shown and the empty string leads to the not-configured message below.
				strSQL = esql.GetScalar(m_DBCP, String.Format("exec etuser.GPRS_GetActivationCommand @id_mj = {0}", IdMj), ProcType.OutputTable).ToString();
			}
			catch (Exception exc)
			{
				m_L.ShowException(exc, true);
			}
			
			if (strSQL.Length > 0)
			{
				// The text is queued as a plain SMS at normal priority.
				if(ProtocolAltalia.SendSMS(m_DBCP, m_L, IdCar, strSQL, (int) UDP_OnePacket.QueuePriority.cpNormal))
				{
					MessageBox.Show(m_L.GetString(30009, "prikaz byl vlozen do komunikacni fronty"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				else
				{
					MessageBox.Show(m_L.GetString(30010, "chyba odeslani prikazu"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
			else
			{
				MessageBox.Show(m_L.GetString(30346, "gprs nelze aktivovat - nenakonfigurovano"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}
					
		private void WriteCfg(int IdCar)
		{
			// Defaults to No. On Yes it queues a DATA_WRITE_CONFIG command at high priority, the
			// command type that HandleOutgoingData turns into the image from EncodeMJConfig.
			if(MessageBox.Show(m_L.GetString(30157, "zapsat konfiguraci do MJ?"), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
			{
				if (ProtocolAltalia.SendCommand(m_DBCP, m_L, IdCar, "", CommandType.DATA_WRITE_CONFIG, "", "0x00", m_L.GetString(30151, "zapis konfigurace do MJ"), 30151, (int) UDP_OnePacket.QueuePriority.cpHigh))
				{
					// The event is recorded only when queuing succeeded.
					m_Events.AddOB(IdCar, "", "zadan zapis konfigurace do MJ", OBFlags.WriteConfigMU, 30256);
					MessageBox.Show(m_L.GetString(30009, "prikaz byl vlozen do komunikacni fronty"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				else
				{
					MessageBox.Show(m_L.GetString(30255, "nepodarilo se vlozit prikaz do komunikacni fronty"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
		}

		private void ActivateMj(int IdCar)
		{
			// Queues a fixed text SMS at normal priority and reports whether queuing worked; no
			// event is recorded.
			if(ProtocolAltalia.SendSMS(m_DBCP, m_L, IdCar, "VER", (int) UDP_OnePacket.QueuePriority.cpNormal))
			{
				MessageBox.Show(m_L.GetString(30009, "prikaz byl vlozen do komunikacni fronty"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			else
			{
				MessageBox.Show(m_L.GetString(30010, "chyba odeslani prikazu"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		private void DeactivateMj(int IdCar, int IdMj)
		{
			ETSQLClass etSQL = new ETSQLClass();
			if (MessageBox.Show(m_L.GetString(30251, "opravdu chcete mobilni jednotku deaktivovat?"), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				return;

			// After confirmation the unit is deactivated by a stored procedure. The outcome is
			// recorded as an event, with no message box either way.
			string strSQL = String.Format("exec etuser.BB_Deactivate @id_mj = {0}", IdMj);
			try
			{
				etSQL.Exec(m_DBCP, strSQL, ProcType.None);
				m_Events.AddOB(IdCar, "", "mobilni jednotka byla deaktivovana", OBFlags.State, 30252);
			}
			catch (Exception)
			{
				m_Events.AddOB(IdCar, "", "deaktivace mobilni jednotky se nezdarila", OBFlags.State, 30253);
			}
		}

		private void ActivateTerminal(int IdCar)
		{
			// Queues another fixed text SMS at normal priority, reporting only whether queuing
			// worked.
			if(ProtocolAltalia.SendSMS(m_DBCP, m_L, IdCar, "TSTS", (int) UDP_OnePacket.QueuePriority.cpNormal))
			{
				MessageBox.Show(m_L.GetString(30009, "prikaz byl vlozen do komunikacni fronty"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			else
			{
				MessageBox.Show(m_L.GetString(30010, "chyba odeslani prikazu"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		private void ShowMobileUnit(int IdMj, int IdCar)
		{
			// Shows the unit description modally.
			frmMobileUnit frm = new frmMobileUnit(m_DBCP, m_L, IdMj, IdCar);
			frm.ShowDialog();
		}

		private void SendMessage(int IdCar)
		{
			string strMsg = String.Empty;
			// Opens the send-text form with an empty message for the car at normal priority.
			Common.Forms.frmSendSMS frm = new Common.Forms.frmSendSMS(m_DBCP, m_L, null, (int) UDP_OnePacket.QueuePriority.cpNormal);
			frm.Edit(strMsg, IdCar, true);
		}

		private void SendStatusRequest(int IdCar, bool boWriteEvent, bool boShowMsg)
		{
			// Asks for confirmation only when the car's data are already current; otherwise the
			// binary status request is queued straight away.
			if(!ProtocolAltalia.IsDataActual(m_DBCP, IdCar) || MessageBox.Show(m_L.GetString(30163, "Informace o vozidle jsou aktualni, chcete presto pozadat o stav?"), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
			{
				if(ProtocolAltalia.SendSMSBinary(m_DBCP, m_L, IdCar, CommandSMS.StateRequest))
				{
					if (boWriteEvent)
						m_Events.AddOB(IdCar, "", "zadana zadost o stav", OBFlags.QuestionState, 30011);

					if (boShowMsg)
						MessageBox.Show(m_L.GetString(30009, "prikaz byl vlozen do komunikacni fronty"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				else if(boShowMsg)
				{	// chyba odeslání - informujme usera
						MessageBox.Show(m_L.GetString(30010, "Chyba odesílání příkazu"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
		}

		private void LoadMemory(int IdCar, bool boWriteEvent, bool boShowMsg)
		{
			if(MessageBox.Show(m_L.GetString(30154, "nacist data z MJ?"), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
			{
				// Queues DATA_READ_BUFFER at high priority, the command type whose data
				// HandleIncomingData decodes.
				if (ProtocolAltalia.SendCommand(m_DBCP, m_L, IdCar, "", CommandType.DATA_READ_BUFFER, "", "0x00", m_L.GetString(30041, "cteni pameti MJ"), 30041, (int) UDP_OnePacket.QueuePriority.cpHigh))
				{
					if (boWriteEvent)
						m_Events.AddOB(IdCar, "", "cteni pameti MJ", OBFlags.ReadMU, 30254);

					if (boShowMsg)
						MessageBox.Show(m_L.GetString(30009, "prikaz byl vlozen do komunikacni fronty"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				else if (boShowMsg)
				{
					MessageBox.Show(m_L.GetString(30255, "nepodarilo se vlozit prikaz do komunikacni fronty"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
		}

		private void ClearMemory(int IdCar, bool boWriteEvent, bool boShowMsg)
		{
			// With boShowMsg false the confirmation is skipped; HandleIncomingData uses this to
			// clear without a dialog after a complete read.
			if(!boShowMsg || MessageBox.Show(m_L.GetString(30017, "opravdu si prejete smazat pamet MJ?"), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
			{
				// Clearing is sent as a binary SMS command, not as a queued data command.
				if(ProtocolAltalia.SendSMSBinary(m_DBCP, m_L, IdCar, CommandSMS.ClearMemory))
				{
					if (boWriteEvent)
						m_Events.AddOB(IdCar, "", "Odesláno smazání archivu stavů", OBFlags.ClearMemMU, 30018);
					if (boShowMsg)
						MessageBox.Show(m_L.GetString(30009, "prikaz byl vlozen do komunikacni fronty"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				else if (boShowMsg)
				{
					MessageBox.Show(m_L.GetString(30010, "Chyba odesílání příkazu"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
		}

		private void GprsRoamingOn(int IdCar, bool boWriteEvent, bool boShowMsg)
		{
			// Same confirmation pattern as ClearMemory. On success an event is recorded and a
			// notice is shown; a failed send shows an error only when messages are enabled.
			if (!boShowMsg || MessageBox.Show(m_L.GetString(30209, "opravdu chcete zapnout gprs v roamingu"), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
			{
				if(ProtocolAltalia.SendSMSBinary(m_DBCP, m_L, IdCar, CommandSMS.GPRSRoamingON))
				{
					if (boWriteEvent)
						m_Events.AddOB(IdCar, "SMS", "Příkaz na aktivaci GPRS odeslán", OBFlags.GPRSRoamingON, 30210);
					if (boShowMsg)
						MessageBox.Show(m_L.GetString(30210, "zapnuti GPRS v roamingu"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				else if (boShowMsg)
				{
					MessageBox.Show(m_L.GetString(30211, "chyba zapnuti GPRS v roamingu"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
		}

		#endregion popup menu funcions

		#endregion	special protocol functions v1.0

		#endregion member functions
	}
}

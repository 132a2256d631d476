/*
 * Converts between protocol number 29 of a mobile unit and database records. Incoming memory reads
 * and binary SMS are split into records by RecordHeader. Each record type goes to a matching
 * Decode method that moves a shared read index, and the decoded object is logged and, when it
 * decoded, saved. Outgoing commands become byte images through the Encode methods, which read
 * parameters or stored procedures and write at fixed or tracked offsets. The incoming handlers
 * also update a BBGPRSParams row and car status after their record loop. The menu region builds
 * context menus whose item tags route clicks to actions that queue commands or open dialogs.
 */
using System;
using System.Text;
using System.Windows.Forms;

using Common;
using Common.Forms;

namespace Protocols
{
	/// <summary>
	/// This is the Altalia protocol 2.9 handler. It decodes data records, SMS and terminal messages,
	/// and encodes the 869-byte configuration image and the order formats.
	/// </summary>
	internal class ProtocolAltalia29 : ProtocolAltalia
	{
		/// <summary>
		/// Protocol name stamped into SampleProtocol of general records.
		/// </summary>
		public readonly string m_Protocol = "Altalia_29";
		/// <summary>
		/// Compared with the protocol number of each incoming SMS header, memory buffer prefix and
		/// terminal SMS; a mismatch rejects the whole message.
		/// </summary>
		public readonly int m_ProtocolNumber = 29;
		/// <summary>
		/// Major and minor version bytes are written as the first two bytes of the configuration
		/// image and copied into diagnostic records.
		/// </summary>
		public readonly byte m_ProtocolMajor = 2;
		public readonly byte m_ProtocolMinor = 9;

		/// <summary>
		/// Total size of the configuration image; its last 4 bytes (offsets 865 to 868) hold the
		/// checksum of the first 865.
		/// </summary>
		public readonly int m_MJConfigDataLength = 869;

		public ProtocolAltalia29(Common.CommonObjects.DB_CP DBCP, Common.Localizer L, EtTraceListener Log) :
			base(DBCP, L, Log)
		{
		}

		/// <summary>
		/// Fills only the common header fields and skips the body. The skip of rh.Length - 7
		/// assumes the header already took 7 of the record's rh.Length bytes; if it took a
		/// different amount, the caller's length check moves i to the record end. Both handlers log
		/// general records without saving them.
		/// </summary>
		public override bool DecodeDRGeneral(DRGeneral rec, SampleInfo si, RecordHeader rh, byte[] data, ref int i)
		{
			bool boResult = true;
			try
			{
				// hlavička
				rec.SampleProtocol = m_Protocol;
				rec.SampleSource = si.Source;
				rec.IdCar = si.IdCar;
				rec.SampleTime = rh.Time;
				// The body is skipped even when the time is missing, so the read index still lands
				// at the record end.
				if (rh.Time == DateTime.MinValue)
					boResult = false;
				rec.SampleData = rh.DataHex;
				// Example: a record of rh.Length 20 whose header took 7 bytes moves i forward by
				// 13, to the start of the next record.
				i += rh.Length - 7;
				
				// ostatni data nejsou potreba
				return boResult;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Reads a type byte and, for types 1 and 2 only, four status bytes, a 32-bit info value
		/// and three length-prefixed strings. Other types consume just the type byte and leave the
		/// rest of the record to the caller's realignment against the header length.
		/// </summary>
		public override bool DecodeDRTCO(DRTCO rec, SampleInfo si, RecordHeader rh, byte[] data, ref int i)
		{
			bool boResult = true;
			try
			{
				// hlavička
				rec.SampleProtocolNumber = m_ProtocolNumber;
				rec.SampleSource = si.Source;
				rec.IdCar = si.IdCar;
				rec.SampleTime = rh.Time;
				// A missing header time does not stop decoding: fields are still read, but the
				// false result makes the handlers log an error instead of saving.
				if (rh.Time == DateTime.MinValue)
					boResult = false;
				rec.SampleData = rh.DataHex;

				rec.TcoType = GetByte(data, ref i);
				
				switch (rec.TcoType)
				{
					case 1:
					case 2:
						rec.WorkStates = GetByte(data, ref i);
						rec.DriverStates = GetByte(data, ref i);
						rec.CodriverStates = GetByte(data, ref i);
						rec.TachographStatus = GetByte(data, ref i);
						rec.AdditionalInfo = GetUInt(data, ref i);
						// z is the number of leading bytes of a string to skip: 2 for the card
						// strings of type 1, 0 for those of type 2, and 1 for the plate string in
						// both types.
						int z = 0;
						if (rec.TcoType == 1)
							z = 2;
						// data[i] is the length byte; the text starts after it plus z skipped
						// bytes and is z bytes shorter. Example: type 1 with length byte 16 at i =
						// 40 reads 14 characters from offset 43.
						rec.DriverCard = GetStringManual(data, i + 1 + z, data[i] - z);
						// Moves past the length byte and the whole string, skipped bytes included:
						// in the example i goes from 40 to 57.
						i += data[i] + 1;
						rec.CodriverCard = GetStringManual(data, i + 1 + z, data[i] - z);
						i += data[i] + 1;
						z=1;
						rec.Spz = GetStringManual(data, i + 1 + z, data[i] - z);
						i += data[i] + 1;
						break;
				}

				return boResult;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Reads a fixed prefix (GPS age, position, GPS speed, inputs, tacho value) and then
		/// optional fields whose presence is given by two bit masks. The read order must follow bit
		/// order exactly: bits 0 to 31 of ItemsCfg first, then bits 0 to 5 of ItemsCfgHi. Fields
		/// whose bit is clear are not read and keep the record's defaults. It ends by deriving GPS
		/// time, validity, status bits and converted coordinates.
		/// </summary>
		public override bool DecodeDRBase(DRBase rec, SampleInfo si, RecordHeader rh, byte[] data, ref int i)
		{
			bool boResult = true;
			try
			{
				// hlavička
				rec.SampleProtocol = si.Protocol;
				rec.SampleSend = si.Send;
				rec.SampleSaved = si.Saved;
				rec.SampleSource = si.Source;
				rec.IdCar = si.IdCar;
				rec.IdMj = si.IdMj;
				rec.SampleTime = rh.Time;
				if (rh.Time == DateTime.MinValue)
					boResult = false;
				rec.SampleData = rh.DataHex;

				// Age is in seconds before the header time; 0xffff marks no GPS fix, as handled
				// below.
				rec.Age = GetUShort(data, ref i);
				// Position arrives in ten-thousandths of a minute, so dividing by 60 and then
				// 10000 gives degrees: 3000000 becomes 5.0. Y comes before X in the stream.
				rec.WgsY = GetInt(data, ref i) / 60.00 / 10000.00;
				rec.WgsX = GetInt(data, ref i) / 60.00 / 10000.00;
				rec.SpeedGps = GetByte(data, ref i);
				
				rec.BinIn = GetByte(data, ref i);
				
				rec.Tacho = GetUInt(data, ref i);
				
				// The high mask comes before the low mask in the stream, but its fields are read
				// after all low-mask fields.
				rec.ItemsCfgHi = GetUShort(data, ref i);
				
				rec.ItemsCfg = GetUInt(data, ref i);
				
				// Each set bit adds its field, in this order, with the width of the reader used.
				// Example: ItemsCfg 0x00000041 sets bits 0 and 6, so only Ad1 and Revolutions are
				// read, 4 bytes in all.
				if ((rec.ItemsCfg & 0x1) != 0)
					rec.Ad1 = GetUShort(data, ref i);
				if (((rec.ItemsCfg >> 1) & 0x1) != 0)
					rec.Ad2 = GetUShort(data, ref i);
				if (((rec.ItemsCfg >> 2) & 0x1) != 0)
					rec.Ad3 = GetUShort(data, ref i);
				if (((rec.ItemsCfg >> 3) & 0x1) != 0)
					rec.Ad4 = GetUShort(data, ref i);
				if (((rec.ItemsCfg >> 4) & 0x1) != 0)
					rec.AdNet = GetUShort(data, ref i); // mereni po zavedeni palubni napeti
				if (((rec.ItemsCfg >> 5) & 0x1) != 0)
					rec.AdBat = GetUShort(data, ref i);
				if (((rec.ItemsCfg >> 6) & 0x1) != 0)
					rec.Revolutions = GetUShort(data, ref i);
				// Flowmeter is one of the 4-byte values, as are bits 16, 17, 23 and 30; reading
				// any field with a different width would shift every later field.
				if (((rec.ItemsCfg >> 7) & 0x1) != 0)
					rec.Flowmeter = GetUInt(data, ref i);
				if (((rec.ItemsCfg >> 8) & 0x1) != 0)
					rec.Temperature = GetByte(data, ref i);
				if (((rec.ItemsCfg >> 9) & 0x1) != 0)
					rec.InputHi = GetByte(data, ref i);
				if (((rec.ItemsCfg >> 10) & 0x1) != 0)
					rec.Weight = GetUShort(data, ref i);
				if (((rec.ItemsCfg >> 11) & 0x1) != 0)
					rec.Service = GetUShort(data, ref i);
				if (((rec.ItemsCfg >> 12) & 0x1) != 0)
					rec.HwSrc = GetByte(data, ref i);
				if (((rec.ItemsCfg >> 13) & 0x1) != 0)
					rec.MotoMinutes = GetUShort(data, ref i);
				if (((rec.ItemsCfg >> 14) & 0x1) != 0)
					rec.Azimuth = GetByte(data, ref i);
				if (((rec.ItemsCfg >> 15) & 0x1) != 0)
					rec.Altitude = GetShort(data, ref i);
				if (((rec.ItemsCfg >> 16) & 0x1) != 0)
					rec.IdTrailer = GetInt(data, ref i);
				if (((rec.ItemsCfg >> 17) & 0x1) != 0)
					rec.IdDriver = GetInt(data, ref i);
				if (((rec.ItemsCfg >> 18) & 0x1) != 0)
					rec.SpeedCan = GetByte(data, ref i);
				if (((rec.ItemsCfg >> 19) & 0x1) != 0)
					rec.EngineStatus = GetUShort(data, ref i);
				if (((rec.ItemsCfg >> 20) & 0x1) != 0)
					rec.Accelerator = GetSharpUInt(data, ref i);
				if (((rec.ItemsCfg >> 21) & 0x1) != 0)
					rec.EngineLoad = GetByte(data, ref i);
				if (((rec.ItemsCfg >> 22) & 0x1) != 0)
					rec.Transmission = GetByte(data, ref i);
				if (((rec.ItemsCfg >> 23) & 0x1) != 0)
					rec.PtoTime = GetUInt(data, ref i);
				if (((rec.ItemsCfg >> 24) & 0x1) != 0)
					rec.BrakingCritical = GetByte(data, ref i);
				if (((rec.ItemsCfg >> 25) & 0x1) != 0)
					rec.BrakingCount = GetByte(data, ref i);
				if (((rec.ItemsCfg >> 26) & 0x1) != 0)
					rec.SpeedChangeCounter = GetByte(data, ref i);
				if (((rec.ItemsCfg >> 27) & 0x1) != 0)
					rec.AcceleratorCounter = GetByte(data, ref i);
				if (((rec.ItemsCfg >> 28) & 0x1) != 0)
					rec.EngineBrakeCounter = GetByte(data, ref i);
				if (((rec.ItemsCfg >> 29) & 0x1) != 0)
					rec.AdBlue = GetByte(data, ref i);
				if (((rec.ItemsCfg >> 30) & 0x1) != 0)
					rec.Motootacky = GetUInt(data, ref i);
				if (((rec.ItemsCfg >> 31) & 0x1) != 0)
					rec.CoolingTemperature = GetByte(data, ref i);

				// Bits 0 to 5 of the high mask add six more optional values after all 32 low-mask
				// fields; higher bits of ItemsCfgHi are not read.
				if ((rec.ItemsCfgHi & 0x1) != 0)
					rec.FuelTemperature = GetByte(data, ref i);
				if (((rec.ItemsCfgHi >> 1) & 0x1) != 0)
					rec.OilTemperature = GetByte(data, ref i);
				if (((rec.ItemsCfgHi >> 2) & 0x1) != 0)
					rec.OutsidePressure = GetByte(data, ref i);
				if (((rec.ItemsCfgHi >> 3) & 0x1) != 0)
					rec.OutsideTemperature = GetByte(data, ref i);
				if (((rec.ItemsCfgHi >> 4) & 0x1) != 0)
					rec.BatteryCan = GetUShort(data, ref i);
				if (((rec.ItemsCfgHi >> 5) & 0x1) != 0)
					rec.BrakePads = GetSharpULong(data, ref i);

				// GpsTime is an OLE Automation date: header time minus Age seconds, or 0 when Age
				// is 0xffff. Example: header time 10:00:30 with Age 30 gives a GPS time of
				// 10:00:00.
				if (rec.Age == 0xffff)	// gps zadna
					rec.GpsTime = 0;
				else
					rec.GpsTime = rh.Time.AddSeconds(-rec.Age).ToOADate();
				
				// Valid only with a real GPS time and an age below the inherited m_GPSValid limit;
				// the SMS handler uses this for its state events and status bit 0x0008.
				rec.GpsValid = ((rec.GpsTime > 0) && (rec.Age < m_GPSValid));

                // Bit 0 carries GPS validity and each Alarm bit sets its own status bit. Example:
                // GpsValid with Alarm 0x06 gives 0x1 | 0x10000 | 0x20000 = 0x30001.
                rec.Status = ((rec.GpsValid) ? 1 : 0) |
													((rec.Alarm & 0x2) != 0 ? 0x10000 : 0) |	// poplach servis
													((rec.Alarm & 0x4) != 0 ? 0x20000 : 0) |	// poplach km
													((rec.Alarm & 0x8) != 0 ? 0x40000 : 0) |	// poplach GSM pokryti
													((rec.Alarm & 0x10) != 0 ? 0x1000000 : 0) |	// poplach po uzivateli z doprav.centra
                                                    ((rec.Alarm & 0x1) != 0 ? 0x80000 : 0);     //Porucha kodovaci karty

                // The conversion takes the already scaled degree values, so it must stay after the
                // position has been read.
                rec.Jtsk = Souradnice.Wgs2Jtsk(rec.WgsX, rec.WgsY);

				return boResult;
			}
			catch
			{
    			return false;
			}
		}

		/// <summary>
		/// Reads a count byte and then fifteen statistic blocks in a fixed order; each
		/// DecodeStatistic constructor moves i past its own block, so reordering these lines would
		/// put data into the wrong fields.
		/// </summary>
		public override bool DecodeDRStatistic(DRStatistic rec, SampleInfo si, RecordHeader rh, byte[] data, ref int i)
		{
			bool boResult = true;
			try
			{
				// hlavička
				rec.SampleProtocolNumber = si.ProtocolNumber;
				rec.SampleSource = si.Source;
				rec.IdCar = si.IdCar;
				rec.SampleTime = rh.Time;
				if (rh.Time == DateTime.MinValue)
					boResult = false;
				rec.SampleData = rh.DataHex;
				
				rec.Count = GetByte(data, ref i);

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
				rec.Brzda = new DecodeStatistic(data, ref i);
				rec.Motorovka = new DecodeStatistic(data, ref i);
				rec.MotorTah = new DecodeStatistic(data, ref i);

				return boResult;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Reads three 16-bit values after the header and copies the rest of the record body as raw
		/// bytes.
		/// </summary>
		public override bool DecodeDRCard(DRCard rec, SampleInfo si, RecordHeader rh, byte[] data, ref int i)
		{
			bool boResult = true;
			try
			{
				// hlavička
				rec.SampleSource = si.Source;
				rec.IdCar = si.IdCar;
				rec.SampleTime = rh.Time;
				if (rh.Time == DateTime.MinValue)
					boResult = false;
				rec.SampleData = rh.DataHex;

				rec.IdCardRecord = GetUShort(data, ref i);
				rec.Size = GetUShort(data, ref i);
				rec.Index = GetUShort(data, ref i);

				// Body length is the record length minus 7 header bytes and the 6 bytes just read.
				// Example: rh.Length 45 copies 32 bytes. A length below 13 gives a negative array
				// size, which throws and returns false.
				int l = rh.Length - 13;
				rec.Data = new byte[l];
				Buffer.BlockCopy(data, i, rec.Data, 0, l);
				i += l;

				return boResult;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Stamps the protocol version constants instead of a protocol name or number and, like
		/// DecodeDRGeneral, skips the body with the same 7-byte header assumption.
		/// </summary>
		public override bool DecodeDRDiag(DRDiag rec, SampleInfo si, RecordHeader rh, byte[] data, ref int i)
		{
			bool boResult = true;
			try
			{
				// hlavička
				rec.ProtocolMajor = m_ProtocolMajor;
				rec.ProtocolMinor = m_ProtocolMinor;
				rec.IdCar = si.IdCar;
				rec.SampleTime = rh.Time;
				if (rh.Time == DateTime.MinValue)
					boResult = false;
				rec.SampleData = rh.DataHex;

				i += rh.Length - 7;

				// ostatni data nejsou potreba
				return boResult;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// The record type comes from the header's IdRecord, not from the body; the body starts
		/// with the short order id and the subtype, and the remaining parameters are read by
		/// DecodeDRTerminalParams using that type and subtype.
		/// </summary>
		public override bool DecodeDRTerminal(DRTerminal rec, SampleInfo si, RecordHeader rh, byte[] data, ref int i)
		{
			bool boResult = true;
			try
			{
				// hlavička
				rec.SampleProtocolNumber = m_ProtocolNumber;
				rec.SampleSource = si.Source;
				rec.IdCar = si.IdCar;
				rec.SampleTime = rh.Time;
				if (rh.Time == DateTime.MinValue)
					boResult = false;
				rec.SampleData = rh.DataHex;

				rec.Type = rh.IdRecord;
				rec.IdOrderShort = GetByte(data, ref i);
				rec.SubType = GetByte(data, ref i);
				DecodeDRTerminalParams(rec, data, ref i);

				return boResult;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Chooses a mask string from the type and subtype, then reads one parameter per mask
		/// character into rec.Params at the same index. Characters: s is a length byte followed by
		/// that many characters, b one byte, w an unsigned 16-bit value, d an unsigned 32-bit
		/// value. Data records and terminal binary SMS both use this table.
		/// </summary>
		public bool DecodeDRTerminalParams(DRTerminal rec, byte[] data, ref int i)
		{
			bool boResult = true;
			try
			{
				int n;
				// An empty mask means no parameters; it also stays empty when the type or subtype
				// is unknown.
				string s = "";
				try
				{
					// Example: type 0x85 with subtype 0x02 selects ssssdb, so four strings go to
					// Params[0] to Params[3], a 32-bit value to Params[4] and a byte to Params[5].
					switch (rec.Type)
					{
						case 0x80: switch (rec.SubType)
							{
								// typop
								case 0x00:
								case 0x01:
								case 0x02:
								case 0x03:
								case 0x05:
								case 0x15:
								case 0x17:
									s = "s";
									break;
								case 0x04:
								case 0x0c:
								case 0x14:
								case 0x16:
								case 0x1c:
								case 0x1e:
									s = "ss";
									break;
								case 0x0f:
								case 0x11:
								case 0x13:
								case 0x19:
								case 0x1b:
								case 0x1f:
									s = "sss";
									break;
								case 0x0d:
								case 0x12:
								case 0x1d:
								case 0x20:
									s = "ssss";
									break;
								case 0x0e:
								case 0x18:
								case 0x1a:
								case 0x22:
								case 0x23:
									s = "sssss";
									break;
								case 0x21:
									s = "ssssss";
									break;
								case 0x10:
									s = "";		
									break;
								// Unknown subtypes throw to the inner catch, which logs and goes
								// on with an empty mask, so nothing more is read and the method
								// still returns true; the caller's length check then moves past
								// the body.
								default:
									throw new Exception(string.Format("Neznámý podtyp terminálové zprávy: {0},{1} - {2}",
																										rec.Type, rec.SubType, rec.SampleData));
							}
							break;
						case 0x81:
							s = "";		
							break;
						case 0x82:
							s = "";		
							break;
						case 0x83:
							switch (rec.SubType)
							{
								// problik
								case 0x00:
									s = "sss";
									break;
								case 0x01:
								case 0x02:
								case 0x03:
									s = "ssss";
									break;
								case 0x04:		
								case 0x05:		
									s = "sssss";		
									break;
								case 0x06:		
									s = "";		
									break;
								default:
									throw new Exception(string.Format("Neznámý podtyp terminálové zprávy: {0},{1} - {2}",
																										rec.Type, rec.SubType, rec.SampleData));	
							}
							break;
						case 0x84:
							 s = "";	
							break;
						case 0x85:
							switch (rec.SubType)
							{
								// inlast
								case 0x00:
								case 0x0A:
									s = "s";	
									break;
								case 0x01:
								case 0x10:
									s = "ssss";		
									break;
								case 0x02:
								case 0x0D:
									s = "ssssdb";		
									break;
								case 0x03:
								case 0x0F:
									s = "ssdb";		
									break;
								case 0x04:
								case 0x0B:
								case 0x0C:
									s = "ss";		
									break;
								case 0x0E:
									s = "sssdb";		
									break;
								case 0x11:
								case 0x12:
								case 0x13:
								case 0x14:
									s = "sssss";		
									break;
								default:
									throw new Exception(string.Format("Neznámý podtyp terminálové zprávy: {0},{1} - {2}",
																										rec.Type, rec.SubType, rec.SampleData));		
							}
							break;
						case 0x86:
							switch (rec.SubType)
							{
								// maingps
								case 0x00:
									s = "d";
									break;
								case 0x01:
								case 0x03:
								case 0x04:
									s = "s";
									break;
								case 0x02:
									s = "sdb";
									break;
								case 0x05:
									s = "ssdb";
									break;
								default:
									throw new Exception(string.Format("Neznámý podtyp terminálové zprávy: {0},{1} - {2}",
																										rec.Type, rec.SubType, rec.SampleData));  
							}
							break;
						case 0x87:
							 s = "s";	
							break;
						case 0x88:
							s = "s";
							break;
						case 0x89:
							s = "s";
							break;
						case 0x8a:
							 s = "";	
							break;
						case 0x8b:
							 s = "";	
							break;
						case 0x8c:
							 s = "";	
							break;
						case 0x8d:
							 s = "";	
							break;
						case 0x8e:
							switch (rec.SubType)
							{ // otevreno
								case 0x00:
									s = "s";
									break;
								case 0x01:
								case 0x07:
									s = "sssd";
									break;
								case 0x02:
									s = "sbd";
									break;
								case 0x03:
								case 0x0F:
									s = "ssd";
									break;
								case 0x04:
								case 0x06:
								case 0x08:
								case 0x09:
								case 0x0A:
								case 0x0B:
									s = "";
									break;
								case 0x05:
									s = "sdb";
									break;
								case 0x0C:
									s = "sb";
									break;
								case 0x0D:
								case 0x0E:
									s = "sssdb";
									break;
								case 0x10:
									s = "ssdb";
									break;
								default:
									throw new Exception(string.Format("Neznámý podtyp terminálové zprávy: {0},{1} - {2}",
																										rec.Type, rec.SubType, rec.SampleData));
							}
							break;
						case 0x8f:
							switch (rec.SubType)
							{ // zavreno
								case 0x00:
									s = "s";
									break;
								case 0x01:
								case 0x06:
									s = "sssd";
									break;
								case 0x02:
									s = "sbd";
									break;
								case 0x03:
								case 0x0a:
									s = "ssd";
									break;
								case 0x04:
								case 0x07:
									s = "";
									break;
								case 0x05:
									s = "sdb";
									break;
								case 0x08:
									s = "sb";
									break;
								case 0x09:
								case 0x0c:
									s = "sssdb";
									break;
								case 0x0b:
									s = "ssdb";
									break;
								default:
									throw new Exception(string.Format("Neznámý podtyp terminálové zprávy: {0},{1} - {2}",
																										rec.Type, rec.SubType, rec.SampleData));  
							}
							break;
						case 0x90:
							switch (rec.SubType)
							{
								//prives
								case 0x00:
								case 0x02:
								case 0x05:
									s = "";
									break;
								case 0x01:
									s = "s";
									break;
								case 0x03:
								case 0x04:
									s = "db";
									break;
								default:
									throw new Exception(string.Format("Neznámý podtyp terminálové zprávy: {0},{1} - {2}",
																										rec.Type, rec.SubType, rec.SampleData));
							}
							break;
						case 0x91:
							 s = "db";	
							break;
						case 0x92:
							switch (rec.SubType)
							{
								// externiudalost
								case 0x00:
								case 0x01:
								case 0x02:
								case 0x03:
								case 0x04:
								case 0x05:
								case 0x06:
								case 0x07:
								case 0x09:
								case 0x0a:
								case 0x0b:
								case 0x0c:
								case 0x0d:
								case 0x12:
								case 0x14:
								case 0x15:
								case 0x16:
								case 0x17:
									s = "";		
									break;
								case 0x08:
								case 0x0e:
								case 0x0f:
								case 0x11:
									s = "db";		
									break;
								case 0x10:
								case 0x13:
									s = "s";		
									break;
								default:
									throw new Exception(string.Format("Neznámý podtyp terminálové zprávy: {0},{1} - {2}",
																										rec.Type, rec.SubType, rec.SampleData));	
							}
							break;
						case 0x93:
							s = "s";
							break;
						case 0x94:
							switch (rec.SubType)
							{
								// stavUPD
								case 0x00:
									s = "ssss";
									break;
								case 0x01:
									s = "sss";
									break;
								default:
									throw new Exception(string.Format("Neznámý podtyp terminálové zprávy: {0},{1} - {2}",
																										rec.Type, rec.SubType, rec.SampleData));
							}
							break;
						case 0x95:
							 s = "ssss";	
							break;
						case 0x96:
							 s = "";	
							break;
						case 0x97:
							 s = "";	
							break;
						case 0x98:
							 s = "ss";	
							break;
						case 0x9a:
							switch (rec.SubType)
							{
								// firmUPD
								case 0x00:
								case 0x03:
								case 0x04:
									s = "s";
									break;
								case 0x01:
								case 0x02:
									s = "";
									break;
								default:
									throw new Exception(string.Format("Neznámý podtyp terminálové zprávy: {0},{1} - {2}",
																										rec.Type, rec.SubType, rec.SampleData));
							}
							break;
						case 0x9b:
							 s = "";	
							break;
						case 0x9c:
							switch (rec.SubType)
							{
								// stavIO
								case 0x00:
								case 0x01:
								case 0x02:
								case 0x04:
								case 0x05:
								case 0x06:
								case 0x09:
								case 0x0a:
								case 0x0b:
									s = "";
									break;
								case 0x03:
								case 0x07:
								case 0x08:
								case 0x0c:
									s = "s";
									break;
								case 0x0d:
									s = "sss";
									break;
								case 0x0e:
								case 0x0f:
									s = "ss";
									break;
								default:
									throw new Exception(string.Format("Neznámý podtyp terminálové zprávy: {0},{1} - {2}",
																										rec.Type, rec.SubType, rec.SampleData));
							}
							break;
						case 0x9d:
							 s = "";	
							break;
						case 0x9e:
							switch (rec.SubType)
							{
								// focus
								case 0x00:
								case 0x01:
									s = "s";
									break;
								default:
									throw new Exception(string.Format("Neznámý podtyp terminálové zprávy: {0},{1} - {2}",
																										rec.Type, rec.SubType, rec.SampleData));
							}
							break;
						case 0x9f:
							 s = "";	
							break;
						case 0xa0:
							switch (rec.SubType)
							{
								// intevent
								case 0x00:
									s = "sss";
									break;
								case 0x01:
									s = "ssss";
									break;
								default:
									throw new Exception(string.Format("Neznámý podtyp terminálové zprávy: {0},{1} - {2}",
																										rec.Type, rec.SubType, rec.SampleData));
							}
							break;
						case 0xc8:
							switch (rec.SubType)
							{
								// reqconfirm
								case 0x01:
									s = "s";
									break;
								case 0x02:
									s = "ssssss";
									break;
								case 0x03:
									s = "";
									break;
								default:
									throw new Exception(string.Format("Neznámý podtyp terminálové zprávy: {0},{1} - {2}",
																										rec.Type, rec.SubType, rec.SampleData));
							}
							break;
						// Types without a case here, including 0x99, 0xa1 to 0xc7 and anything
						// above 0xc8, are logged the same way.
						default:
							throw new Exception(string.Format("Neznámý typ terminálové zprávy: {0} - {1}",
																								rec.Type, rec.SampleData));
					}
				}
				catch(Exception ex)
				{
					// Only the mask lookup is guarded here; a failure while reading parameters
					// goes to the outer catch and returns false.
					m_Log.WriteLine(string.Format("Error -> {0}", ex.Message));
				}

				int lngLen;
				// The Params index equals the mask position, so the longest masks (six characters)
				// need at least six slots in rec.Params.
				for (n = 0; n < s.Length; n++)
				{
					switch (s[n])
					{
						case 's':
							lngLen = GetByte(data, ref i);
							// A zero-length string consumes only its length byte and leaves
							// Params[n] as it was.
							if (lngLen > 0)
								rec.Params[n] = GetString(data, ref i, lngLen);
							break;
						case 'b':
							rec.Params[n] = GetByte(data, ref i).ToString();
							break;
						case 'w':
							rec.Params[n] = GetUShort(data, ref i).ToString();
							break;
						case 'd':
							rec.Params[n] = GetUInt(data, ref i).ToString();
							break;
						case 'c':
						// No mask in the table uses c; any character other than s, b, w or d is
						// logged and reads nothing from data.
						default:
							m_Log.WriteLine(string.Format("Error -> Neznámá maska {0}", s));
							break;
					}
				}

				return boResult;
			}
			catch
			{
				return false;
			}
		}
		
		/// <summary>
		/// Reads type, counter and a byte count, copies that many raw bytes, then a 16-bit duration
		/// after them. Example: Count 12 copies 12 bytes and reads Duration from the 2 bytes that
		/// follow; Count 0 gives an empty array.
		/// </summary>
		public override bool DecodeDRTab1D(DRTab1D rec, SampleInfo si, RecordHeader rh, byte[] data, ref int i)
		{
			bool boResult = true;
			try
			{
				// hlavička
				rec.SampleSource = si.Source;
				rec.IdCar = si.IdCar;
				rec.SampleTime = rh.Time;
				if (rh.Time == DateTime.MinValue)
					boResult = false;
				rec.SampleData = rh.DataHex;

				rec.Type = GetByte(data, ref i);
				rec.Counter = GetByte(data, ref i);
				rec.Count = GetByte(data, ref i);
				
				rec.Data = new byte[rec.Count];
				Buffer.BlockCopy(data, i, rec.Data, 0, rec.Count);
				i += (int) rec.Count;
				
				rec.Duration = GetUShort(data, ref i);

				return boResult;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// The table size is Columns times Rows bytes, taken right after the two dimension bytes.
		/// Example: 8 columns and 10 rows copy 80 bytes; either dimension 0 gives an empty table.
		/// </summary>
		public override bool DecodeDRTab2D(DRTab2D rec, SampleInfo si, RecordHeader rh, byte[] data, ref int i)
		{
			bool boResult = true;
			try
			{
				// hlavička
				rec.SampleSource = si.Source;
				rec.IdCar = si.IdCar;
				rec.SampleTime = rh.Time;
				if (rh.Time == DateTime.MinValue)
					boResult = false;
				rec.SampleData = rh.DataHex;

				rec.Type = GetByte(data, ref i);
				rec.Counter = GetByte(data, ref i);

				rec.Columns = GetByte(data, ref i);
				rec.Rows = GetByte(data, ref i);

				int n = rec.Columns * rec.Rows;
				rec.Data = new byte[n];
				Buffer.BlockCopy(data, i, rec.Data, 0, n);
				i += (int) n;
				return boResult;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Both strings have fixed widths, 19 characters then 10, so these reads consume 29 bytes
		/// of body.
		/// </summary>
		public override bool DecodeDRCarInfo(DRCarInfo rec, SampleInfo si, RecordHeader rh, byte[] data, ref int i)
		{
			bool boResult = true;
			try
			{
				// hlavička
				rec.SampleSource = si.Source;
				rec.IdCar = si.IdCar;
				rec.SampleTime = rh.Time;
				if (rh.Time == DateTime.MinValue)
					boResult = false;
				rec.SampleData = rh.DataHex;

				rec.Vin = GetString(data, ref i, 19);
				rec.Spz = GetString(data, ref i, 10);

				return boResult;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Writes the basic block from offset 2: a mode byte, four 16-bit periods, four flag bytes,
		/// a GPRS flag byte, the two item masks, a signed UTC offset, then a 64-byte access string
		/// field and a 160-byte message field. From 2 the fixed part ends at 23, the access field
		/// at 87 and the message field at 247, where EncodeMJConfig starts the alarm block.
		/// </summary>
		private void EncodeBasicCfg(ref byte[] Data, ref int Pos, BBParams bbp)
		{
			SetByte(Data, ref Pos, Convert.ToByte(bbp.Find("MODE").EditValue));
			SetUShort(Data, ref Pos, Convert.ToUInt16(bbp.Find("SLEEP_DELAY").EditValue));
			SetUShort(Data, ref Pos, Convert.ToUInt16(bbp.Find("SAVE_DATA_PERIOD_ON").EditValue));
			SetUShort(Data, ref Pos, Convert.ToUInt16(bbp.Find("SAVE_DATA_PERIOD_OFF").EditValue));
			SetUShort(Data, ref Pos, Convert.ToUInt16(bbp.Find("autosend_delay").EditValue));
			SetByte(Data, ref Pos, Convert.ToByte(bbp.Find("BIN_IN_XOR").EditValue));
			SetByte(Data, ref Pos, Convert.ToByte(bbp.Find("FUEL_FLAGS").EditValue));
			SetByte(Data, ref Pos, Convert.ToByte(bbp.Find("MOTOR_FLAGS").EditValue));
			SetByte(Data, ref Pos, Convert.ToByte(bbp.Find("BYTE_CIDLO").EditValue));
			// Two option values, expected as 0 or 1, are packed into bits 5 and 6: both on gives
			// 32 + 64 = 96.
			byte by_tmp = (byte)((byte)(32 * Convert.ToByte(bbp.Find("GPRS_NAT_STILL_ALIVE").EditValue)) + (byte)(64 * Convert.ToByte(bbp.Find("GPRS_SMS_TUNNELING").EditValue)));
			SetByte(Data, ref Pos, by_tmp);
			SetUShort(Data, ref Pos, Convert.ToUInt16(bbp.Find("ITEM_CFG_HI").EditValue));
			// High mask first, in the same order DecodeDRBase reads ItemsCfgHi and ItemsCfg.
			SetUInt(Data, ref Pos, Convert.ToUInt32(bbp.Find("ITEM_CFG").EditValue));
			SetSByte(Data, ref Pos, Convert.ToSByte(bbp.Find("UTC2LOC").EditValue));
			// Access point, user and password are joined with | and blank parts are dropped:
			// access point apn with user usr and no password becomes apn|usr.
			string tmpStr = bbp.Find("GPRS_APN").EditValue.Trim();
			String pom = bbp.Find("GPRS_APN_USER").EditValue;
			if (pom != null)
			{
				if (pom.Trim().Length > 0)
					tmpStr += "|" + pom.Trim();
			}
			pom = bbp.Find("GPRS_APN_PASSWORD").EditValue;
			if (pom != null)
			{
				if (pom.Trim().Length > 0)
					tmpStr += "|" + pom.Trim();
			}
			// SetStringManual writes at Pos without moving it, so each string field gets its fixed
			// width by advancing Pos by hand.
			SetStringManual(Data, Pos, tmpStr);
			Pos += 64;
			SetStringManual(Data, Pos, bbp.Find("MSG_TEXT").EditValue);
			Pos += 160;
		}

		/// <summary>
		/// Writes a count byte and then 5 bytes for each of up to 24 alarms whose ACTIVE value is
		/// 1: masked input value, mask, time and two zero bytes. From 247 the full 24 entries end
		/// at 247 + 1 + 120 = 368, where the phone block begins. The count comes from
		/// AlarmsBinaryActiveCount, while the entries come from the ACTIVE check below.
		/// </summary>
		private void EncodeBinAlarms(ref byte[] Data, ref int Pos, BBParams bbp)
		{
        	SetByte(Data, ref Pos, bbp.AlarmsBinaryActiveCount());
			
        	for (int n = 1; n < 25; n++)
			{
				string strControlValue = bbp.Find("ALARMS_BINARY", "ACTIVE", n).RealValue;
				// An alarm without an ACTIVE value, or with one other than 1, writes nothing.
				if ((strControlValue != null) && (Convert.ToByte(strControlValue) == 1))
				{
					// mask
					byte by_tmp = Convert.ToByte(bbp.Find("ALARMS_BINARY", "BIN_IN_MASK", n).RealValue);
					// binary value
					SetByte(Data, ref Pos,  (byte)(Convert.ToByte(bbp.Find("ALARMS_BINARY", "BIN_IN_VALUES", n).RealValue) & by_tmp));

					// The value byte above was ANDed with this mask, so bits outside the mask go
					// out as 0: value 0x0F with mask 0x05 is sent as 0x05.
					SetByte(Data, ref Pos, by_tmp);
					SetByte(Data, ref Pos, Convert.ToByte(bbp.Find("ALARMS_BINARY", "BIN_IN_TIME", n).RealValue));
					// The last two bytes of each entry are written as zero.
					SetByte(Data, ref Pos, 0);
					SetByte(Data, ref Pos, 0);
				}
			}
		}

		/// <summary>
		/// Writes 15 entries of 18 bytes each: a 16-byte number field, a flags byte and a daily SMS
		/// byte. From 368 this ends at 638; bytes 638 to 655 stay zero because the image is newly
		/// allocated and the IP block starts at 656.
		/// </summary>
		private void EncodePhoneNumbers(ref byte[] Data, ref int Pos, BBParams bbp)
		{
			{
				String s;
				for (int i = 0; i < 15; i++) 
				{
					SetStringManual(Data, Pos, bbp.Find("PHONE_NUMBER", i).EditValue);
					Pos += 16;
					s = bbp.Find("PHONE_FLAGS", i).EditValue;
					// An empty flags value is sent as 0 instead of failing the byte conversion.
					if (s.Length == 0)
						s = "0";
					SetByte(Data, ref Pos, Convert.ToByte(s));
					SetByte(Data, ref Pos, Convert.ToByte(bbp.Find("DAY_SMS", i).EditValue));
				}
			}
		}

		/// <summary>
		/// Writes 8 entries of 7 bytes: the four address bytes from GetIP in index order, a 16-bit
		/// port and a flags byte. From 656 this ends at exactly 712, the start of the network
		/// block.
		/// </summary>
		private void EncodeIPAddresses(ref byte[] Data, ref int Pos, BBParams bbp)
		{
			{
				byte[] b = new byte[4];
				for (int i = 0; i < 8; i++) 
				{
					b = GetIP(bbp.Find("IP_ADDRESS", i).EditValue);
					SetByte(Data, ref Pos, b[0]);
					SetByte(Data, ref Pos, b[1]);
					SetByte(Data, ref Pos, b[2]);
					SetByte(Data, ref Pos, b[3]);
					SetUShort(Data, ref Pos, Convert.ToUInt16(bbp.Find("IP_PORT", i).EditValue));
					SetByte(Data, ref Pos, Convert.ToByte(bbp.Find("IP_FLAGS", i).EditValue));
				}
			}
		}
		
		/// <summary>
		/// Fills two areas from 712: a roaming table of 17 three-byte slots filled from the
		/// GPRS_GetRoamingCfg procedure and, after it at 763, a GPRS time block whose layout
		/// depends on GPRS_TYPE. Every write uses an absolute offset from these bases, so Pos on
		/// return is not an end position and EncodeMJConfig sets Pos again before the next block.
		/// </summary>
		private void EncodeGSMNetworks(ref byte[] Data, ref int Pos, BBParams bbp)
		{
			ETSQLClass s_SQL = new ETSQLClass();
			ETDataReader dtrReader;
			string strSP;

			int posNetworkBase = 0;
			byte byNetworksCount = 0;
			strSP = string.Format("exec etuser.GPRS_GetRoamingCfg @id_mj = {0}", bbp.IdMJ);
			dtrReader = s_SQL.GetDr(m_DBCP, strSP, ProcType.OutputTable);
			
			posNetworkBase = Pos;
			byNetworksCount = 0;
			while (dtrReader.Read()) 
			{
				// Row n goes to base + 3n: a 16-bit country code, then the roaming byte at base +
				// 3n + 2. Example: the third row (n = 2) fills 718 to 720.
				Pos = posNetworkBase + byNetworksCount * 3;
				SetUShort(Data, ref Pos, Convert.ToUInt16((dtrReader.GetInt32("country_code"))));
				Pos = posNetworkBase + byNetworksCount * 3 + 2;
				SetByte(Data, ref Pos, Convert.ToByte((dtrReader.GetInt32("roaming"))));
				byNetworksCount++;
			}

			// The table gets a fixed 17 slots (51 bytes) whatever the row count, so the time block
			// starts at 712 + 51 = 763.
			posNetworkBase = posNetworkBase + 17 * 3;   // napevno

			switch (Convert.ToByte(bbp.Find("GPRS_TYPE").EditValue))	
			{
				// Type 1: up to six times chosen by bits 0 to 5 of GPRS_TIME_MASK are packed as
				// 16-bit values from base + 13 (776), with their count at base + 12 (775).
				// Example: mask 0x05 writes GPRS_TIME 0 at 776 and GPRS_TIME 2 at 778 with count
				// 2; six times end at 788, where the statistic block starts.
				case 1:
					// The counter is reused for the chosen times; the roaming row count is not
					// needed after the table.
					byNetworksCount = 0;
					byte tmp = 1;
					for (int i = 0; i < 6; i++)
					{
						if ((Convert.ToByte(bbp.Find("GPRS_TIME_MASK").EditValue) & tmp) == tmp)
						{
							Pos = posNetworkBase + 13 + byNetworksCount * 2;
							SetUShort(Data, ref Pos, Convert.ToUInt16(bbp.Find("GPRS_TIME", i).EditValue));
							byNetworksCount++;
						}
						tmp *= 2;
					}
					Pos = posNetworkBase + 12;
					SetByte(Data, ref Pos, byNetworksCount);
					break;
				// Type 2: a 16-bit length at the block base, a count of 1 at base + 12 and one
				// start time at base + 13. Other GPRS_TYPE values leave the time block zero.
				case 2:
					Pos = posNetworkBase;
					SetUShort(Data, ref Pos, Convert.ToUInt16(bbp.Find("GPRS_TIME_LENGTH").EditValue));
					Pos = posNetworkBase +12;
					SetByte(Data, ref Pos, 1);
					Pos = posNetworkBase + 13;
					SetUShort(Data, ref Pos, Convert.ToUInt16(bbp.Find("GPRS_TIME_FROM").EditValue));
					break;
			}
		}

		/// <summary>
		/// Writes five 16-bit limits, then twelve single-byte thresholds: 10 + 12 = 22 bytes, so
		/// from 788 it ends at 810, where the 2D table block starts.
		/// </summary>
		private void EncodeStatistic(ref byte[] Data, ref int Pos, BBParams bbp)
		{
			SetUShort(Data, ref Pos, Convert.ToUInt16(bbp.Find("DriveQ_SaveInterval").EditValue));	
			SetUShort(Data, ref Pos, Convert.ToUInt16(bbp.Find("DriveQ_EconomicRevolutionsMin").EditValue));	
			SetUShort(Data, ref Pos, Convert.ToUInt16(bbp.Find("DriveQ_EconomicRevolutionsMax").EditValue));	
			SetUShort(Data, ref Pos, Convert.ToUInt16(bbp.Find("DriveQ_MaxSpeed").EditValue));	
			SetUShort(Data, ref Pos, Convert.ToUInt16(bbp.Find("DriveQ_MaxRevolutions").EditValue));	
			SetByte(Data, ref Pos, Convert.ToByte(bbp.Find("DriveQ_MaxGear").EditValue));
			SetByte(Data, ref Pos, Convert.ToByte(bbp.Find("Brake_detect_interval_lo").EditValue));
			SetByte(Data, ref Pos, Convert.ToByte(bbp.Find("Brake_detect_interval_hi").EditValue));
			SetByte(Data, ref Pos, Convert.ToByte(bbp.Find("Accelerator_detect_interval_lo").EditValue));
			SetByte(Data, ref Pos, Convert.ToByte(bbp.Find("Accelerator_detect_interval_hi").EditValue));
			SetByte(Data, ref Pos, Convert.ToByte(bbp.Find("CRITICAL_BRAKING_SPEED").EditValue));
			SetByte(Data, ref Pos, Convert.ToByte(bbp.Find("CRITICAL_BRAKING_TIME").EditValue));
			SetByte(Data, ref Pos, Convert.ToByte(bbp.Find("ACCELERATOR_BOUND_1").EditValue));
			SetByte(Data, ref Pos, Convert.ToByte(bbp.Find("ACCELERATOR_BOUND_2").EditValue));
			SetByte(Data, ref Pos, Convert.ToByte(bbp.Find("ACCELERATOR_BOUND_3").EditValue));
			SetByte(Data, ref Pos, Convert.ToByte(bbp.Find("Speed_stability_constant").EditValue));
			SetByte(Data, ref Pos, Convert.ToByte(bbp.Find("Engine_thrust_min").EditValue));
		}

		/// <summary>
		/// Rows, columns and two 16-bit revolution values: 6 bytes, from 810 to 816.
		/// </summary>
		private void EncodeTab2d(ref byte[] Data, ref int Pos, BBParams bbp)
		{
			SetByte(Data, ref Pos, Convert.ToByte(bbp.Find("Tab2d_rows").EditValue));
			SetByte(Data, ref Pos, Convert.ToByte(bbp.Find("Tab2d_columns").EditValue));
			SetUShort(Data, ref Pos, Convert.ToUInt16(bbp.Find("Tab2d_revolutions_begin").EditValue));
			SetUShort(Data, ref Pos, Convert.ToUInt16(bbp.Find("Tab2d_revolutions_step").EditValue));
		}

		/// <summary>
		/// Three pairs of an item byte and a 16-bit interval: 9 bytes, from 816 to 825. Bytes 825
		/// to 864 stay zero ahead of the checksum.
		/// </summary>
		private void EncodeTab1d(ref byte[] Data, ref int Pos, BBParams bbp)
		{
			SetByte(Data, ref Pos, Convert.ToByte(bbp.Find("Tab1d_item_accelerator").EditValue));
			SetUShort(Data, ref Pos, Convert.ToUInt16(bbp.Find("Tab1d_interval_accelerator").EditValue));	
			SetByte(Data, ref Pos, Convert.ToByte(bbp.Find("Tab1d_item_brake").EditValue));
			SetUShort(Data, ref Pos, Convert.ToUInt16(bbp.Find("Tab1d_interval_brake").EditValue));
			SetByte(Data, ref Pos, Convert.ToByte(bbp.Find("Tab1d_item_slowdown").EditValue));
			SetUShort(Data, ref Pos, Convert.ToUInt16(bbp.Find("Tab1d_interval_slowdown").EditValue));
		}

		/// <summary>
		/// Builds the configuration image. Each section is placed at a fixed absolute offset (2,
		/// 247, 368, 656, 712, 788, 810, 816), so a section that writes less than its space leaves
		/// zeros instead of shifting later sections. The checksum is computed last, over bytes 0 to
		/// 864, so any change to the image must happen before it. Any exception from a parameter
		/// conversion or the database is logged and returns false.
		/// </summary>
		public override bool EncodeMJConfig(ref byte[] Data, BBParams bbp)
		{
			int Pos = 0;
			try
			{
				// A new array means every byte that no section writes is zero.
				Data = new byte[m_MJConfigDataLength];

                SetByte(Data, ref Pos, m_ProtocolMajor);
                SetByte(Data, ref Pos, m_ProtocolMinor);

				Pos = 2;
				EncodeBasicCfg(ref Data, ref Pos, bbp);

				Pos = 247;
				EncodeBinAlarms(ref Data, ref Pos, bbp);

				Pos = 368;
				EncodePhoneNumbers(ref Data, ref Pos, bbp);

				Pos = 656;
				EncodeIPAddresses(ref Data, ref Pos, bbp);

				Pos = 712;
				EncodeGSMNetworks(ref Data, ref Pos, bbp);

				Pos = 788;
				EncodeStatistic(ref Data, ref Pos, bbp);

				Pos = 810;
				EncodeTab2d(ref Data, ref Pos, bbp);

				Pos = 816;
				EncodeTab1d(ref Data, ref Pos, bbp);

				// The checksum covers the version bytes and all sections, every byte before its
				// own 4-byte slot.
				MyAdler32 oAdler = new MyAdler32();
				byte[] cmp = new byte[m_MJConfigDataLength - 4];
				Buffer.BlockCopy(Data, 0, cmp, 0, cmp.Length);
				byte[] b;
				b = oAdler.Radim(cmp);

				// The checksum fills the last 4 bytes, 865 + 4 = 869, in the order Radim returns
				// them.
				Pos = 865;
				SetByte(Data, ref Pos, b[0]);
				SetByte(Data, ref Pos, b[1]);
				SetByte(Data, ref Pos, b[2]);
				SetByte(Data, ref Pos, b[3]);
				return true;
			}
			catch(Exception ex)
			{
				m_Log.WriteLineError("EncodeMJConfig: " + ex.Message);	
				return false;
			}
		}

		/// <summary>
		/// Builds an order message from a header procedure and a points procedure in a scratch
		/// buffer of maxArrayLength, then copies out the used part. Layout: a 16-bit length
		/// placeholder, a reserved byte, the short order id, M or N, a point-count placeholder at
		/// offset 5, the header strings, then one block per point. Both placeholders are filled
		/// after the points are counted. A header with no rows throws and returns false; no point
		/// rows only logs a warning and gives a count of 0.
		/// </summary>
		public override bool EncodePrytanisOrder(ref byte[] Data, int IdOrder)
		{
			ETSQLClass s_SQL = new ETSQLClass();
			ETDataReader dtrReader;
			string strSP;
			byte[] Array = new byte[maxArrayLength];

			try
			{
				strSP = string.Format("exec etuser.Prytanis_GetOrderHeader @id_order = {0}", IdOrder);
				dtrReader = s_SQL.GetDr(m_DBCP, strSP, ProcType.OutputTable);
				if (!dtrReader.HasRows)
					throw new Exception("volání sp " + strSP + " nevrátilo žádná data");
				int wBase = 0;
				int pos = 0;
				int wPointsCount;
				while (dtrReader.Read())
				{
					SetUShort(Array, ref pos, 0);
					SetByte(Array, ref pos, 0);    // reserved
					SetByte(Array, ref pos, (byte)dtrReader.GetInt32("ORDER_SHORT"));
					// M is written when TELEPHONE has any non-blank text, otherwise N.
					if (dtrReader.GetString("TELEPHONE").Trim().Length > 0)
						SetByte(Array, ref pos, Convert.ToByte('M'));
					else
						SetByte(Array,ref pos,  Convert.ToByte('N'));
					// Remembers where the point count goes; with several header rows only the last
					// row's slot is filled.
					wBase = pos;
					SetByte(Array, ref pos, 0);    // reserved
					SetString(Array, ref pos, dtrReader.GetString("ORDER_NO"));
					SetString(Array, ref pos, dtrReader.GetString("ORDER_TERM"));
					SetString(Array, ref pos, dtrReader.GetString("TELEPHONE").Replace("+", ""));
					SetString(Array, ref pos, dtrReader.GetString("MODEM_PHONE").Replace("+", ""));
					SetString(Array, ref pos, dtrReader.GetString("OPERATOR"));
					SetString(Array, ref pos, dtrReader.GetString("COMMODITY"));
					SetString(Array, ref pos, dtrReader.GetString("CODE"));
					SetString(Array, ref pos, dtrReader.GetString("WORK_ORDER"));
				}
				dtrReader.Close();

				strSP = string.Format("exec etuser.Prytanis_GetOrderPoints @id_order = {0}", IdOrder);
				dtrReader = s_SQL.GetDr(m_DBCP, strSP, ProcType.OutputTable);
				if (!dtrReader.HasRows)
					m_Log.WriteLine("Warning -> volání sp " + strSP + " nevrátilo žádná data");

				wPointsCount = 0;
				while (dtrReader.Read())
				{
					SetByte(Array, ref pos, (byte)dtrReader.GetInt32("SEQUENCE"));
					SetUInt(Array, ref pos, Convert.ToUInt32(dtrReader.GetInt32("ID_POINT")));
					SetUInt(Array, ref pos, GetTimeMJ(dtrReader.GetDateTime("POINT_TIME")));
					SetUInt(Array, ref pos, GetTimeMJ(dtrReader.GetDateTime("ERR_TIME")));

					// Degrees are scaled to ten-thousandths of a minute, the reverse of
					// DecodeDRBase: 14.5 becomes 8700000. Here X is written before Y.
					SetUInt(Array, ref pos, (uint)(dtrReader.GetDouble("GPS_X_MIN") * 60 * 10000));
					SetUInt(Array, ref pos, (uint)(dtrReader.GetDouble("GPS_Y_MIN") * 60 * 10000));
					SetUInt(Array, ref pos, (uint)(dtrReader.GetDouble("GPS_X_MAX") * 60 * 10000));
					SetUInt(Array, ref pos, (uint)(dtrReader.GetDouble("GPS_Y_MAX") * 60 * 10000));
					// Only the first character of TYPE and ALARM is sent, as its byte value; an
					// empty string gives 0.
					byte by_tmp = dtrReader.GetString("TYPE").Length > 0 ? Convert.ToByte(dtrReader.GetString("TYPE")[0]) : (byte)0;
					SetByte(Array, ref pos, by_tmp);
					by_tmp = dtrReader.GetString("ALARM").Length > 0 ? Convert.ToByte(dtrReader.GetString("ALARM")[0]) : (byte)0;
					SetByte(Array, ref pos, by_tmp);
					SetString(Array, ref pos, dtrReader.GetString("NAME"));
					SetString(Array, ref pos, dtrReader.GetString("NOTICE"));

					wPointsCount = wPointsCount + 1;
				}
				dtrReader.Close();

				// wCount is the number of bytes used. The stored length leaves out the 2-byte
				// length field: 120 used bytes store 118, and Data is 120 bytes long. This format
				// has no checksum.
				ushort wCount = (ushort)pos;
				pos = wBase;
				// The count is cast to a byte, so it holds the number of points modulo 256.
				SetByte(Array, ref pos, (byte)wPointsCount);

				pos = 0;
				SetUShort(Array, ref pos, (ushort)(wCount - 2));
				
				Data = new byte[wCount];
				System.Buffer.BlockCopy(Array, 0, Data, 0, wCount);
				return true;
			}
			catch(Exception ex)
			{
				m_Log.WriteLineError("EncodePrytanisOrder: " + ex.Message);	
				return false;
			}
		}

		/// <summary>
		/// Same two-procedure build as EncodePrytanisOrder, with an order version byte at offset 4,
		/// the M or N byte at 5 and the point count at 6. ORDER_TERM is read as an integer and sent
		/// as its decimal text. The M or N test uses the untrimmed TELEPHONE length, so text made
		/// only of spaces gives M. The length field again leaves itself out and no checksum is
		/// added.
		/// </summary>
		public override bool EncodePrytanisOrder2(ref byte[] Data, int IdOrder)
		{
			ETSQLClass s_SQL = new ETSQLClass();
			ETDataReader dtrReader;
			string strSP;
			byte[] Array = new byte[maxArrayLength];

			try
			{
				strSP = string.Format("exec etuser.Prytanis_GetOrderHeader @id_order = {0}", IdOrder);
				dtrReader = s_SQL.GetDr(m_DBCP, strSP, ProcType.OutputTable);
				if (!dtrReader.HasRows)
					throw new Exception("volání sp " + strSP + " nevrátilo žádná data");
				int wBase = 0;
				int pos = 0;
				while (dtrReader.Read())
				{
					SetUShort(Array, ref pos, 0);
					SetByte(Array, ref pos, 0);    // reserved
					SetByte(Array, ref pos, (byte)dtrReader.GetInt32("ORDER_SHORT"));
					SetByte(Array, ref pos, (byte)dtrReader.GetInt32("ORDER_VERSION"));
					if (dtrReader.GetString("TELEPHONE").Length > 0)
						SetByte(Array, ref pos, Convert.ToByte('M'));
					else
						SetByte(Array, ref pos, Convert.ToByte('N'));
					wBase = pos;
					SetByte(Array, ref pos, 0);    // reserved
					SetString(Array, ref pos, dtrReader.GetString("ORDER_NO"));
					SetString(Array, ref pos, dtrReader.GetInt32("ORDER_TERM").ToString());
					SetString(Array, ref pos, dtrReader.GetString("TELEPHONE").Replace("+", ""));
					SetString(Array, ref pos, dtrReader.GetString("MODEM_PHONE").Replace("+", ""));
					SetString(Array, ref pos, dtrReader.GetString("OPERATOR"));
					SetString(Array, ref pos, dtrReader.GetString("COMMODITY"));
					SetString(Array, ref pos, dtrReader.GetString("CODE"));
					SetString(Array, ref pos, dtrReader.GetString("WORK_ORDER"));
				}
				dtrReader.Close();

				strSP = string.Format("exec etuser.Prytanis_GetOrderPoints @id_order = {0}", IdOrder);
				dtrReader = s_SQL.GetDr(m_DBCP, strSP, ProcType.OutputTable);
				if (!dtrReader.HasRows)
					m_Log.WriteLine("Warning -> volání sp " + strSP + " nevrátilo žádná data");

				// The byte counter wraps after 255 points.
				byte byPointsCount = 0;
				while (dtrReader.Read())
				{
					SetByte(Array, ref pos, (byte)dtrReader.GetInt32("SEQUENCE"));
					SetUInt(Array, ref pos, Convert.ToUInt32(dtrReader.GetInt32("ID_POINT")));
					SetUInt(Array, ref pos, GetTimeMJ(dtrReader.GetDateTime("POINT_TIME")));
					SetUInt(Array, ref pos, GetTimeMJ(dtrReader.GetDateTime("ERR_TIME")));

					SetUInt(Array, ref pos, (uint)(dtrReader.GetDouble("GPS_X_MIN") * 60 * 10000));
					SetUInt(Array, ref pos, (uint)(dtrReader.GetDouble("GPS_Y_MIN") * 60 * 10000));
					SetUInt(Array, ref pos, (uint)(dtrReader.GetDouble("GPS_X_MAX") * 60 * 10000));
					SetUInt(Array, ref pos, (uint)(dtrReader.GetDouble("GPS_Y_MAX") * 60 * 10000));
					byte by_tmp = dtrReader.GetString("TYPE").Length > 0 ? Convert.ToByte(dtrReader.GetString("TYPE")[0]) : (byte)0;
					SetByte(Array, ref pos, by_tmp);
					by_tmp = dtrReader.GetString("ALARM").Length > 0 ? Convert.ToByte(dtrReader.GetString("ALARM")[0]) : (byte)0;
					SetByte(Array, ref pos, by_tmp);
					SetString(Array, ref pos, dtrReader.GetString("NAME"));
					SetString(Array, ref pos, dtrReader.GetString("NOTICE"));
					byPointsCount++;
				}
				dtrReader.Close();

				ushort wCount = (ushort)pos;
				
				pos = wBase;
				SetByte(Array, ref pos, byPointsCount);

				pos = 0;
				SetUShort(Array, ref pos, (ushort)(wCount - 2));
				
				Data = new byte[wCount];
				System.Buffer.BlockCopy(Array, 0, Data, 0, wCount);
				return true;
			}
			catch(Exception ex)
			{
				m_Log.WriteLineError("EncodePrytanisOrder2: " + ex.Message);	
				return false;
			}
		}

		/// <summary>
		/// Builds an order from Order_GetHead and Order_GetBody: a length field, a reserved byte,
		/// ORDER_SHORT, NEG_ORDER_SHORT and FLAGS, the point count at offset 6, header strings and
		/// values, then one block per point. Unlike EncodePrytanisOrder and EncodePrytanisOrder2,
		/// the stored length counts the whole content including the length field itself, and a
		/// 16-bit CRC of that content is appended.
		/// </summary>
		public override bool EncodeNorisOrder2(ref byte[] Data, int IdOrder)
		{
			ETSQLClass cmSQL = new ETSQLClass();
			ETDataReader dtrReader;
			string strSP;
			byte[] Array = new byte[maxArrayLength];

			try
			{
				strSP = string.Format("exec etuser.Order_GetHead @id_order = {0}", IdOrder);
				dtrReader = cmSQL.GetDr(m_DBCP, strSP, ProcType.OutputTable);
				if (!dtrReader.HasRows)
					throw new Exception("volání sp " + strSP + " nevrátilo žádná data");
				int pos = 0;
				int wBase = 0;
				byte byPointCount;
				ushort wLen;
				uint crc;
				while (dtrReader.Read())
				{
					SetUShort(Array, ref pos, 0);       // u noris length
					SetByte(Array, ref pos, 0);        // reserved
					SetByte(Array, ref pos, dtrReader.GetByte("ORDER_SHORT"));
					SetByte(Array, ref pos, dtrReader.GetByte("NEG_ORDER_SHORT"));
					SetByte(Array, ref pos, dtrReader.GetByte("FLAGS"));
					wBase = pos;
					SetByte(Array, ref pos, 0);        // reserved
					SetString(Array, ref pos, dtrReader.GetString("ORDER_NO"));
					SetString(Array, ref pos, dtrReader.GetString("ORDER_TERM"));
					SetString(Array, ref pos, dtrReader.GetString("MODEM_PHONE").Replace("+", ""));
					SetString(Array, ref pos, dtrReader.GetString("DISPATCHER"));
					SetString(Array, ref pos, dtrReader.GetString("NOTE"));
					SetString(Array, ref pos, dtrReader.GetString("DRIVER1"));
					SetString(Array, ref pos, dtrReader.GetString("DRIVER2"));
					// The cast keeps only the low 16 bits of WEIGHT.
					SetUShort(Array, ref pos, (ushort)dtrReader.GetInt32("WEIGHT"));
					SetString(Array, ref pos, dtrReader.GetString("ZP"));
					SetString(Array, ref pos, dtrReader.GetString("TRAILER"));
					SetString(Array, ref pos, dtrReader.GetString("PLANNED_KM"));
				}
				dtrReader.Close();

				strSP = string.Format("exec etuser.Order_GetBody @id_order = {0}", IdOrder);
				dtrReader = cmSQL.GetDr(m_DBCP, strSP, ProcType.OutputTable);
				if (!dtrReader.HasRows)
					m_Log.WriteLineWarning("volání sp " + strSP + " nevrátilo žádná data");

				byPointCount = 0;
				while (dtrReader.Read())
				{
					SetByte(Array, ref pos, (byte)dtrReader.GetInt32("SEQUENCE"));
					SetUInt(Array, ref pos, (uint)dtrReader.GetInt32("ID_POINT"));
					SetUInt(Array, ref pos, GetTimeMJ(dtrReader.GetDateTime("POINT_TIME")));
					SetUInt(Array, ref pos, GetTimeMJ(dtrReader.GetDateTime("ERR_TIME")));

					SetUInt(Array, ref pos, (uint)(dtrReader.GetDouble("GPS_X_MIN") * 60 * 10000));
					SetUInt(Array, ref pos, (uint)(dtrReader.GetDouble("GPS_Y_MIN") * 60 * 10000));
					SetUInt(Array, ref pos, (uint)(dtrReader.GetDouble("GPS_X_MAX") * 60 * 10000));
					SetUInt(Array, ref pos, (uint)(dtrReader.GetDouble("GPS_Y_MAX") * 60 * 10000));

					byte by_tmp = dtrReader.GetString("TYPE").Length > 0 ? Convert.ToByte(dtrReader.GetString("TYPE")[0]) : (byte)0;
					SetByte(Array, ref pos, by_tmp);
					SetByte(Array, ref pos, dtrReader.GetByte("FLAG"));
					SetString(Array, ref pos, dtrReader.GetString("PLACE"));
					SetString(Array, ref pos, dtrReader.GetString("COMMODITY"));
					SetString(Array, ref pos, dtrReader.GetString("NOTE"));
					SetUShort(Array, ref pos, (ushort)dtrReader.GetInt32("WEIGHT"));
					SetString(Array, ref pos, dtrReader.GetString("IMPORTANT"));
					
					byPointCount++;
				}
				dtrReader.Close();

				// Order matters here: the length goes into bytes 0 and 1 before the CRC is
				// computed, so the CRC covers it. Example: 200 content bytes store 200, the CRC
				// goes to bytes 200 and 201, and Data is 202 bytes.
				wLen = (ushort)pos;
				pos = wBase;
				SetByte(Array, ref pos, byPointCount);
				
				pos = 0;
				SetUShort(Array, ref pos, wLen);
				// Only the low 16 bits of the returned value are stored.
				crc = Common.CRC16.TLBlockCRC(Array, wLen, 0);
				pos = wLen;
				SetUShort(Array, ref pos, (ushort)crc);

				Data = new byte[wLen + 2];
				System.Buffer.BlockCopy(Array, 0, Data, 0, wLen + 2);

				return true;
			}
			catch(Exception ex)
			{
				m_Log.WriteLineError("EncodeNorisOrder2: " + ex.Message);	
				return false;
			}
		}

		/// <summary>
		/// Same length and CRC framing as EncodeNorisOrder2, built from the same two procedures
		/// with a different field set. The header holds a PROTOCOL_VERSION string before the order
		/// id, version and flag bytes, so the point-count offset depends on that string's length
		/// and is kept in wBase rather than fixed. Each point carries a start and an end time and
		/// text fields for place, cargo and handling values.
		/// </summary>
		public override bool EncodeOrderTP1(ref byte[] Data, int IdOrder)
		{
			ETSQLClass s_SQL = new ETSQLClass();
			ETDataReader dtrReader;
			string strSP;
			byte[] Array = new byte[maxArrayLength];

			try
			{
				strSP = string.Format("exec etuser.Order_GetHead @id_order = {0}", IdOrder);
				dtrReader = s_SQL.GetDr(m_DBCP, strSP, ProcType.OutputTable);
				if (!dtrReader.HasRows)
					throw new Exception("volání sp " + strSP + " nevrátilo žádná data");
				int wBase = 0;
				int pos = 0;
				while (dtrReader.Read())
				{
					SetUShort(Array, ref pos, 0);
					SetByte(Array, ref pos, 0);
					SetString(Array, ref pos, dtrReader.GetString("PROTOCOL_VERSION"));
					SetByte(Array, ref pos, (byte)dtrReader.GetInt32("ORDER_SHORT"));
					SetByte(Array, ref pos, (byte)dtrReader.GetInt32("ORDER_VERSION"));
					// FLAG is sent as its first character, or N when it is empty; in the point
					// blocks an empty FLAG gives 0 instead.
					byte by_tmp = dtrReader.GetString("FLAG").Length > 0 ? Convert.ToByte(dtrReader.GetString("FLAG")[0]) : Convert.ToByte('N');
					SetByte(Array, ref pos, by_tmp);
					wBase = pos;
					SetByte(Array, ref pos, 0);
					SetString(Array, ref pos, dtrReader.GetString("ORDER_NO"));
					SetString(Array, ref pos, dtrReader.GetString("MODEM_PHONE").Replace("+", ""));
					SetString(Array, ref pos, dtrReader.GetString("DISPATCHER"));
					SetString(Array, ref pos, dtrReader.GetString("NOTE"));
				}
				dtrReader.Close();

				strSP = string.Format("exec etuser.Order_GetBody @id_order = {0}", IdOrder);
				dtrReader = s_SQL.GetDr(m_DBCP, strSP, ProcType.OutputTable);
				if (!dtrReader.HasRows)
					m_Log.WriteLine("Warning -> volání sp " + strSP + " nevrátilo žádná data");

				byte byPointsCount = 0;
				while (dtrReader.Read())
				{
					// Points use POSITION for the sequence byte and POINT_TIME_END as the second
					// time.
					SetByte(Array, ref pos, (byte)dtrReader.GetInt32("POSITION"));
					SetUInt(Array, ref pos, Convert.ToUInt32(dtrReader.GetInt32("ID_POINT")));
					SetUInt(Array, ref pos, GetTimeMJ(dtrReader.GetDateTime("POINT_TIME")));
					SetUInt(Array, ref pos, GetTimeMJ(dtrReader.GetDateTime("POINT_TIME_END")));

					SetUInt(Array, ref pos, (uint)(dtrReader.GetDouble("GPS_X_MIN") * 60 * 10000));
					SetUInt(Array, ref pos, (uint)(dtrReader.GetDouble("GPS_Y_MIN") * 60 * 10000));
					SetUInt(Array, ref pos, (uint)(dtrReader.GetDouble("GPS_X_MAX") * 60 * 10000));
					SetUInt(Array, ref pos, (uint)(dtrReader.GetDouble("GPS_Y_MAX") * 60 * 10000));

					byte by_tmp = dtrReader.GetString("TYPE").Length > 0 ? Convert.ToByte(dtrReader.GetString("TYPE")[0]) : (byte)0;
					SetByte(Array, ref pos, by_tmp);
					by_tmp = dtrReader.GetString("FLAG").Length > 0 ? Convert.ToByte(dtrReader.GetString("FLAG")[0]) : (byte)0;
					SetByte(Array, ref pos, by_tmp);
					SetString(Array, ref pos, dtrReader.GetString("PLACE"));
					SetString(Array, ref pos, dtrReader.GetString("NOTE"));
					SetString(Array, ref pos, dtrReader.GetString("CODE"));
					SetString(Array, ref pos, dtrReader.GetString("COMMODITY"));
					// Weight, volume and temperatures are sent as strings here, not as numbers.
					SetString(Array, ref pos, dtrReader.GetString("WEIGHT"));
					SetString(Array, ref pos, dtrReader.GetString("VOLUME"));
					SetString(Array, ref pos, dtrReader.GetString("TEMPERATURE1"));
					SetString(Array, ref pos, dtrReader.GetString("TEMPERATURE2"));
					SetString(Array, ref pos, dtrReader.GetString("CHANGE_PALLET"));
					SetString(Array, ref pos, dtrReader.GetString("ADR"));
					byPointsCount++;
				}
				dtrReader.Close();

				ushort wCount = (ushort)pos;
				
				pos = wBase;
				SetByte(Array, ref pos, byPointsCount);

				pos = 0;
				SetUShort(Array, ref pos, wCount);

				uint crc = Common.CRC16.TLBlockCRC(Array, wCount, 0);
				pos = wCount;
				SetUShort(Array, ref pos, (ushort)crc);
				
				Data = new byte[wCount + 2];
				System.Buffer.BlockCopy(Array, 0, Data, 0, wCount + 2);
				return true;
			}
			catch(Exception ex)
			{
				m_Log.WriteLineError("EncodeOrderTP1: " + ex.Message);	
				return false;
			}
		}

		/// <summary>
		/// Text SMS are only logged with their time and then mark the car as having communicated;
		/// nothing is decoded or saved.
		/// </summary>
		public override bool HandleIncomingSMSText(int IdCar, DateTime Time, string Phone, string Data)
		{
			try
			{
				m_Log.WriteLine(string.Format("-> {0:dd.MM.yyyy HH:mm:ss}  {1}", Time, Data));

				CarSetCommunication(IdCar);

				return true;
			}
			catch(Exception ex)
			{
				m_Log.WriteLineError("ProtocolAltalia29.HandleIncomingSMSText " + ex.Message);
				return false;
			}
		}

		/// <summary>
		/// Handles SMS from the terminal: bytes 0 and 1 give the protocol version, byte 2 the
		/// message id, and the id decides from which fixed offsets type, subtype, order id and
		/// parameters are taken. No branch reads byte 3. The result is saved as a terminal record
		/// with SampleSource 1 even for an unknown id, which only logs a warning and saves the
		/// header fields.
		/// </summary>
		public override bool HandleIncomingTerminalSMSBinary(UDP_OnePacket.Command_Info CI, DateTime Time, string Phone, byte[] Data, int Length)
		{
			int i = 0;
			int id_sms = 0;
			try
			{
				// The version must equal m_ProtocolNumber, the same check as for data records.
				int Version = new ProtocolVersion(Data[0], Data[1]).ProtocolNumber;
				if (Version != m_ProtocolNumber)
					throw new Exception("Chybná verze protokolu (" + Version.ToString() + ")");

				// hlavicka
				DRTerminal rec = new DRTerminal(m_DBCP, m_Log);

				rec.IdCar = CI.IdCar;
				rec.SampleTime = Time;
				rec.SampleProtocolNumber = m_ProtocolNumber;
				rec.SampleSource = 1;
				rec.SampleData = GetHexData(Data);

				id_sms = Data[2];
				switch (id_sms)
				{
					case 0x60: // typop
						rec.Type = 0x80;
						rec.SubType = 0;
						rec.IdOrderShort = Data[4];
						break;
					// Ids 0x61, 0x62 and 0x63 map to type 0x80 with subtypes 1, 2 and 5 and carry
					// one string: its length byte at offset 5, its characters from offset 6.
					case 0x61:
						rec.Type = 0x80;
						rec.SubType = 1;
						rec.IdOrderShort = Data[4];
						i = 5;
						rec.Params[0] = GetStringManual(Data, i + 1, Data[i]);
						i += Data[i];
						break;
					case 0x62:
						rec.Type = 0x80;
						rec.SubType = 2;
						rec.IdOrderShort = Data[4];
						i = 5;
						rec.Params[0] = GetStringManual(Data, i + 1, Data[i]);
						i += Data[i];
						break;
					case 0x63:
						rec.Type = 0x80;
						rec.SubType = 5;
						rec.IdOrderShort = Data[4];
						i = 5;
						rec.Params[0] = GetStringManual(Data, i + 1, Data[i]);
						i += Data[i];
						break;
					// Carries a 32-bit value and then a byte from offset 5, matching the db mask
					// that DecodeDRTerminalParams uses for type 0x91.
					case 0x64:
						rec.Type = 0x91;
						rec.SubType = 3;
						rec.IdOrderShort = Data[4];
						i = 5;
						rec.Params[0] = GetUInt(Data, ref i).ToString();
						rec.Params[1] = GetByte(Data, ref i).ToString();
						break;
					case 0x65:
						rec.Type = 0x80;
						// The subtype is 5 plus byte 5: a value of 3 gives subtype 8.
						rec.SubType = (byte)(5 + Data[5]);
						rec.IdOrderShort = Data[4];
						break;
					case 0x66: // nove formaty od terminaloveho FW verze 13
						// From this id on, type, order id and subtype sit at offsets 4, 5 and 6,
						// and parameters from offset 7 are read through the shared mask table.
						rec.Type = Data[4];
						rec.IdOrderShort = Data[5];
						rec.SubType = Data[6];
						i = 7;
						DecodeDRTerminalParams(rec, Data, ref i);
						break;
					// Layout: GPS age at bytes 4 and 5, then the two 4-byte position integers, then
					// type, order and subtype at 14 to 16, with parameters from byte 17.
					case 0x67: // BaseX event z terminalu
						rec.Type = Data[14];
						rec.IdOrderShort = Data[15];
						rec.SubType = Data[16];
						i = 4;
						rec.GpsAge = GetUShort(Data, ref i);
						// Stores the raw position integers, X first, without the degree scaling
						// applied in DecodeDRBase.
						rec.WgsX = GetInt(Data, ref i);
						rec.WgsY = GetInt(Data, ref i);
						// Jumps past the type, order and subtype bytes already taken at offsets 14
						// to 16.
						i = 17;
						DecodeDRTerminalParams(rec, Data, ref i);
						break;
					default:
						m_Log.WriteLineWarning(string.Format("Neznámý typ binární SMS z terminalu (id_sms = {0:x2})", id_sms));
						break;
				}
				// The record goes to both the log and the database; an exception in Save is caught
				// below and returns false.
				rec.Save2Log(true);
				rec.Save();
				return true;
			}
			catch(Exception ex)
			{
				m_Log.WriteLineError("ProtocolAltalia29.HandleIncomingTerminalSMSBinary " + ex.Message);
				return false;
			}
		}

		/// <summary>
		/// Decodes a binary SMS from the unit. Ids 0x60 to 0x6f at byte 2 go to the terminal
		/// handler; anything else is parsed as an SMS header followed by sh.ItemsCount records. For
		/// each record the header gives type and length, a matching Decode method fills a record
		/// object, and the record is logged and, if it decoded, saved. Memory counters from the
		/// header go into a BBGPRSParams row saved after the loop. The method returns true once the
		/// loop ends, even if single records failed.
		/// </summary>
		public override bool HandleIncomingSMSBinary(UDP_OnePacket.Command_Info CI, DateTime Time, string Phone, byte[] Data, int Length, BBParams Params)
		{
			int i, i2, id_sms;
			bool boResult = false;
			int tmKcp = -1;
			SMSHeader sh = new SMSHeader();
			RecordHeader rh = new RecordHeader();
			SampleInfo si;
			BBGPRSParams gp = new BBGPRSParams(m_DBCP, m_L, CI.IdMj);

			i = 0;
			i2 = 0;
			boResult = false;
			try
			{
				id_sms = Data[2];
				// Terminal messages share the SMS channel and are told apart only by this id
				// range, before any header decoding.
				if (id_sms >= 0x60 && id_sms <= 0x6f)
					return HandleIncomingTerminalSMSBinary(CI, Time, Phone, Data, Length);

				sh.Decode(Data, ref i);
				if (sh.ProtocolNumber != m_ProtocolNumber)
					throw new Exception("Chybná verze protokolu (" + sh.ProtocolNumber.ToString() + ")");
				// A nonzero Kcp links the SMS to a queued command: its user is looked up for the
				// events below, it is marked answered now and deleted after all records are
				// processed.
				if (sh.Kcp > 0)
				{
					tmKcp = PrikazyGetUser(m_DBCP, CI.IdCar, sh.Kcp);
					CommCommandsAnswered(CI.IdCar, sh.Kcp);
				}
				// Icp values 16 and 36 stamp the configuration-saved and memory-cleared times with
				// the SMS time.
				if (sh.Icp == 16)
					gp.ConfigSavedToMj = Time ;

				if (sh.Icp == 36)
					gp.MemClear = Time;

				gp.MemFill = sh.MemFill;
				gp.MemRecordCount = sh.MemRecords;
				gp.SMSCount = sh.SMSCount;

				// One SampleInfo, built from the command info, SMS header and receive time, is
				// shared by every record in this SMS.
				si = new SampleInfo(CI, sh, Time);
				for (int itemCount = 0; itemCount < sh.ItemsCount; itemCount++)
				{
					// i2 starts at the record start and, once the header is decoded, becomes its
					// end; the check after the switch uses it to realign i.
					i2 = i;
					if (!(rh.Decode(Data, ref i)))
					{
						m_Log.WriteLineError(string.Format("Nepodařilo se dekódovat hlavičku záznamu číslo {0} z {1}", itemCount + 1,sh.ItemsCount));
						// A bad header ends the loop, because without its length the next record's
						// start cannot be found; records already saved stay saved.
						break;
					}
					i2 = i2 + rh.Length;
					switch (rh.RecordType)
					{
						case DRType.DR_NAVES_ID:
						case DRType.DR_MJ:
						case DRType.DR_NEW_TIME:
						case DRType.DR_IP:
							// obecny zaznam
							DRGeneral drg = new DRGeneral(m_DBCP, m_Log);
							// These record types are decoded only to log them; they are never
							// saved.
							boResult = DecodeDRGeneral(drg, si, rh, Data, ref i);
							drg.Save2Log(false);
							// pro testovani a zjisteni neznamych nezpracovavanych zaznamu
							m_Log.WriteLine(string.Format("Nezpracovávaný záznam ({0} - id_record = {1})", ((DRType)rh.RecordType).ToString(), rh.IdRecord));
							break;
						case DRType.DR_TCO:
							DRTCO tco = new DRTCO(m_DBCP, m_Log);
							boResult = DecodeDRTCO(tco, si, rh, Data, ref i);
							tco.Save2Log(true);
							if (boResult)
							{
								tco.Save();
							}
							else
							{
								m_Log.WriteLineError("Záznam se nepodařilo úspešně dekódovat, vložení do databáze stornováno");
							}
							break;
						case DRType.DR_BASE29:
						case DRType.DR_BASE29_TERM:
							DRBase rec = new DRBase(m_DBCP, m_Log);
							boResult = DecodeDRBase(rec, si, rh, Data, ref i);
							rec.Save2Log(true);
							if (boResult)
							{
								rec.Save();
								// Samples with source 0 update the time of the last loaded memory
								// sample.
								if (rec.SampleSource == 0)
									gp.MemLoadLastSample = rec.SampleTime;
								// Events and car status follow only the last record of the SMS.
								if (itemCount == sh.ItemsCount - 1)
								{
									if (rec.SampleSource > 0)
									{
										if (rec.GpsValid)
											m_Events.Add(CI.IdCar, "SMS", "stavova informace", 0, OBFlags.State, tmKcp, 10316);
										else
											m_Events.Add(CI.IdCar, "BAD_GPS", "stavova informace (neplatna gps)", 8, OBFlags.BadGPS, tmKcp, 10393);
									}
									// Alarm values above 1 count as an alarm; status bit 0x0040
									// follows the same rule.
									if (rec.Alarm > 1)
										m_Events.Add(CI.IdCar, "ALARM", "Alarm", 64, OBFlags.Alarm, tmKcp, 10352);
									// XOR is true only when the stored bit differs from the new
									// state, so CarSetStatus runs only on a change. Example:
									// status has 0x0008 set and GPS is now valid, so true XOR
									// false is true and the bit is cleared.
									if ((((CI.CarStatus & 0x0008) > 0) ^ !rec.GpsValid))
										CarSetStatus(CI.IdCar, 0x0008, !rec.GpsValid);
									if ((((CI.CarStatus & 0x0040) > 0) ^ rec.Alarm > 1))
										CarSetStatus(CI.IdCar, 0x0040, rec.Alarm > 1);
								}
							}
							else
							{
								m_Log.WriteLineError("Záznam se nepodařilo úspešně dekódovat, vložení do databáze stornováno");
							}
							break;
							case DRType.DR_STATISTIC29:
							DRStatistic recordStatist = new DRStatistic(m_DBCP, m_Log);
							boResult = DecodeDRStatistic(recordStatist, si, rh, Data, ref i);
							recordStatist.Save2Log(true);
							if (boResult)
							{
								recordStatist.Save();
							}
							else
							{
								m_Log.WriteLineError("Záznam se nepodařilo úspešně dekódovat, vložení do databáze stornováno");
							}
							break;
						case DRType.DR_CARD:
							DRCard card = new DRCard(m_DBCP, m_Log);
							boResult = DecodeDRCard(card, si, rh, Data, ref i);
							card.Save2Log(true);
							if (boResult)
							{
								card.Save();
							}
							else
							{
								m_Log.WriteLineError("Záznam se nepodařilo úspešně dekódovat, vložení do databáze stornováno");
							}
							break;
						case DRType.DR_CARINFO:
							DRCarInfo info = new DRCarInfo(m_DBCP, m_Log);
							boResult = DecodeDRCarInfo(info, si, rh, Data, ref i);
							info.Save2Log(true);
							if (boResult)
							{
								info.Save();
							}
							else
							{
								m_Log.WriteLineError("Záznam se nepodařilo úspešně dekódovat, vložení do databáze stornováno");
							}
							break;
						case DRType.DR_TAB1D:
							DRTab1D t1 = new DRTab1D(m_DBCP, m_Log);
							boResult = DecodeDRTab1D(t1, si, rh, Data, ref i);
							t1.Save2Log(true);
							if (boResult)
							{
								t1.Save();
							}
							else
							{
								m_Log.WriteLineError("Záznam se nepodařilo úspešně dekódovat, vložení do databáze stornováno");
							}
							break;
						case DRType.DR_TAB2D:
							DRTab2D t2 = new DRTab2D(m_DBCP, m_Log);
							boResult = DecodeDRTab2D(t2, si, rh, Data, ref i);
							t2.Save2Log(true);
							if (boResult)
							{
								t2.Save();
							}
							else
							{
								m_Log.WriteLineError("Záznam se nepodařilo úspešně dekódovat, vložení do databáze stornováno");
							}
							break;
						case DRType.DR_DIAG:
							DRDiag drd = new DRDiag(m_DBCP, m_Log);
							boResult = DecodeDRDiag(drd, si, rh, Data, ref i);
							drd.Save2Log(true);
							if (boResult)
							{
								drd.Save();
							}
							else
							{
								m_Log.WriteLineError("Záznam se nepodařilo úspešně dekódovat, vložení do databáze stornováno");
							}
							break;
						// End record: nothing to do; the loop still runs until ItemsCount records
						// are read.
						case DRType.DR_END:
							break;
						default:
							// Header types 128 to 253 without their own case are terminal records;
							// anything else is logged as unknown and its body is skipped by the
							// length check below.
							if ((int)rh.RecordType >= 128 && (int)rh.RecordType < 254)
							{
								// DRTerminal
								DRTerminal dtr = new DRTerminal(m_DBCP, m_Log);
								boResult = DecodeDRTerminal((DRTerminal)dtr, si, rh, Data, ref i);
								dtr.Save2Log(true);
								if (boResult)
								{
									dtr.Save();
								}
								else
								{
									m_Log.WriteLineError("Záznam se nepodařilo úspešně dekódovat, vložení do databáze stornováno");
								}
							}
							else
							{
								m_Log.WriteLineWarning(string.Format("Neznámý typ záznamu z MJ (id_record = {0} ({1:x2}))", rh.IdRecord, rh.IdRecord));
							}
							break;
					}
					// kontrola nanecisto dokonceni aktualniho zaznamu
					if (i2 < Data.Length)
					{
						// When a decoder read more or fewer bytes than the header length, i is
						// moved to the record end so later records stay aligned. Example:
						// rh.Length 40 with the decoder stopping 3 bytes short logs 37B against
						// 40B. If the end lies at or past the end of the data, no realignment is
						// done.
						if (i != i2)
						{
							m_Log.WriteLineWarning(string.Format("Délka záznamu po dekódování ({0}B) neodpovídá informaci o délce v jeho hlavičce ({1}B)", rh.Length - (i2 - i), rh.Length));
							i = i2;
						}
					}
				}

				// The counters are saved even when some records failed.
				if (!gp.Save())
					m_Log.WriteLineError("GPRSParams: vložení do db se nezdařilo");

				// The answered command is deleted only after all records, so an exception earlier
				// in the method leaves it queued.
				if (sh.Kcp > 0)
					PrikazyDelete(m_DBCP, CI.IdCar, sh.Kcp);
				CarSetCommunication(CI.IdCar);

				return true;
			}
			catch(Exception ex)
			{
				m_Log.WriteLineError("ProtocolAltalia29.HandleIncomingSMSBinary: " + ex.Message);
				return false;
			}
		}

		/// <summary>
		/// Processes a memory read answer: the first two bytes are the protocol version, followed
		/// by records until the data ends, an end record appears or a header fails. Records are
		/// dispatched as in HandleIncomingSMSBinary, but there is no item count, and the last
		/// loaded sample time tracks good base records only up to the first failed one. For a
		/// read-and-clear command the unit's memory is cleared only when all data was transferred
		/// and records were processed.
		/// </summary>
		public override bool HandleIncomingData(UDP_OnePacket.Command_Info CI, byte[] Data, CommandType CT, bool boAllDataTransfered)
		{
			RecordHeader rh = new RecordHeader();
			SampleInfo si;
			int i = 0;
			int i2 = 0;
			int z = 0;
			bool boResult = false;
			// Stays true until the first base record fails to decode; after that, later good base
			// records no longer move MemLoadLastSample.
			bool boNoMoreData = true;
			bool boEndOfdata = false;
			bool boReallyItemsWritten = false;
			BBGPRSParams gp = new BBGPRSParams(m_DBCP, m_L, CI.IdMj);	

			try
			{
				// Empty data counts as success and the record loop does not run.
				if (Data.Length == 0)
				{
					m_Log.WriteLineWarning("Nebyla načtena žádná data");
					boReallyItemsWritten = true;
					boEndOfdata = true;
				}
				i = 0;
				switch (CT)
				{
					case CommandType.DATA_READ_BUFFER:
					case CommandType.DATA_READ_BUFFER_CLEAR:
						// The two leading bytes are the protocol major and minor version, read in
						// argument order.
						si = new SampleInfo(CI, GetByte(Data, ref i), GetByte(Data, ref i));
						if (si.ProtocolNumber != m_ProtocolNumber)
						{
							// A wrong version skips the loop and returns false; MemLoad is still
							// stamped and saved below, but memory is not cleared.
							m_Log.WriteLineError("Chybná verze protokolu (" + si.ProtocolNumber.ToString() + ")");
							boReallyItemsWritten = false;
							boEndOfdata = true;
						}

						while (i < Data.Length && !boEndOfdata)
						{
							z = i;
							if (!rh.Decode(Data, ref i))
							{
								boReallyItemsWritten = false;
								m_Log.WriteLineError("Nepodařilo se dekódovat hlavičku záznamu");
								break;
							}
							// z holds the record start, so the end is the start plus the header's
							// record length.
							i2 = z + rh.Length;
							switch (rh.RecordType)
							{
								case DRType.DR_NAVES_ID:
								case DRType.DR_MJ:
								case DRType.DR_NEW_TIME:
								case DRType.DR_IP:
									// obecny zaznam
									DRGeneral drg = new DRGeneral(m_DBCP, m_Log);
									boResult = DecodeDRGeneral(drg, si, rh, Data, ref i);
									drg.Save2Log(false);
									// pro testovani a zjisteni neznamych nezpracovavanych zaznamu
                                    m_Log.WriteLine(string.Format("Nezpracovávaný záznam ({0} - id_record = {1})", ((DRType)rh.RecordType).ToString(), rh.IdRecord));
									break;
								case DRType.DR_TCO:
									DRTCO tco = new DRTCO(m_DBCP, m_Log);
									boResult = DecodeDRTCO(tco, si, rh, Data, ref i);
									tco.Save2Log(true);
									if (boResult)
									{
										tco.Save();
									}
									else
									{
										m_Log.WriteLineError("Záznam se nepodařilo úspešně dekódovat, vložení do databáze stornováno");
									}
									break;
								case DRType.DR_BASE29:
								case DRType.DR_BASE29_TERM:
									DRBase rec = new DRBase(m_DBCP, m_Log);
									boResult = DecodeDRBase(rec, si, rh, Data, ref i);
									if (!boResult)
										boNoMoreData = false;
									rec.Save2Log(true);
									if (boResult)
									{
										rec.Save();
										if (boNoMoreData)
											gp.MemLoadLastSample = rec.SampleTime;
									}
									else
									{
										// Fewer than four bytes left, or four zero bytes at the
										// record start, also clear boNoMoreData.
										if ((z + 3 >= Data.Length) || ((Data[z] == 0) && (Data[z + 1] == 0) && (Data[z + 2] == 0) && (Data[z + 3] == 0)))
											boNoMoreData = false;
										m_Log.WriteLineError("Záznam se nepodařilo úspešně dekódovat, vložení do databáze stornováno");
									}
									break;
								case DRType.DR_STATISTIC29:
									DRStatistic recordStatist = new DRStatistic(m_DBCP, m_Log);
									boResult = DecodeDRStatistic(recordStatist, si, rh, Data, ref i);
									recordStatist.Save2Log(true);
									if (boResult)
									{
										recordStatist.Save();
									}
									else
									{
										m_Log.WriteLineError("Záznam se nepodařilo úspešně dekódovat, vložení do databáze stornováno");
									}
									break;
								case DRType.DR_CARD:
									DRCard card = new DRCard(m_DBCP, m_Log);
									boResult = DecodeDRCard(card, si, rh, Data, ref i);
									card.Save2Log(true);
									if (boResult)
									{
										card.Save();
									}
									else
									{
										m_Log.WriteLineError("Záznam se nepodařilo úspešně dekódovat, vložení do databáze stornováno");
									}
									break;
								case DRType.DR_CARINFO:
									DRCarInfo info = new DRCarInfo(m_DBCP, m_Log);
									boResult = DecodeDRCarInfo(info, si, rh, Data, ref i);
									info.Save2Log(true);
									if (boResult)
									{
										info.Save();
									}
									else
									{
										m_Log.WriteLineError("Záznam se nepodařilo úspešně dekódovat, vložení do databáze stornováno");
									}
									break;
								case DRType.DR_TAB1D:
									DRTab1D t1 = new DRTab1D(m_DBCP, m_Log);
									boResult = DecodeDRTab1D(t1, si, rh, Data, ref i);
									t1.Save2Log(true);
									if (boResult)
									{
										t1.Save();
									}
									else
									{
										m_Log.WriteLineError("Záznam se nepodařilo úspešně dekódovat, vložení do databáze stornováno");
									}
									break;
								case DRType.DR_TAB2D:
									DRTab2D t2 = new DRTab2D(m_DBCP, m_Log);
									boResult = DecodeDRTab2D(t2, si, rh, Data, ref i);
									t2.Save2Log(true);
									if (boResult)
									{
										t2.Save();
									}
									else
									{
										m_Log.WriteLineError("Záznam se nepodařilo úspešně dekódovat, vložení do databáze stornováno");
									}
									break;
								case DRType.DR_DIAG:
									DRDiag drd = new DRDiag(m_DBCP, m_Log);
									boResult = DecodeDRDiag(drd, si, rh, Data, ref i);
									drd.Save2Log(true);
									if (boResult)
									{
										drd.Save();
									}
									else
									{
										m_Log.WriteLineError("Záznam se nepodařilo úspešně dekódovat, vložení do databáze stornováno");
									}
									break;
								case DRType.DR_END:
									// An end record stops the loop after this pass.
									boEndOfdata = true;
									break;
								default:
									if ((int)rh.RecordType >= 128 && (int)rh.RecordType < 254)
									{
										// DRTerminal
										DRTerminal dtr = new DRTerminal(m_DBCP, m_Log);
										boResult = DecodeDRTerminal((DRTerminal)dtr, si, rh, Data, ref i);
										dtr.Save2Log(true);
										if (boResult)
										{
											dtr.Save();
										}
										else
										{
											m_Log.WriteLineError("Záznam se nepodařilo úspešně dekódovat, vložení do databáze stornováno");
										}
									}
									else
									{
										m_Log.WriteLineWarning(string.Format("Neznámý typ záznamu z MJ (id_record = {0} ({1:x2}))", rh.IdRecord, rh.IdRecord));
									}
									break;
							}
							// Set after every record, decoded or not, so one processed record is
							// enough to allow clearing memory.
							boReallyItemsWritten = true;
							// kontrola nanecisto dokonceni aktualniho zaznamu
							if (i2 < Data.Length && i2 != i)
							{
								m_Log.WriteLineWarning(string.Format("Délka záznamu po dekódování ({0}B) neodpovídá informaci o délce v jeho hlavičce ({1}B)", rh.Length - (i2 - i), rh.Length));
								i = i2;
							}
						} // while
						// MemLoad is the server's UTC time of this read.
						gp.MemLoad = DateTime.UtcNow;
						gp.Save();
						if (CT == CommandType.DATA_READ_BUFFER_CLEAR)
						{
							if (boAllDataTransfered)
							{
								// Clearing is sent with an event but without a confirmation
								// dialog, since boShowMsg is false.
								if (boReallyItemsWritten)
									ClearMemory(CI.IdCar, true, false);
							}
						}
						break;
					default:
						m_Log.WriteLineWarning(string.Format("Neznámý typ příkazu ({0}) pro příchozí data", CT.ToString()));
						break;
				} // switch
				// True for empty data or when records were processed; false after a version
				// mismatch or a failed header, even if earlier records were saved.
				return boReallyItemsWritten;
			}
			catch(Exception ex)
			{
				m_Log.WriteLineError("ProtocolAltalia29.HandleIncomingData - " + ex.Message);
				return false;
			}
		}

		/// <summary>
		/// Builds outgoing bytes for a queued command: the configuration command uses the parameter
		/// set, while the order commands parse Command as the order id, so a non-numeric Command
		/// throws and returns false. Unknown command types log a warning and return false with Data
		/// unchanged.
		/// </summary>
		public override bool HandleOutgoingData(CommandType CT, string Command, ref byte[] Data, BBParams Params)
		{
			bool boResult = false;
			try
			{
				switch (CT)
				{
					case CommandType.DATA_WRITE_CONFIG:
						boResult = EncodeMJConfig(ref Data, Params);
						break;
					case CommandType.DATA_WRITE_PRYT_ORDER:
						boResult = EncodePrytanisOrder(ref Data, Convert.ToInt32(Command));
						break;
					case CommandType.DATA_WRITE_PRYTANIS_ORDER2:
						boResult = EncodePrytanisOrder2(ref Data, Convert.ToInt32(Command));
						break;
					case CommandType.DATA_WRITE_NORIS_ORDER2:
						boResult = EncodeNorisOrder2(ref Data, Convert.ToInt32(Command));
						break;
					case CommandType.DATA_WRITE_ORDER_TP1:
						boResult = EncodeOrderTP1(ref Data, Convert.ToInt32(Command));
						break;
					default:
						m_Log.WriteLineWarning(string.Format("Neznámý typ příkazu ({0}) pro odchozí data", CT.ToString()));
						break;
				} // switch
				
				return boResult;
			}
			catch(Exception ex)
			{
				m_Log.WriteLineError("ProtocolAltalia29.HandleOutgoingData " + ex.Message);
				return false;
			}
		}

		#region MENU
		/// <summary>
		/// Builds ten items at fixed indices, with separators at 3, 6 and 8. Each action item
		/// carries a HandlePopupMenuData tag that HandlePopupMenuCommand reads back to pick the
		/// action.
		/// </summary>
		public override ToolStripItem[] CreatePopupMenu(int IdCar, int IdMj)
		{
			int hl = -1;
			BBParam par = null;
			ToolStripItem[] Items = new ToolStripItem[10];

			Items[0] = CommonMethods.CreateTSMenuItem(m_L.GetString(30052, "nastaveni jednotky"), "configuremj", new System.EventHandler(this.HandlePopupMenuCommand),
				new HandlePopupMenuData(BlackBoxPopupMenuCommand.ConfigureMj, IdCar, IdMj, m_DBCP));

			Items[1] = CommonMethods.CreateTSMenuItem(m_L.GetString(30345, "aktivovat GPRS"), "activegprs", new System.EventHandler(this.HandlePopupMenuCommand),
				new HandlePopupMenuData(BlackBoxPopupMenuCommand.ActiveGPRS, IdCar, IdMj, m_DBCP));

            // The GPRS activation item is hidden for every user CID other than the one compared
            // here.
            if(m_DBCP.UserCID != "DVL")
                Items[1].Visible = false;

			Items[2] = CommonMethods.CreateTSMenuItem(m_L.GetString(30153, "zapsat konfiguraci"), "writecfg", new System.EventHandler(this.HandlePopupMenuCommand),
				new HandlePopupMenuData(BlackBoxPopupMenuCommand.WriteCfg, IdCar, IdMj, m_DBCP));

			// Writing configuration is disabled while the MODE parameter's EditTime is
			// DateTime.MinValue.
			par = new BBParam(m_DBCP, IdCar, "MODE");
			if ((par == null) || (par.EditTime == DateTime.MinValue))
				Items[2].Enabled = false;

			Items[3] = new ToolStripSeparator();

			Items[4] = CommonMethods.CreateTSMenuItem(m_L.GetString(30195, "reaktivovat MJ"), "activatemj", new System.EventHandler(this.HandlePopupMenuCommand),
				new HandlePopupMenuData(BlackBoxPopupMenuCommand.ActivateMj, IdCar, IdMj, m_DBCP));

			Items[5] = CommonMethods.CreateTSMenuItem(m_L.GetString(30250, "deaktivovat MJ"), "deactivatemj", new System.EventHandler(this.HandlePopupMenuCommand),
				new HandlePopupMenuData(BlackBoxPopupMenuCommand.DeactivateMj, IdCar, IdMj, m_DBCP));
			
			Items[6] = new ToolStripSeparator();

			// The terminal item's text id depends on whether a Terminal_Firmware value is
			// recorded.
			par = new BBParam(m_DBCP, IdCar, "Terminal_Firmware");
			if (par != null && par.EditValue != null && par.EditValue.Length > 0 )
				hl = 31253;
			else
				hl = 31252;

			Items[7] = CommonMethods.CreateTSMenuItem(m_L.GetString(hl, "re/aktivovat terminal"), "activateterminal", new System.EventHandler(this.HandlePopupMenuCommand),
				new HandlePopupMenuData(BlackBoxPopupMenuCommand.ActivateTerminal, IdCar, IdMj, m_DBCP));

			Items[8] = new ToolStripSeparator();

			Items[9] = CommonMethods.CreateTSMenuItem(m_L.GetString(31016, "popis MJ..."), "descmu", new System.EventHandler(this.HandlePopupMenuCommand),
				new HandlePopupMenuData(BlackBoxPopupMenuCommand.MUDescription, IdCar, IdMj, m_DBCP));

			return Items;
		}

		/// <summary>
		/// Ten items for commands sent to the unit, with separators at 1, 3, 6 and 8; clicks go
		/// through the same HandlePopupMenuCommand dispatch.
		/// </summary>
		public override ToolStripItem[] CreatePopupMenuSend(int IdCar, int IdMj)
		{
			ToolStripItem[] Items = new ToolStripItem[10];

			Items[0] = CommonMethods.CreateTSMenuItem(m_L.GetString(31012, "odeslat text..."), "sendsms", new System.EventHandler(this.HandlePopupMenuCommand),
				new HandlePopupMenuData(BlackBoxPopupMenuCommand.SendSMS, IdCar, IdMj, m_DBCP));

			Items[1] = new ToolStripSeparator();

			Items[2] = CommonMethods.CreateTSMenuItem(m_L.GetString(30045, "pozadat o stav"), "statusrequest", new System.EventHandler(this.HandlePopupMenuCommand),
				new HandlePopupMenuData(BlackBoxPopupMenuCommand.SendStatusRequest, IdCar, IdMj, m_DBCP));

			Items[3] = new ToolStripSeparator();

			Items[4] = CommonMethods.CreateTSMenuItem(m_L.GetString(30046, "nacist pamet"), "loadmemory", new System.EventHandler(this.HandlePopupMenuCommand),
				new HandlePopupMenuData(BlackBoxPopupMenuCommand.LoadMemoryMj, IdCar, IdMj, m_DBCP));

			Items[5] = CommonMethods.CreateTSMenuItem(m_L.GetString(30049, "smazat pamet"), "clearmemory", new System.EventHandler(this.HandlePopupMenuCommand),
				new HandlePopupMenuData(BlackBoxPopupMenuCommand.ClearMemoryMj, IdCar, IdMj, m_DBCP));

			Items[6] = new ToolStripSeparator();

			Items[7] = CommonMethods.CreateTSMenuItem(m_L.GetString(30342, "uspat mj"), "sleepmu", new System.EventHandler(this.HandlePopupMenuCommand),
				new HandlePopupMenuData(BlackBoxPopupMenuCommand.SleepMj, IdCar, IdMj, m_DBCP));

			Items[8] = new ToolStripSeparator();

			Items[9] = CommonMethods.CreateTSMenuItem(m_L.GetString(30207, "zapnout GPRS v zahranici"), "gprsroamingon", new System.EventHandler(this.HandlePopupMenuCommand),
				new HandlePopupMenuData(BlackBoxPopupMenuCommand.GprsRoamingOn, IdCar, IdMj, m_DBCP));

			return Items;
		}
	
		/// <summary>
		/// Every menu action is called with event writing and message display on; ClearMemory is
		/// also called from HandleIncomingData with messages off. Any exception is shown to the
		/// user through the localizer.
		/// </summary>
		public override void HandlePopupMenuCommand(object sender, System.EventArgs e)
		{
			try
			{
				// Sender must be a ToolStripMenuItem with a HandlePopupMenuData tag; otherwise the
				// cast throws and is shown as an exception.
				HandlePopupMenuData hpmd = (HandlePopupMenuData)((ToolStripMenuItem)sender).Tag;
				switch (hpmd.Cmd)
				{
					case BlackBoxPopupMenuCommand.ConfigureMj:
						ConfigureMj(hpmd.IdCar, hpmd.IdMj, true);
						break;
					case BlackBoxPopupMenuCommand.ImportCfg:
						ImportMj();
						break;
					case BlackBoxPopupMenuCommand.ActiveGPRS:
						ActivateGPRS(hpmd.IdCar, hpmd.IdMj);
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
						MessageBox.Show(m_L.GetString(30297, "nepodporovany prikaz"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
						break;
				} // switch
			}
			catch(Exception ex)
			{
				m_L.ShowException(ex, true);
			}
		}

		private void ConfigureMj(int IdCar, int IdMj, bool boEdit)
		{
			// Opens the configuration dialog modally; the method returns once it closes.
			AltaliaMU_29 cmd = new AltaliaMU_29(m_DBCP, m_L, IdMj, IdCar);
			cmd.ShowDialog();
		}

		private void ImportMj()
		{
		}

		/// <summary>
		/// Asks a stored procedure for the activation command text and sends it as a text SMS. If
		/// the query fails, the error is shown and the empty command then leads to the
		/// not-configured message.
		/// </summary>
		private void ActivateGPRS(int IdCar, int IdMj)
		{
			ETSQLClass cmSQL = new ETSQLClass();
			string strSP, strCmd = string.Empty;
			
			try
			{
				strSP = string.Format("exec etuser.GPRS_GetActivationCommand @id_mj = {0}", IdMj);
				strCmd = cmSQL.GetScalar(m_DBCP, strSP, ProcType.OutputTable).ToString();
			}
			catch(Exception ex)
			{
				m_L.ShowException(ex, true);
			}
			if(strCmd.Length > 0)
			{
				if (ProtocolAltalia.SendSMS(m_DBCP, m_L, IdCar, strCmd, 1))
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
		
		/// <summary>
		/// Queues a DATA_WRITE_CONFIG command after a confirmation that defaults to No;
		/// HandleOutgoingData turns that command type into the image built by EncodeMJConfig. An
		/// event is added only when queueing succeeds.
		/// </summary>
		private void WriteCfg(int IdCar)
		{
			if (MessageBox.Show(m_L.GetString(30157, "zapsat konfiguraci do MJ?"), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
			{
				if (SendCommand(m_DBCP, m_L, IdCar, "", CommandType.DATA_WRITE_CONFIG, "", "0x00", m_L.GetString(30151, "zapis konfigurace do MJ"), 30151, 0))
				{
					m_Events.AddOB(IdCar, "", "zadan zapis konfigurace do MJ", OBFlags.WriteConfigMU, 30256);
					MessageBox.Show(m_L.GetString(30009, "prikaz byl vlozen do komunikacni fronty"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				else
				{
					MessageBox.Show(m_L.GetString(30255, "nepodarilo se vlozit prikaz do komunikacni fronty"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}					
		}

		/// <summary>
		/// Sends the fixed text command VER as a text SMS and reports whether it was queued.
		/// </summary>
		private void ActivateMj(int IdCar)
		{
			if (SendSMS(m_DBCP, m_L, IdCar, "VER", 1))
			{
				MessageBox.Show(m_L.GetString(30009, "prikaz byl vlozen do komunikacni fronty"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			else
			{
				MessageBox.Show(m_L.GetString(30010, "chyba odeslani prikazu"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		/// <summary>
		/// After confirmation, runs the deactivation procedure and records either a success or a
		/// failure event; no message is shown in either case.
		/// </summary>
		private void DeactivateMj(int IdCar, int IdMj)
		{
			ETSQLClass cqSQL = new ETSQLClass();

			if (MessageBox.Show(m_L.GetString(30251, "opravdu chcete mobilni jednotku deaktivovat?"), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				return;
			string strSP = string.Format("exec etuser.BB_Deactivate @id_mj = {0}", IdMj);
			try
			{
				cqSQL.Exec(m_DBCP, strSP, ProcType.None);
				m_Events.AddOB(IdCar, "", "mobilni jednotka byla deaktivovana", OBFlags.State, 30252);
			}
			catch(Exception)
			{
				m_Events.AddOB(IdCar, "", "deaktivace mobilni jednotky se nezdarila", OBFlags.State, 30253);
			}
		}

		/// <summary>
		/// Sends the fixed text command TSTS, the same way ActivateMj sends VER.
		/// </summary>
		private void ActivateTerminal(int IdCar)
		{
			if (SendSMS(m_DBCP, m_L, IdCar, "TSTS", 1))
			{
				MessageBox.Show(m_L.GetString(30009, "prikaz byl vlozen do komunikacni fronty"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			else
			{
				MessageBox.Show(m_L.GetString(30010, "chyba odeslani prikazu"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}	
		}

		private void ShowMobileUnit(int IdMj , int IdCar)
		{
			frmMobileUnit cmd = new frmMobileUnit(m_DBCP, m_L ,IdMj, IdCar);
			cmd.ShowDialog();
		}

        /// <summary>
        /// Opens the SMS form with an empty text for this car.
        /// </summary>
        private void SendMessage(int IdCar)
        {
            string strText = string.Empty;
            frmSendSMS f = new frmSendSMS(m_DBCP, m_L, null, 1);
            f.Edit(strText, IdCar, true);
        }

		/// <summary>
		/// Confirmation is asked only when IsDataActual reports current data; otherwise
		/// short-circuit evaluation sends the status request straight away.
		/// </summary>
		private void SendStatusRequest(int IdCar, bool boWriteEvent, bool boShowMsg)
		{
			if (!IsDataActual(m_DBCP, IdCar) || MessageBox.Show(m_L.GetString(30163, "Informace o vozidle jsou aktualni, chcete presto pozadat o stav?"), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
			{
				if (SendSMSBinary(m_DBCP, m_L, IdCar, CommandSMS.StateRequest))
				{
					if (boWriteEvent)
					{
						m_Events.AddOB(IdCar, "", "zadana zadost o stav", OBFlags.QuestionState, 30011);
					}
					if (boShowMsg)
					{
						MessageBox.Show(m_L.GetString(30009, "prikaz byl vlozen do komunikacni fronty"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
				}
				else
				{
					if (boShowMsg)
					{
						MessageBox.Show(m_L.GetString(30010, "Chyba odesílání příkazu"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
				}
			}
		}

		/// <summary>
		/// Always asks for confirmation, whatever boShowMsg says, then queues DATA_READ_BUFFER,
		/// whose answer HandleIncomingData decodes.
		/// </summary>
		private void LoadMemory(int IdCar, bool boWriteEvent, bool boShowMsg)
		{
			if (MessageBox.Show(m_L.GetString(30154, "nacist data z MJ?"), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
			{
				if (SendCommand(m_DBCP, m_L, IdCar, "", CommandType.DATA_READ_BUFFER, "", "0x00", m_L.GetString(30041, "cteni pameti MJ"), 30041, 0))
				{
					if (boWriteEvent)
					{
						m_Events.AddOB(IdCar, "", "cteni pameti MJ", OBFlags.ReadMU, 30254);
					}
					if (boShowMsg)
					{
						MessageBox.Show(m_L.GetString(30009, "prikaz byl vlozen do komunikacni fronty"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
				}
				else
				{
					if (boShowMsg)
					{
						MessageBox.Show(m_L.GetString(30255, "nepodarilo se vlozit prikaz do komunikacni fronty"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
				}
			}
		}

		/// <summary>
		/// With boShowMsg false the confirmation is skipped, which is how HandleIncomingData sends
		/// it after a read-and-clear.
		/// </summary>
		private void ClearMemory(int IdCar, bool boWriteEvent, bool boShowMsg)
		{
			if (!boShowMsg || MessageBox.Show(m_L.GetString(30017, "opravdu si prejete smazat pamet MJ?"), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
			{
				if (SendSMSBinary(m_DBCP, m_L, IdCar, CommandSMS.ClearMemory))
				{
					if (boWriteEvent)
					{
						m_Events.AddOB(IdCar, "", "Odesláno smazání archivu stavů", OBFlags.ClearMemMU, 30018);
					}
					if (boShowMsg)
					{
						MessageBox.Show(m_L.GetString(30009, "prikaz byl vlozen do komunikacni fronty"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
				}
				else
				{
					if (boShowMsg)
						MessageBox.Show(m_L.GetString(30010, "Chyba odesílání příkazu"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
		}

		/// <summary>
		/// Same pattern as ClearMemory, with the sleep command.
		/// </summary>
		private void SleepMj(int IdCar, bool boWriteEvent, bool boShowMsg)
		{
			if (!boShowMsg || MessageBox.Show(m_L.GetString(30343, "opravdu si prejete uspat MJ?"), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
			{
				if (SendSMSBinary(m_DBCP, m_L, IdCar, CommandSMS.SleepMj))
				{
					if (boWriteEvent)
					{
						m_Events.AddOB(IdCar, "", "zadan pozadavek na uspani Mj", OBFlags.ClearMemMU, 30344);
					}
					if (boShowMsg)
					{
						MessageBox.Show(m_L.GetString(30009, "prikaz byl vlozen do komunikacni fronty"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
				}
				else
				{
					if (boShowMsg)
						MessageBox.Show(m_L.GetString(30010, "Chyba odesílání příkazu"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
		}

		/// <summary>
		/// Same pattern as ClearMemory, with the roaming command; the event is added with the SMS
		/// source text.
		/// </summary>
		private void GprsRoamingOn(int IdCar, bool boWriteEvent, bool boShowMsg)
		{
			if (!boShowMsg || MessageBox.Show(m_L.GetString(30209, "opravdu chcete zapnout gprs v roamingu"), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
			{
				if (SendSMSBinary(m_DBCP, m_L, IdCar, CommandSMS.GPRSRoamingON))
				{
					if (boWriteEvent)
					{
						m_Events.AddOB(IdCar, "SMS", "Příkaz na aktivaci GPRS odeslán", OBFlags.GPRSRoamingON, 30210);
					}
					if (boShowMsg)
					{
						MessageBox.Show(m_L.GetString(30210, "zapnuti GPRS v roamingu"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
				}
				else
				{
					if (boShowMsg)
					{
						MessageBox.Show(m_L.GetString(30211, "chyba zapnuti GPRS v roamingu"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
				}
			}
		}
		#endregion
    }
}

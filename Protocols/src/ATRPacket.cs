/*
 * Builds and parses a binary packet made of a 13-byte header (flag, type, two-byte ack, four-byte
 * time, four-byte command id, one length byte) followed by up to 255 message bytes. The Packet
 * getter writes the fields in that fixed order and passes the array to AddCrcToPacketEnd. Its
 * setter reads the same order back into the fields. The message setters keep the length byte in
 * step with the message, and the flag and type properties each edit one header byte that both
 * directions share. Both constructors stamp the current UTC time, so a new packet carries a time
 * even if SetTime is never called again.
 */
using System;
using System.Runtime.InteropServices;
using Common;
using static Common.CommonMethods;

namespace Protocols
{
    public class ATRPacket : Packet
    {
        //Velikost polozek paketu
        private const byte Flag_Length = 1; //1Bytes
        /// <summary>
        /// Together with Flag_Length these sizes give the 13-byte header: 1 + 1 + 2 + 4 + 4 + 1.
        /// </summary>
        private const byte Type_Length = 1; //1Bytes
        private const byte Ack_Length = 2; //2Bytes
        private const byte Time_Length = 4; //4Bytes
        private const byte IdCmd_Length = 4; //4Bytes
        private const byte Length_Length = 1; //1Byte

        //Hlavicka
        private ByteArr _Flag = new ByteArr(Flag_Length);
        private ByteArr _Type = new ByteArr(Type_Length);
        private ByteArr _Ack = new ByteArr(Ack_Length);
        private ByteArr _Time = new ByteArr(Time_Length);
        private ByteArr _IdCmd = new ByteArr(IdCmd_Length);
        /// <summary>
        /// _Length feeds ToString and is filled by the parser, but the Packet getter writes
        /// _Messages.Length instead, so the length byte that is sent follows the message that is
        /// sent.
        /// </summary>
        private ByteArr _Length = new ByteArr(Length_Length);

        //Data
        private ByteArr _Messages = new ByteArr();

        public ushort Ack
        {
            get
            {
                return _Ack.Value16;
            }
            set
            {
                _Ack.Value16 = value;
            }
        }

        public uint Id
        {
            get { return _IdCmd.Value32; }
            set { _IdCmd.Value32 = value; }
        }

        public byte[] Messages_Byte
        {
            get { return _Messages.Bytes; }
            set
            {
                // The check counts bytes, so 255 is the largest message the one-byte length field
                // can describe; 256 bytes throw here instead of wrapping to 0.
                if (value.Length > 255)
                {
                    throw new ArgumentException("Message '" + value.ToString() + "' is too length!");
                }
                // A new ByteArr sized to the input replaces the old one, so a shorter message
                // keeps no trailing bytes from an earlier, longer one.
                _Messages = new ByteArr(value.Length);
                _Messages.Bytes = value;
                _Length[0] = (byte)value.Length;
            }
        }

        public string Messages_String
        {
            get { return _Messages.String; }
            set
            {
                // The limit counts characters, and the ByteArr and the length byte are sized from
                // that same character count.
                if (value.ToString().Length > 255)
                {
                    throw new ArgumentException("Message '" + value.ToString() + "' is too length!");
                }
                _Messages = new ByteArr(value.Length);
                _Messages.String = value;
                _Length[0] = (byte)value.Length;
            }
        }

        public string Messages_HexString
        {
            get { return _Messages.Hex; }
        }

        public string Messages_Radim
        {
            get { return _Messages.Radim; }
        }

        /// <summary>
        /// Celkova delka paketu
        /// </summary>
        public byte PacketLength
        {
            // The header is 13 bytes, so a 255-byte message gives 268. The cast to byte wraps that
            // to 12, so the Packet getter sizes its buffer from an int sum instead of this value.
            // Only messages up to 242 bytes fit this byte result.
            get { return (byte)(
                _Flag.Length +
                _Type.Length +
                _Ack.Length +
                _Time.Length +
                _IdCmd.Length +
                _Length.Length +
                _Messages.Length);
            }
        }

        /// <summary>
        /// Telo celeho paketu
        /// </summary>
        public Byte[] Packet
        {
            // Fields go out in the same order the setter below reads them.
            get
            {
                int i = 0;
                byte[] res = new byte[_Flag.Length + _Type.Length + _Ack.Length + _Time.Length +
                    _IdCmd.Length + _Length.Length + _Messages.Length];

                res[i++] = _Flag[0];
                res[i++] = _Type[0];

                // Multi-byte fields are copied byte by byte in ByteArr index order, so their byte
                // order in the packet is the order ByteArr uses for Value16 and Value32.
                for (int j = 0; j < _Ack.Length; j++)
                {
                    res[i++] = _Ack[j];
                }

                for (int j = 0; j < _Time.Length; j++)
                {
                    res[i++] = _Time[j];
                }

                for (int j = 0; j < _IdCmd.Length; j++)
                {
                    res[i++] = _IdCmd[j];
                }

                // The length byte is taken from the message itself rather than from _Length, so it
                // matches the bytes that follow.
                res[i++] = (byte)(_Messages.Length);

                for (int j = 0; j < _Messages.Length; j++)
                {
                    res[i++] = _Messages[j];
                }

                // Callers receive the bytes returned by AddCrcToPacketEnd, not res itself.
                res = AddCrcToPacketEnd(new ByteArr(res)).Bytes;

                return res;
            }
            set
            {
                // Parsing is strictly positional: a value shorter than the header or the declared
                // message length runs past its end, and the catch below turns that into a generic
                // Exception.
                try
                {
                    int i = 0;

                    //hlavička
                    _Flag[0] = value[i++];
                    _Type[0] = value[i++];

                    for (int j = 0; j < _Ack.Length; j++)
                    {
                        _Ack[j] = value[i++];
                    }

                    for (int j = 0; j < _Time.Length; j++)
                    {
                        _Time[j] = value[i++];
                    }

                    for (int j = 0; j < _IdCmd.Length; j++)
                    {
                        _IdCmd[j] = value[i++];
                    }

                    // Example: a length byte of 3 at index 12 makes the loop below copy value[13]
                    // through value[15] into a new three-byte message; any bytes after that are
                    // left unread.
                    _Length[0] = value[i++];

                    //data
                    _Messages = new ByteArr(_Length[0]);
                    for (int j = 0; j < _Messages.Length; j++)
                    {
                        _Messages[j] = value[i++];
                    }
                }
                catch (Exception)
                {
                    // Callers get only this message; the caught exception is not attached as an
                    // inner exception.
                    throw new Exception("Bad packet structure");
                }
            }
        }

        public string Packet_HexString
        {
            // Example: packet bytes 01 0A give "0x010A", since BitConverter.ToString yields
            // "01-0A" and the dashes are removed.
            get { return "0x" + BitConverter.ToString(Packet).Replace("-", ""); }
        }
        public string PacketString
        {
            // Decodes the whole serialized packet from the Packet getter through ByteArr.String.
            get { return new ByteArr(Packet).String; } 
        }

        /// <summary>
        /// Each flag is a single bit, so several can be combined in the one flag byte.
        /// </summary>
        public class Flags 
        {
            public const byte AckRequest = 1; //Pozadavek na ACK
            public const byte Ack = 2;        //Odpoved ACK
        }

        public bool FlagAckRequest
        {
            // Tests only the AckRequest bit, so other bits set in the flag byte do not change the
            // result.
            get { return (_Flag[0] & Flags.AckRequest) == Flags.AckRequest; }
            set
            {
                // Setting uses OR and clearing uses AND-NOT on this one bit, which leaves the Ack
                // bit and any other bits unchanged.
                if (value)
                {
                    _Flag[0] = (byte)(_Flag[0] | Flags.AckRequest);
                }
                else
                {
                    _Flag[0] = (byte)(_Flag[0] & ~Flags.AckRequest);
                }
            }
        }

        public bool FlagAck
        {
            get { return (_Flag[0] & Flags.Ack) == Flags.Ack; }
            set
            {
                if (value)
                {
                    _Flag[0] = (byte)(_Flag[0] | Flags.Ack);
                }
                else
                {
                    _Flag[0] = (byte)(_Flag[0] & ~Flags.Ack);
                }
            }
        }

        /// <summary>
        /// Example: AddFlag(Flags.AckRequest, Flags.Ack) turns a flag byte of 0 into 3. This method
        /// only adds bits; clearing one needs the Flag property or the bool setters.
        /// </summary>
        public void AddFlag(params byte[] P)
        {
            for (int i = 0; i < P.Length; i++)
            {
                _Flag[0] = (byte)(_Flag[0] | P[i]);
            }
        }

        public byte Flag
        {
            get { return _Flag[0]; }
            set { _Flag[0] = value; }
        }

        #region Typy

        public enum Types : byte //Muze mit velikost jen 1 Byte!
        {
            Info = 1,
            APDU = 2,
            Question = 3,
            ATR = 4,
            Error = 5,
            Reset = 6,
            StopOk = 7,
            StopError = 8
        }

        /// <summary>
        /// Posílaný paket obsahuje v sobě APDU jako odpověď OR typ pro ATR závorek
        /// </summary>
        public bool TypeAPDU
        {
            get { return _Type[0] == (byte)Types.APDU; }
            // Unlike the flags, the type is one whole byte value. Setting any Type property to
            // true replaces the previous type, and setting it to false writes 0 even when another
            // type is present; for example, TypeAPDU = false turns an Info packet into type 0.
            set { _Type[0] = value ? (byte)ATRPacket.Types.APDU : (byte)0; }
        }

        /// <summary>
        /// Posílaný paket obsahuje znamení pro MJ, aby mi poslala Krypto tokeny OR typ pro ATR závorek
        /// </summary>
        public bool TypeQuestion
        {
            get { return _Type[0] == (byte)Types.Question; }
            set { _Type[0] = value ? (byte)ATRPacket.Types.Question : (byte)0; }
        }

        /// <summary>
        /// Posílaný paket obsahuje znamení Info OR typ pro ATR závorek
        /// </summary>
        public bool TypeInfo
        {
            get { return _Type[0] == (byte)Types.Info; }
            set { _Type[0] = value ? (byte)ATRPacket.Types.Info : (byte)0; }
        }

        /// <summary>
        /// Posílaný paket obsahuje znamení Error OR typ pro ATR závorek
        /// </summary>
        public bool TypeError
        {
            get { return _Type[0] == (byte)Types.Error; }
            set { _Type[0] = value ? (byte)ATRPacket.Types.Error : (byte)0; }
        }

        /// <summary>
        /// Type pro ATR závorek
        /// </summary>
        public bool TypeATR
        {
            get { return _Type[0] == (byte)Types.ATR; }
            set { _Type[0] = value ? (byte)ATRPacket.Types.ATR : (byte)0; }
        }

        /// <summary>
        /// Type pro ATR závorek
        /// </summary>
        public bool TypeReset
        {
            get { return _Type[0] == (byte)Types.Reset; }
            set { _Type[0] = value ? (byte)ATRPacket.Types.Reset : (byte)0; }
        }

        /// <summary>
        /// Type pro ATR závorek
        /// </summary>
        public bool TypeStopOk
        {
            get { return _Type[0] == (byte)Types.StopOk; }
            set { _Type[0] = value ? (byte)ATRPacket.Types.StopOk : (byte)0; }
        }

        /// <summary>
        /// Type pro ATR závorek
        /// </summary>
        public bool TypeStopError
        {
            get { return _Type[0] == (byte)Types.StopError; }
            set { _Type[0] = value ? (byte)ATRPacket.Types.StopError : (byte)0; }
        }

        /// <summary>
        /// Writes the enum value directly, the same byte that the Type properties compare against.
        /// </summary>
        public void SetType(ATRPacket.Types type)
        {
            _Type[0] = (byte) type;
        }

        #endregion

        public ATRPacket()
        {
            // The default constructor fills in only the time.
            SetTime();
        }

        public ATRPacket(ushort Unique_Ack_Number, uint IdCmd)
        {
            _Ack.Value16 = Unique_Ack_Number;
            _IdCmd.Value32 = IdCmd;
            SetTime();
        }

        public void SetTime()
        {
            SetTime(DateTime.UtcNow);
        }

        public void SetTime(DateTime date)
        {
            // The time is stored as the 32-bit value ETConvert returns, and ToString reads it back
            // through ValueUnixTimeStamp.
            _Time.Value32 = ETConvert.UTCDatetimeToUnixTimeStamp(date);
        }

        public override string ToString()
        {
            // The enum cast prints a type byte that matches no Types member as its number. The
            // time is shown in local time, and the length comes from _Length rather than from the
            // message.
            return string.Format("type = {0}, flag = {1}, ack = {2}, time = {3}, id_cmd = {4}, len = {5}, message = {6}", ((ATRPacket.Types)_Type.ValueByte).ToString(), _Flag.ValueByte, _Ack.Value16, _Time.ValueUnixTimeStamp.ToLocalTime(), _IdCmd.Value32, _Length.ValueByte, _Messages.Hex);
        }
    }
}

/*
 * Builds and parses a packet with a 28-byte header (options byte, two-byte ack, seven-byte SMS
 * time, 17-character phone field, length byte) followed by a message of up to 255 bytes. The
 * Packet getter lays the fields out in that order and passes the array to AddCrcToPacketEnd, and
 * its setter reads the same layout back. The 17-character field holds either a phone number or,
 * when its first character is '*', a serial number. PhoneNumber and SerialNumber each return an
 * empty string in the other one's case. Command_Info is a separate mutable record of one command's
 * state; Clear resets it and DeepCopy clones it.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Common;

namespace Protocols
{
    public class UDP_OnePacket : Packet
    {
        /// <summary>Queue priority of a command (CommCommands comm_type).</summary>
        public enum QueuePriority { cpNormal = 0, cpHigh = 1 }

        #region Velikost polozek paketu
        //Velikost polozek paketu
        private const byte Options_Length = 1; //1Byte
        /// <summary>
        /// Together with Options_Length these sizes give the 28-byte header: 1 + 2 + 7 + 17 + 1.
        /// </summary>
        private const byte AckNumber_Length = 2; //2Bytes
        private const byte SMS_Time_Length = 7; //7Bytes
        private const byte PhoneNumber_Length = 17; //17Bytes
        private const byte Length_Length = 1; //1Byte
        #endregion

        #region Hlavicka paketu
        private ByteArr _Options = new ByteArr(Options_Length);
        private ByteArr _AckNumber = new ByteArr(AckNumber_Length);
        /// <summary>
        /// Seven bytes as SetSMSTime writes them: year offset from 2000, month, day, hour, minute,
        /// second and a zero byte.
        /// </summary>
        private ByteArr _PacketTime_Time = new ByteArr(SMS_Time_Length);
        /// <summary>
        /// Kept as chars rather than as a ByteArr. Each char is written as one byte, and a zero
        /// char ends the text when it is read back.
        /// </summary>
        private char[] _PhoneNumber = new char[PhoneNumber_Length];
        /// <summary>
        /// _Length is updated by the parser and by Messages_String but not by Messages_Byte. The
        /// Packet getter writes the message length itself, so the length byte it sends is not taken
        /// from this field.
        /// </summary>
        private ByteArr _Length = new ByteArr(Length_Length);
        #endregion

        #region Obsah packetu
        private ByteArr _Messages = new ByteArr(); //Maxsimalni velikost 255 (lze vynechat metodu Build a pole _Messages bude automaticky minimalni potrebne delky)
        #endregion

        public System.DateTime SMSTime
        {
            get
            {
                // Decoding of the seven time bytes is done by ByteArr.ValueSMSDateTime.
                return _PacketTime_Time.ValueSMSDateTime;
            }
        }

        public string PhoneNumber
        {
            get
            {
                string ret = string.Empty;
                // A leading '*' marks the field as a serial number, and in that case this getter
                // returns an empty string.
                if (_PhoneNumber[0] != '*')
                {
                    for (int i = 0; i < _PhoneNumber.Length; i++)
                    {
                        // Reading stops at the first zero char, and a field with no zero uses all
                        // 17 characters. Example: "420123" followed by zeros gives "+420123". An
                        // all-zero field gives just "+", because its first char is 0 and not '*'.
                        if (_PhoneNumber[i] == 0)
                        {
                            break;
                        }
                        ret += _PhoneNumber[i];
                    }
                    ret = "+" + ret;
                }
                return ret;
            }
        }

        public string SerialNumber
        {
            get
            {
                string ret = string.Empty;
                if (_PhoneNumber[0] == '*')
                {
                    // Starts at index 1 to skip the '*' marker, so at most 16 characters come
                    // back.
                    for (int i = 1; i < _PhoneNumber.Length; i++)
                    {
                        if (_PhoneNumber[i] == 0)
                        {
                            break;
                        }
                        ret += _PhoneNumber[i];
                    }
                }
                return ret;
            }
        }

        public ushort Ack
        {
            get
            {
                return _AckNumber.Value16;
            }
            set
            {
                _AckNumber.Value16 = value;
            }
        }

        public byte[] Messages_Byte
        {
            get { return _Messages.Bytes; }
            set
            {
                // The 255 limit matches the one-byte length that the Packet getter writes.
                if (value.Length > 255)
                {
                    throw new ArgumentException("Message '" + value.ToString() + "' is too length!");
                }
                // Unlike Messages_String, this setter leaves _Length as it was. The serialized
                // length still follows the new message, because the getter reads _Messages.Length.
                _Messages = new ByteArr(value.Length);
                _Messages.Bytes = value;
            }
        }

        public string Messages_String
        {
            get { return _Messages.String; }
            set
            {
                if (value.ToString().Length > 255)
                {
                    throw new ArgumentException("Message '" + value.ToString() + "' is too length!");
                }
                _Messages = new ByteArr(value.ToString().Length);
                _Messages.String = value;
                _Length[0] = (byte)value.ToString().Length;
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
        /// Telo celeho paketu
        /// </summary>
        public Byte[] Packet
        {
            // Fields go out in the same order the setter below reads them.
            get
            {
                int i = 0;
                // Sized as header plus message. A 10-byte message gives 28 + 10 = 38 bytes before
                // AddCrcToPacketEnd.
                byte[] res = new byte[_Options.Length + _AckNumber.Length + _PacketTime_Time.Length + _PhoneNumber.Length + _Length.Length + _Messages.Length];

                res[i++] = _Options[0];

                for (int j = 0; j < _AckNumber.Length; j++)
                {
                    res[i++] = _AckNumber[j];
                }

                for (int j = 0; j < _PacketTime_Time.Length; j++)
                {
                    res[i++] = _PacketTime_Time[j];

                }

                for (int j = 0; j < _PhoneNumber.Length; j++)
                {
                    // Each char becomes its low byte through the unchecked cast, so only character
                    // codes 0 to 255 keep their value. The zero test yields the same 0 the cast
                    // would.
                    res[i++] = _PhoneNumber[j] == 0 ? (byte)0 : (byte)_PhoneNumber[j];
                }

                res[i++] = (byte)(_Messages.Length);

                for (int j = 0; j < _Messages.Length; j++)
                {
                    res[i++] = _Messages[j];
                }

                res = AddCrcToPacketEnd(new ByteArr(res)).Bytes;

                return res;
            }
            set
            {
                // There is no try/catch here, so a value shorter than the header or the declared
                // message length throws IndexOutOfRangeException directly. Fields read before that
                // point keep their new values.
                int i = 0;

                //hlavička
                _Options[0] = value[i++];

                for (int j = 0; j < _AckNumber.Length; j++)
                {
                    _AckNumber[j] = value[i++];
                }

                for (int j = 0; j < _PacketTime_Time.Length; j++)
                {
                    _PacketTime_Time[j] = value[i++];
                }

                for (int j = 0; j < _PhoneNumber.Length; j++)
                {
                    // Each byte becomes a char in the range 0 to 255, mirroring how the getter
                    // writes them.
                    _PhoneNumber[j] = (char)value[i++];
                }

                // Example: a length byte of 4 at index 27 makes the loop below read value[28]
                // through value[31] as the message; anything after that is ignored.
                _Length[0] = value[i++];

                //data
                _Messages = new ByteArr(_Length[0]);
                for (int j = 0; j < _Messages.Length; j++)
                {
                    _Messages[j] = value[i++];
                }
            }
        }

        public string Packet_RadimString
        {
            // Example: bytes 01 0A give "0x010A", since BitConverter.ToString separates the bytes
            // with dashes, which are then stripped.
            get { return "0x" + BitConverter.ToString(Packet).Replace("-", ""); }
        }

        public string Packet_HexString
        {
            // Formats through ByteArr.Hex rather than BitConverter.
            get { return new ByteArr(Packet).Hex; }
        }

        public string PacketString
        {
            get { return new ByteArr(Packet).String;}
        }


        public byte Options
        {
            get { return _Options[0]; }
            set { _Options[0] = value; }
        }

        /// <summary>
        /// Each option is one bit, so several can be combined in the Options byte.
        /// </summary>
        public class SMS_Flags 
        {
            public const byte optAckRequest = 1;
            public const byte optAck = 2;
            public const byte optNoAck = 4;
            public const byte optBinary = 8;
            public const byte optUseGSM = 16;
            public const byte optNationalNumber = 32;
        }

        public bool Binary
        {
            // Tests only the optBinary bit (8); other option bits do not affect the result.
            get { return (_Options[0] & SMS_Flags.optBinary) == SMS_Flags.optBinary; }
            set
            {
                if (value)
                {
                    _Options[0] = (byte)(_Options[0] | SMS_Flags.optBinary);
                }
                else
                {
                    _Options[0] = (byte)(_Options[0] & ~SMS_Flags.optBinary);
                }
            }
        }

        /// <summary>
        /// Example: AddFlags(SMS_Flags.optAckRequest, SMS_Flags.optBinary) on an options byte of 0
        /// gives 9. This method only adds bits; clearing one needs Binary or Options.
        /// </summary>
        public void AddFlags(params byte[] P)
        {
            for (int i = 0; i < P.Length; i++)
            {
                _Options[0] = (byte)(_Options[0] | P[i]);
            }
        }

        /// <summary>
        /// Only the ack number is set here. The time and phone fields are set separately through
        /// SetSMSTime and SetAnswerPhoneNumber.
        /// </summary>
        public UDP_OnePacket(ushort Unique_Ack_Number)
        {
            _AckNumber.Value16 = Unique_Ack_Number;
        }

        public void SetAnswerPhoneNumber(string PhoneNumber)
        {
            // A string longer than 17 characters throws IndexOutOfRangeException. The field is
            // cleared first, so a shorter one leaves no earlier characters in the tail.
            Array.Clear(_PhoneNumber, 0, _PhoneNumber.Length);
            for (int i = 0; i < PhoneNumber.Length; i++)
            {
                _PhoneNumber[i] = PhoneNumber[i];
            }
        }

        public void SetSMSTime(DateTime date)
        {
            // The year is stored as an offset, so 2000 gives 0. Convert.ToByte throws
            // OverflowException for years before 2000 or after 2255. The seventh byte is written
            // as 0.
            _PacketTime_Time[0] = Convert.ToByte(date.Year - 2000);
            _PacketTime_Time[1] = Convert.ToByte(date.Month);
            _PacketTime_Time[2] = Convert.ToByte(date.Day);
            _PacketTime_Time[3] = Convert.ToByte(date.Hour);
            _PacketTime_Time[4] = Convert.ToByte(date.Minute);
            _PacketTime_Time[5] = Convert.ToByte(date.Second);
            _PacketTime_Time[6] = 0;
        }

        /// <summary>
        /// Holds one command's connection, packet and bookkeeping data as public fields.
        /// </summary>
        public class Command_Info
        {
            public System.Net.Sockets.TcpClient TcpClient;

            /// <summary>
            /// Pro prikazy na KT jsou paket + podpis
            /// </summary>
            public ByteArr baPacket;

            /// <summary>
            /// Pro prikazy na KT je paket (+ volitelny podpis) odpovedi
            /// </summary>
            public ByteArr baResponsePacket;

            public ushort ACK;

            public bool Found;

            /// <summary>
            /// Clear resets each field to the value its initializer gives, except PhoneNumber,
            /// which becomes string.Empty here but starts as null.
            /// </summary>
            public void Clear()
            {
                TcpClient = null;
                baPacket = null;
                baResponsePacket = null;
                ACK = 0;
                Found = false;

                Action = -1;
                IdCmd = -1;
                IdCar = -1;
                IdMj = -1;
                PhoneNumber = string.Empty;
                SerNoMj = string.Empty;
                Skupina = string.Empty;
                CarName = string.Empty;
                CarFullName = string.Empty;
                CommandType = string.Empty;
                CommandText = string.Empty;
                CommandData = null;
                CommandLabel = string.Empty;
                CommandName = string.Empty;
                StepLabel = string.Empty;
                Attempts = -1;

                CarStatus = 0;
                SPZ = string.Empty;
                IP = string.Empty;
                Port = 0;
                IdProtocol = 0;
                Info = string.Empty;
                LockLine = 0;
                Answer = null;
                // new DateTime() is DateTime.MinValue, the same value these fields hold before
                // they are first assigned.
                CommandSend = new DateTime();
                CommandAnswered = new DateTime();

                userID = -1;
                msgID = -1;
                eventID = -1;
                udalostID = -1;
            }

            public int Action = -1; //Co se bude provadet
            public int IdCmd = -1;
            public int IdCar = -1;
            public int IdMj = -1;
            public string PhoneNumber;
            public string SerNoMj = string.Empty;
            public string Skupina = string.Empty;
            public string CarName = string.Empty;
            public string CarFullName = string.Empty;
            public string CommandType = string.Empty;
            public string CommandText = string.Empty;
            public byte[] CommandData;
            public string CommandLabel = string.Empty;
            public string CommandName = string.Empty;
            public string StepLabel = string.Empty;
            public int Attempts = -1;

            public int CarStatus;

            #region U udp prikazu jeste IP a port pro odeslani na VP
            public string SPZ = string.Empty;
            public string IP = string.Empty;
            public int Port;
            public IPEndPoint Addres
            {
                // IP is parsed on every read, so with the default empty IP this getter throws
                // FormatException until IP or Addres has been set.
                get { return new IPEndPoint(IPAddress.Parse(IP), Port); }
                // A null assignment is ignored, and IP and Port keep their values.
                set { if (value != null) { IP = value.Address.ToString(); Port = value.Port; } }
            }
            public int IdProtocol;
            public string Info = string.Empty;
            #endregion

            public int LockLine; //Promenna pro mezi vlakenne zamykani linky pro jejich bezpecne zruseni

            public ByteArr Answer; //Odpoved OR informace o chybe

            public DateTime CommandSend;
            public DateTime CommandAnswered;

            #region Vnitřní proměnné (z Audity)
            public int userID = -1;
            public int msgID = -1;
            public int eventID = -1;
            public int udalostID = -1;
            #endregion

            /// <summary>
            /// MemberwiseClone copies field values only. The copy therefore shares the TcpClient,
            /// baPacket, baResponsePacket, CommandData and Answer objects with the original, and a
            /// change to one of them shows through both.
            /// </summary>
            public Command_Info DeepCopy()
            {
                return (Command_Info)this.MemberwiseClone();
            }

            public override string ToString()
            {
                // Prints only identification and routing fields; packets, command text and
                // timestamps are left out.
                return string.Format("ACK = {0}, ID_CAR = {1}, ID_MJ = {2}, MJ_SerNo = {3}, Found = {4}, Action = {5}, IP = {6}, Port = {7}, SPZ = {8}, IdProtocol = {9}", ACK, IdCar, IdMj, SerNoMj, Found, Action, IP, Port, SPZ, IdProtocol);
            }
        }
    }
}

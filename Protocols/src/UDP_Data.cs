/*
 * Builds request frames for a device and parses its answer frames. Every frame begins with a
 * 7-byte head: a start byte (0x85 toward the device, 0x05 back), a command type, an extra byte,
 * two ack bytes and two length bytes. Generators write the head and payload and pass the frame to
 * AddCrcToPacketEnd from the base class. Each parser checks the head against one expected command
 * and the extYes answer, stores head fields in this instance, puts a payload object in _Data and
 * returns this, or returns null. The typed properties read _Data and throw ArgumentException if it
 * holds a different payload type.
 */
using System;
using System.Text;
using Common;

namespace Protocols
{
    /// <summary>
    /// Parsers overwrite the head fields as they check them. A failed parse can therefore leave
    /// values from a partly read frame, and _Data keeps the payload of the last parse that reached
    /// its assignment.
    /// </summary>
    public class UDP_Data:Packet
    {
        #region Command types

        /// <summary>
        /// Type byte values, shared by requests and the answers checked for them.
        /// </summary>
        public class CommType
        {
            public const byte typeGetInfo = 1;
            public const byte typeBuffer = 3;
            public const byte typeConfig = 5;
            public const byte typeUpgrade = 6;
            public const byte typeRootBuffer = 7;
            public const byte typeExtraData = 9;
            public const byte typeMjInfo = 10;
        }

        /// <summary>
        /// Requests values go into the extra byte of outgoing frames; parsers accept only extYes,
        /// so any other answer value makes them return null.
        /// </summary>
        private class _Extra
        {
            public class Requests
            {
                public const byte extRead = 0;
                public const byte extWrite = 1;
                public const byte extFinish = 2;
            }
            public class Answers
            {
                public const byte extNO = 2;
                public const byte extYes = 3;
                public const byte extBadCommand = 0x90;
                public const byte extCommandIsNotSupported = 0x91;
            }
        }
        #endregion

        #region Packet Structure
        private const byte Start_Char_MU_to_PC = 0x05;
        private const byte Start_Char_PC_to_MU = 0x85;
        const byte StartChar_Length = 1;
        const byte Type_Length = 1;
        const byte Extra_Length = 1;
        const byte AckNumber_Length = 2;
        const byte Length_Length = 2;

        /// <summary>
        /// Head fields written by the parsers; their lengths also add up to the 7-byte head size
        /// the generators allocate.
        /// </summary>
        ByteArr _StartChar = new ByteArr(StartChar_Length);
        ByteArr InfoType = new ByteArr(Type_Length);
        ByteArr Extra = new ByteArr(Extra_Length);
        ByteArr AckNumber = new ByteArr(AckNumber_Length);
        ByteArr Length = new ByteArr(Length_Length);
        #endregion

        /// <summary>
        /// Payload of the last successful parse: an MJInfoPacket, InfoPacket, ReadDataPacket or
        /// RooBuffer.
        /// </summary>
        public object _Data = null;

        #region Packet parsers



        /// <summary>
        /// Accepts only a 17-byte frame: 7 head bytes, 6 payload bytes (a 4-byte MJ value, major,
        /// minor) and 4 trailing bytes that are not read.
        /// </summary>
        public UDP_Data PacketIsAnswer_For_GetMJInfo(byte[] bytes)
        {
            try
            {
                if (bytes == null || bytes.Length != 17)
                    return null;
                int ind = 0;
                if ((_StartChar.Bytes[0] = bytes[ind++]) != Start_Char_MU_to_PC)
                    return null;
                if ((InfoType.Bytes[0] = bytes[ind++]) != CommType.typeMjInfo)
                    return null;
                if ((Extra.Bytes[0] = bytes[ind++]) != _Extra.Answers.extYes)
                    return null;
                // Get ACK
                Array.Copy(bytes, ind, AckNumber.Bytes, 0, 2);
                ind += 2;
                // reserved
                ind++;
                // Only the low length byte is stored and checked; Length.Bytes[0] is skipped
                // above, so it keeps whatever an earlier parse left.
                if ((Length.Bytes[1] = bytes[ind++]) != 6)
                    return null;
                _Data = new MJInfoPacket();
                Array.Copy(bytes, ind, (_Data as MJInfoPacket).MJ.Bytes, 0, 4);
                ind += 4;
                Array.Copy(bytes, ind++, (_Data as MJInfoPacket).VerzeMajor.Bytes, 0, 1);
                Array.Copy(bytes, ind++, (_Data as MJInfoPacket).VerzeMinor.Bytes, 0, 1);
                return this;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Accepts only a 34-byte frame: 7 head bytes, 23 payload bytes whose widths
        /// (1,1,1,1,2,2,2,2,2,2,1,2,2,2) sum to 23, and 4 trailing bytes that are not read. As in
        /// the MJ info answer, only the low length byte is checked.
        /// </summary>
        public UDP_Data PacketIsAnswer_For_GetInfoPacket(byte[] bytes)
        {
            try
            {
                if (bytes == null || bytes.Length != 34)
                    return null;
                int ind = 0;
                if ((_StartChar.Bytes[0] = bytes[ind++]) != Start_Char_MU_to_PC)
                    return null;
                if ((InfoType.Bytes[0] = bytes[ind++]) != CommType.typeGetInfo)
                    return null;
                if ((Extra.Bytes[0] = bytes[ind++]) != _Extra.Answers.extYes)
                    return null;
                // Get ACK
                Array.Copy(bytes, ind, AckNumber.Bytes, 0, 2);
                ind += 2;
                // reserved
                ind++;
                if ((Length.Bytes[1] = bytes[ind++]) != 23)
                    return null;
                _Data = new InfoPacket();
                Array.Copy(bytes, ind++, (_Data as InfoPacket).Version.Bytes, 0, 1);
                Array.Copy(bytes, ind++, (_Data as InfoPacket).LenRec_Buffer.Bytes, 0, 1);
                Array.Copy(bytes, ind++, (_Data as InfoPacket).Unknown_1.Bytes, 0, 1);
                Array.Copy(bytes, ind++, (_Data as InfoPacket).LenRec_Config.Bytes, 0, 1);
                Array.Copy(bytes, ind, (_Data as InfoPacket).LenRecUpgrade.Bytes, 0, 2);
                ind += 2;
                Array.Copy(bytes, ind, (_Data as InfoPacket).CountRec_Buffer.Bytes, 0, 2);
                ind += 2;
                Array.Copy(bytes, ind, (_Data as InfoPacket).Unknown_2.Bytes, 0, 2);
                ind += 2;
                Array.Copy(bytes, ind, (_Data as InfoPacket).CountRec_Config.Bytes, 0, 2);
                ind += 2;
                Array.Copy(bytes, ind, (_Data as InfoPacket).CountRec_Upgrade.Bytes, 0, 2);
                ind += 2;
                Array.Copy(bytes, ind, (_Data as InfoPacket).MaxInputBufferlength.Bytes, 0, 2);
                ind += 2;
                Array.Copy(bytes, ind++, (_Data as InfoPacket).Unknown_3.Bytes, 0, 1);
                Array.Copy(bytes, ind, (_Data as InfoPacket).Unknown_4.Bytes, 0, 2);
                ind += 2;
                Array.Copy(bytes, ind, (_Data as InfoPacket).LenRec_ExtraData.Bytes, 0, 2);
                ind += 2;
                Array.Copy(bytes, ind, (_Data as InfoPacket).CountRec_ExtraData.Bytes, 0, 2);
                ind += 2;
                return this;
            }
            catch
            {
                return null;
            }
        }



        /// <summary>
        /// There is no frame size check; the payload size comes from the length field. Bytes 0x00
        /// 0x0A give lenData 10: first record (2), record count (2), flags (1) and 5 data bytes. A
        /// null array, a frame shorter than lenData, or a lenData of 1 to 4 (which makes the copy
        /// length negative) makes indexing or Array.Copy throw, and the method returns null.
        /// </summary>
        public UDP_Data PacketIsAnswer_For_GetMjConfig(byte[] bytes)
        {
            try
            {
                int ind = 0;
                if ((_StartChar.Bytes[0] = bytes[ind++]) != Start_Char_MU_to_PC)
                    return null;
                if ((InfoType.Bytes[0] = bytes[ind++]) != CommType.typeConfig)
                    return null;
                if ((Extra.Bytes[0] = bytes[ind++]) != _Extra.Answers.extYes)
                    return null;
                // Get ACK
                Array.Copy(bytes, ind, AckNumber.Bytes, 0, 2);
                ind += 2;
                Array.Copy(bytes, ind, Length.Bytes, 0, 2);
                ind += 2;
                // Passing the two length bytes in reverse order to BitConverter.ToUInt16 reads
                // them high byte first on a little-endian machine.
                ushort lenData = BitConverter.ToUInt16(new byte[] { Length.Bytes[1], Length.Bytes[0] }, 0);
                if (lenData == 0)
                    return null;
                _Data = new ReadDataPacket((ushort)(lenData-5));
                Array.Copy(bytes, ind, (_Data as ReadDataPacket).FirstRecord.Bytes, 0, 2);
                ind += 2;
                Array.Copy(bytes, ind, (_Data as ReadDataPacket).CountRecord.Bytes, 0, 2);
                ind += 2;
                Array.Copy(bytes, ind, (_Data as ReadDataPacket).Flags.Bytes, 0, 1);
                ind += 1;
                Array.Copy(bytes, ind, (_Data as ReadDataPacket).Data.Bytes, 0, lenData-5);                
                return this;
            }
            catch
            {
                return null;
            }
           
        }

        /// <summary>
        /// Accepts a config, upgrade or extra-data answer with extYes. It stores the ack and length
        /// and leaves _Data as it was.
        /// </summary>
        public UDP_Data PacketIsAnswer_For_WriteBytesToMJ(byte[] bytes)
        {
            try
            {
                int ind = 0;
                if ((_StartChar.Bytes[0] = bytes[ind++]) != Start_Char_MU_to_PC)
                    return null;
                InfoType.Bytes[0] = bytes[ind];
                if (InfoType.Bytes[0] != CommType.typeConfig && InfoType.Bytes[0] != CommType.typeUpgrade && InfoType.Bytes[0] != CommType.typeExtraData)
                    return null;
                else
                    ind++;
                if ((Extra.Bytes[0] = bytes[ind++]) != _Extra.Answers.extYes)
                    return null;
                // Get ACK
                Array.Copy(bytes, ind, AckNumber.Bytes, 0, 2);
                ind += 2;
                Array.Copy(bytes, ind, Length.Bytes, 0, 2);
                ind += 2;
                return this;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Same layout and length handling as PacketIsAnswer_For_GetMjConfig, but it expects the
        /// buffer type.
        /// </summary>
        public UDP_Data PacketIsAnswer_For_ReadMJData(byte[] bytes)
        {
            try
            {
                int ind = 0;
                if ((_StartChar.Bytes[0] = bytes[ind++]) != Start_Char_MU_to_PC)
                    return null;
                if ((InfoType.Bytes[0] = bytes[ind++]) != CommType.typeBuffer)
                    return null;
                if ((Extra.Bytes[0] = bytes[ind++]) != _Extra.Answers.extYes)
                    return null;
                // Get ACK
                Array.Copy(bytes, ind, AckNumber.Bytes, 0, 2);
                ind += 2;
                Array.Copy(bytes, ind, Length.Bytes, 0, 2);
                ind += 2;
                ushort lenData = BitConverter.ToUInt16(new byte[] { Length.Bytes[1], Length.Bytes[0] }, 0);
                if (lenData == 0)
                    return null;
                _Data = new ReadDataPacket((ushort)(lenData-5));
                Array.Copy(bytes, ind, (_Data as ReadDataPacket).FirstRecord.Bytes, 0, 2);
                ind += 2;
                Array.Copy(bytes, ind, (_Data as ReadDataPacket).CountRecord.Bytes, 0, 2);
                ind += 2;
                Array.Copy(bytes, ind, (_Data as ReadDataPacket).Flags.Bytes, 0, 1);
                ind += 1;
                Array.Copy(bytes, ind, (_Data as ReadDataPacket).Data.Bytes, 0, lenData-5);
                return this;
                
            }
            catch
            {
                return null;
            }
        }


        /// <summary>
        /// Reads only a 2-byte block count after the head; the stored length field is not compared
        /// with anything.
        /// </summary>
        public UDP_Data PacketIsAnswer_For_RootBuffer(byte[] bytes)
        {
            try
            {
                int ind = 0;
                if ((_StartChar.Bytes[0] = bytes[ind++]) != Start_Char_MU_to_PC)
                    return null;
                if ((InfoType.Bytes[0] = bytes[ind++]) != CommType.typeRootBuffer)
                    return null;
                if ((Extra.Bytes[0] = bytes[ind++]) != _Extra.Answers.extYes)
                    return null;
                // Get ACK
                Array.Copy(bytes, ind, AckNumber.Bytes, 0, 2);
                ind += 2;
                Array.Copy(bytes, ind, Length.Bytes, 0, 2);
                ind += 2;

                _Data = new RooBuffer();
                Array.Copy(bytes, ind, (_Data as RooBuffer).Blocks.Bytes, 0, 2);
                ind += 2;
                return this;

            }
            catch
            {
                return null;
            }
        }

        #endregion
        #region Packet generators

        /// <summary>
        /// A 7-byte head with length zero and no payload, passed to AddCrcToPacketEnd.
        /// </summary>
        public ByteArr Get_InfoPacket(ushort Ack)
        {
            int ind = 0;
            ByteArr outBytes = new ByteArr(_StartChar.Length + InfoType.Length + Extra.Length + AckNumber.Length + Length.Length);
            outBytes[ind++] = Start_Char_PC_to_MU;
            outBytes[ind++] = CommType.typeGetInfo;
            outBytes[ind++] = _Extra.Requests.extRead;
            // GetBytes(Ack)[1] followed by [0] writes the high byte first on a little-endian
            // machine: Ack 0x0102 gives 0x01, 0x02.
            outBytes[ind++] = BitConverter.GetBytes(Ack)[1];
            outBytes[ind++] = BitConverter.GetBytes(Ack)[0];
            outBytes[ind++] = 0;
            outBytes[ind++] = 0;
            outBytes = AddCrcToPacketEnd(outBytes);
            return outBytes;
        }

        /// <summary>
        /// Same request as Get_InfoPacket, but with the MJ info type.
        /// </summary>
        public ByteArr Get_MJInfoPacket(ushort Ack)
        {
            int ind = 0;
            ByteArr outBytes = new ByteArr(_StartChar.Length + InfoType.Length + Extra.Length + AckNumber.Length + Length.Length);
            outBytes[ind++] = Start_Char_PC_to_MU;
            outBytes[ind++] = CommType.typeMjInfo;
            outBytes[ind++] = _Extra.Requests.extRead;
            outBytes[ind++] = BitConverter.GetBytes(Ack)[1];
            outBytes[ind++] = BitConverter.GetBytes(Ack)[0];
            outBytes[ind++] = 0;
            outBytes[ind++] = 0;
            outBytes = AddCrcToPacketEnd(outBytes);
            return outBytes;
        }


        /// <summary>
        /// An 11-byte request: a head with length 4, then the first record and the record count,
        /// each high byte first. PacketIsAnswer_For_GetMjConfig parses the matching answer.
        /// </summary>
        public ByteArr  Get_ReadMJConfigPacket(ushort Ack, ushort FirstAskedPacket, ushort RecordCount)
        {
            int ind = 0;
            ByteArr outBytes = new ByteArr(_StartChar.Length + InfoType.Length + Extra.Length + AckNumber.Length + Length.Length + 4);
            outBytes[ind++] = Start_Char_PC_to_MU;
            outBytes[ind++] = CommType.typeConfig;
            outBytes[ind++] = _Extra.Requests.extRead;
            outBytes[ind++] = BitConverter.GetBytes(Ack)[1];
            outBytes[ind++] = BitConverter.GetBytes(Ack)[0];
            outBytes[ind++] = 0;
            outBytes[ind++] = 4;
            outBytes[ind++] = BitConverter.GetBytes(FirstAskedPacket)[1];
            outBytes[ind++] = BitConverter.GetBytes(FirstAskedPacket)[0];
            outBytes[ind++] = BitConverter.GetBytes(RecordCount)[1];
            outBytes[ind++] = BitConverter.GetBytes(RecordCount)[0];
            outBytes = AddCrcToPacketEnd(outBytes);
            return outBytes;
        }    

        /// <summary>
        /// Same as Get_ReadMJConfigPacket, but with the buffer type; PacketIsAnswer_For_ReadMJData
        /// parses the answer.
        /// </summary>
        public ByteArr Get_ReadMJDataPacket(ushort Ack, ushort FirstAskedPacket, ushort RecordCount)
        {
            int ind = 0;
            ByteArr outBytes = new ByteArr(_StartChar.Length + InfoType.Length + Extra.Length + AckNumber.Length + Length.Length + 4);
            outBytes[ind++] = Start_Char_PC_to_MU;
            outBytes[ind++] = CommType.typeBuffer;
            outBytes[ind++] = _Extra.Requests.extRead;
            outBytes[ind++] = BitConverter.GetBytes(Ack)[1];
            outBytes[ind++] = BitConverter.GetBytes(Ack)[0];
            outBytes[ind++] = 0;
            outBytes[ind++] = 4;
            outBytes[ind++] = BitConverter.GetBytes(FirstAskedPacket)[1];
            outBytes[ind++] = BitConverter.GetBytes(FirstAskedPacket)[0];
            outBytes[ind++] = BitConverter.GetBytes(RecordCount)[1];
            outBytes[ind++] = BitConverter.GetBytes(RecordCount)[0];
            outBytes = AddCrcToPacketEnd(outBytes);
            return outBytes;
        }


        /// <summary>
        /// Splits bytes into frames of whole records, up to three per frame, each with the next ack
        /// value. An empty input yields an empty array, and a LenRec of zero throws
        /// DivideByZeroException.
        /// </summary>
        public ByteArr[] Get_WritePacket(ushort Ack, ByteArr bytes, ushort LenRec, ushort MaxInputBUfferlength, byte WriteType)
        {
            System.Collections.ArrayList outArrayList = new System.Collections.ArrayList(100);
            ushort Max_Packet_len = MaxInputBUfferlength < 512 ? MaxInputBUfferlength : (ushort)512;// Max lenght than receives MJ
            // zbytek is 15: the 7-byte head, the first-record index (2), the record count (2) and
            // 4 more bytes. Those 4 are subtracted from the room for data but left out of
            // PacketLength.
            ushort zbytek = (ushort)(_StartChar.Length + InfoType.Length + Extra.Length + AckNumber.Length + Length.Length + 4 + 4);
            ushort MaxPacketLen=(ushort)(Max_Packet_len - zbytek);

            // Example: MaxInputBUfferlength 600 and LenRec 100 give a 512 cap and 497 bytes of
            // room. 497 / 100 = 4, which is capped to 3 records, so DataToSend is 300 and
            // PacketLength is 11 + 300 = 311.
            ushort numberRecOfRecSend = MaxPacketLen / LenRec > 3 ? (ushort)3 : (ushort)(MaxPacketLen / LenRec);
            ushort DataToSend = (ushort)(numberRecOfRecSend * LenRec);
            ushort PacketLength = (ushort)(zbytek - 4+DataToSend);
            int SendBytes = 0;
            int NumberOfRecSend = 0;
             while (SendBytes < bytes.Length)
            {
                // Continuing with 700 bytes: the frames carry bytes 0–299 (from record 0, count 3)
                // and 300–599 (from 3, count 3). The last frame carries 100 bytes, with
                // PacketLength 111 and count (100 + 99) / 100 = 1, from record 6. Rounding up
                // counts a partial record as one, and the count is recomputed only when more than
                // one record per frame was planned.
                if (SendBytes + DataToSend > bytes.Length)
                {
                    DataToSend = (ushort)(bytes.Length - SendBytes);
                    PacketLength = (ushort)(zbytek - 4+DataToSend);
                    if(numberRecOfRecSend>1)
                        numberRecOfRecSend =(ushort)( (DataToSend + LenRec - 1) / LenRec);
                }
                int ind = 0;
                ByteArr outBytes = new ByteArr(PacketLength);
                outBytes[ind++] = Start_Char_PC_to_MU;
                outBytes[ind++] = WriteType;
                outBytes[ind++] = _Extra.Requests.extWrite;
                outBytes[ind++] = BitConverter.GetBytes(Ack)[1];
                outBytes[ind++] = BitConverter.GetBytes(Ack)[0];
                // Each frame takes the current ack, which is then incremented, wrapping from 65535
                // to 0.
                Ack++;
                // The length field covers the 4 record-index bytes plus the data; DataToSend + 4
                // is an int, so [1] and [0] are its low two bytes.
                outBytes[ind++] = BitConverter.GetBytes(DataToSend+4)[1];
                outBytes[ind++] = BitConverter.GetBytes(DataToSend + 4)[0];
                // NumberOfRecSend is the running count of records already sent, so it is the index
                // of this frame's first record.
                outBytes[ind++] = BitConverter.GetBytes(NumberOfRecSend)[1];
                outBytes[ind++] = BitConverter.GetBytes(NumberOfRecSend)[0];
                outBytes[ind++] = BitConverter.GetBytes(numberRecOfRecSend)[1];
                outBytes[ind++] = BitConverter.GetBytes(numberRecOfRecSend)[0];
                Array.Copy(bytes.Bytes, SendBytes, outBytes.Bytes, ind, DataToSend);
                outBytes = AddCrcToPacketEnd(outBytes);
                outArrayList.Add(outBytes);
                NumberOfRecSend += numberRecOfRecSend;
                SendBytes += DataToSend;

            }
            ByteArr[] outByteArr = new ByteArr[outArrayList.Count];
            for (int i = 0; i < outArrayList.Count; i++)
                outByteArr[i] = outArrayList[i] as ByteArr;
            return outByteArr;
        }

        /// <summary>
        /// The finish request always carries typeConfig, whatever type the write frames used.
        /// </summary>
        public ByteArr Get_EndPacket(ushort Ack)
        {
            int ind = 0;
            ByteArr outBytes = new ByteArr(_StartChar.Length + InfoType.Length + Extra.Length + AckNumber.Length + Length.Length);
            outBytes[ind++] = Start_Char_PC_to_MU;
            outBytes[ind++] = CommType.typeConfig;
            outBytes[ind++] = _Extra.Requests.extFinish;
            outBytes[ind++] = BitConverter.GetBytes(Ack)[1];
            outBytes[ind++] = BitConverter.GetBytes(Ack)[0];
            outBytes[ind++] = 0;
            outBytes[ind++] = 0;
            outBytes = AddCrcToPacketEnd(outBytes);
            return outBytes;
        }

        /// <summary>
        /// A 15-byte request: a head with length 8, a zero byte, then DT as year, month, day, hour,
        /// minute and second.
        /// </summary>
        public ByteArr Get_RootBuffer(ushort Ack,DateTime DT)
        {
            int ind = 0;
            ByteArr outBytes = new ByteArr(_StartChar.Length + InfoType.Length + Extra.Length + AckNumber.Length + Length.Length + 8);
            outBytes[ind++] = Start_Char_PC_to_MU;
            outBytes[ind++] = CommType.typeRootBuffer;
            outBytes[ind++] = _Extra.Requests.extRead;
            outBytes[ind++] = BitConverter.GetBytes(Ack)[1];
            outBytes[ind++] = BitConverter.GetBytes(Ack)[0];
            outBytes[ind++] = 0;
            outBytes[ind++] = 8;
            outBytes[ind++] = 0;
            // Keeps two year digits, the same form TSMS_Time stores.
            outBytes[ind++] = (byte)(DT.Year % 100);
            outBytes[ind++] = (byte)DT.Month;
            outBytes[ind++] = (byte)DT.Day;
            outBytes[ind++] = (byte)DT.Hour;
            outBytes[ind++] = (byte)DT.Minute;
            outBytes[ind++] = (byte)DT.Second;

            outBytes = AddCrcToPacketEnd(outBytes);
            return outBytes;
        }
        #endregion
        #region Packet Data structures
        /// <summary>
        /// Structure of  Answer for Command GetMJInfo
        /// </summary>
        public class MJInfoPacket
        {
            /// <summary>
            /// MJ_SerNo returns this 4-byte value's Value32 as a decimal string.
            /// </summary>
            public ByteArr MJ = new ByteArr(4);
            public ByteArr VerzeMajor = new ByteArr(1);
            public ByteArr VerzeMinor = new ByteArr(1);

            public override String ToString()
            {
                return "MJ = " + MJ.Value32 + "; VerzeMajor = " + VerzeMajor.Value32 + "; VerzeMinor = " + VerzeMinor.Value32;
            }
        }

        /// <summary>
        /// Structure of  Answer for Command GetInfo
        /// </summary>
        public class InfoPacket
        {
            /// <summary>
            /// Order and widths match the copy sequence in PacketIsAnswer_For_GetInfoPacket; the
            /// Unknown_ fields are filled but no accessor here reads them.
            /// </summary>
            public ByteArr Version = new ByteArr(1);
            public ByteArr LenRec_Buffer = new ByteArr(1);
            public ByteArr Unknown_1 = new ByteArr(1);
            public ByteArr LenRec_Config = new ByteArr(1);
            public ByteArr LenRecUpgrade = new ByteArr(2);
            public ByteArr CountRec_Buffer = new ByteArr(2);
            public ByteArr Unknown_2 = new ByteArr(2);
            public ByteArr CountRec_Config = new ByteArr(2);
            public ByteArr CountRec_Upgrade = new ByteArr(2);
            public ByteArr MaxInputBufferlength = new ByteArr(2);
            public ByteArr Unknown_3 = new ByteArr(1);
            public ByteArr Unknown_4 = new ByteArr(2);
            public ByteArr LenRec_ExtraData = new ByteArr(2);
            public ByteArr CountRec_ExtraData = new ByteArr(2);

            public override String ToString()
            {
                return "Version = " + Version.Hex + "; LenRec_Buffer = " + LenRec_Buffer.Hex + "\r\nLenRec_Config = " + LenRec_Config.Hex +
                    "; LenRecUpgrade = " + LenRecUpgrade.Hex + "\r\nCountRec_Buffer = " + CountRec_Buffer.Hex + "; CountRec_Config = " + CountRec_Config + "\r\nCountRec_Upgrade = " + CountRec_Upgrade.Hex +
                    "; MaxInputBufferlength = " + MaxInputBufferlength + "\r\nLenRec_ExtraData = " + LenRec_ExtraData.Hex + "; CountRec_ExtraData = " + CountRec_ExtraData.Hex;
            }
        }

        /// <summary>
        /// Structure of Answer for Command Read configuration
        /// </summary>
        public class ReadDataPacket      
        {
            public override string ToString()
            {
                return "FirstRecord = " + FirstRecord.Hex + "; CountRecord = " + CountRecord.Hex + "; Flags = " + Flags+"; Data = "+Data.Hex;
            }
			/// <summary>
			/// Data has no default size; the parsers pass the length field minus 5, the bytes of
			/// first record, count and flags.
			/// </summary>
			public ByteArr  Data;
			
			public ByteArr FirstRecord = new ByteArr(2);
            public ByteArr CountRecord = new ByteArr(2);
			public ByteArr Flags = new ByteArr(1);
            public ReadDataPacket(ushort Datalength)
            {
                Data = new ByteArr(Datalength);
            }
        }

        /// <summary>
        /// Structure of Answer for Command Root buffer
        /// </summary>
        public class RooBuffer
        {
            public ByteArr Blocks = new ByteArr(2);
       
            public override string ToString()
            {
                return "Blocks = "+Blocks.Hex;
            }
        }
        /// <summary>
        /// Holds the ack bytes of the last parse that passed the start, type and extra checks, even
        /// if that parse later returned null.
        /// </summary>
        public ushort ACK
        {
            get { return AckNumber.Value16; }
        }
        /// <summary>
        /// Throws unless the last stored payload is an MJInfoPacket.
        /// </summary>
        public string MJ_SerNo 
        {
            get { if (_Data is MJInfoPacket)
                return (_Data as MJInfoPacket).MJ.Value32.ToString();
            else throw new ArgumentException();
            }
        }

        /// <summary>
        /// Unlike the other accessors, returns null rather than throwing when _Data is not a
        /// ReadDataPacket.
        /// </summary>
        public ReadDataPacket DataPacket
        {
            get
            {
                return _Data as ReadDataPacket  ;
                
            }
        }

        /// <summary>
        /// This and the InfoPacket accessors below throw ArgumentException unless the last stored
        /// payload came from a GetInfo answer.
        /// </summary>
        public ushort MaxInputBufferLength 
        {
            get
            {
                if (_Data is InfoPacket)
                    return (_Data as InfoPacket).MaxInputBufferlength.Value16;
                else throw new ArgumentException();
            }
        }

        public byte LenRec_Config
        {
            get
            {
                if (_Data is InfoPacket)
                    return (_Data as InfoPacket).LenRec_Config.ValueByte;
                else throw new ArgumentException();
            }
        }
        public ushort CountRec_Config
        {
            get
            {
                if (_Data is InfoPacket)
                    return (_Data as InfoPacket).CountRec_Config.Value16;
                else throw new ArgumentException();
            }
        }

        public byte LenRec_Buffer
        {
            get
            {
                if (_Data is InfoPacket)
                    return (_Data as InfoPacket).LenRec_Buffer.ValueByte;
                else throw new ArgumentException();
            }
        }
        public ushort CountRec_Buffer
        {
            get
            {
                if (_Data is InfoPacket)
                    return (_Data as InfoPacket).CountRec_Buffer.Value16;
                else throw new ArgumentException();
            }
        }
        
        public ushort LenRec_Upgrade
        {
            get
            {
                if (_Data is InfoPacket)
                    return (_Data as InfoPacket).LenRecUpgrade.Value16;
                else throw new ArgumentException();
            }
        }
        public ushort CountRec_Upgrade
        {
            get
            {
                if (_Data is InfoPacket)
                    return (_Data as InfoPacket).CountRec_Upgrade.Value16;
                else throw new ArgumentException();
            }
        }

        public ushort LenRec_ExtraData
        {
            get
            {
                if (_Data is InfoPacket)
                    return (_Data as InfoPacket).LenRec_ExtraData.Value16;
                else throw new ArgumentException();
            }
        }
        public ushort  CountRec_ExtraData
        {
            get
            {
                if (_Data is InfoPacket)
                    return (_Data as InfoPacket).CountRec_ExtraData.Value16;
                else throw new ArgumentException();
            }
        }

        /// <summary>
        /// Needs a RooBuffer stored by PacketIsAnswer_For_RootBuffer.
        /// </summary>
        public ushort Blocks
        {
            get
            {
                if (_Data is RooBuffer)
                    return (_Data as RooBuffer).Blocks.Value16;
                else throw new ArgumentException();
            }
        }



        #endregion
        /// <summary>
        /// MemberwiseClone copies field references, so the copy and the original share the same
        /// head ByteArr objects and the same _Data object.
        /// </summary>
        public UDP_Data DeepCopy()
        {
            return (UDP_Data)this.MemberwiseClone();
        }

        /// <summary>
        /// The payload is not printed; it appears only as the literal text "object".
        /// </summary>
        public override string ToString()
        {
            return String.Format("StartChar = {0}, InfoType = {1}, Extra = {2}, AckNumber = {3}, Length = {4}, Data = object"
                , this._StartChar.Hex, this.InfoType.Hex, this.Extra.Hex, this.AckNumber.Hex, this.Length.Hex);
        }
    }
}

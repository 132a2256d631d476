/*
 * Frames and parses a binary message laid out as a 0x40 0x40 head, a two-byte total length, a
 * one-byte version, a 20-byte serial number, a two-byte protocol type, a variable content area, a
 * two-byte CRC and a 0x0d 0x0a tail. The fixed fields add up to 31 bytes, so the content length is
 * always the total minus 31. Incoming bytes are usually screened with IsIt and PacketCrcOk and
 * then handed to the Packet setter, which splits them into the private ByteArr fields. Outgoing
 * messages are built by calling SetStaticValues, setting SerialNumber, ProtocolType and content,
 * then reading Packet, which fills in the length and CRC.
 */
using System;
using Common;

namespace Protocols
{
    /// <summary>
    /// Each field is held in its own ByteArr, and the Packet property joins or splits them in the
    /// fixed order head, length, version, serial, type, content, CRC, tail.
    /// </summary>
    public class ChinaLitePacket : Packet
    {
        /// <summary>
        /// 协议版本
        /// </summary>
        private const int ProtocolVersion = 0x03;
        
        //固定长度值
        /// <summary>
        /// 协议头的长度
        /// </summary>
        private const byte Head_Length = 0x02;
        /// <summary>
        /// 协议长度的长度
        /// </summary>
        private const byte Length_Length = 0x02;//协议长度的长度
        /// <summary>
        /// 协议版本的长度
        /// </summary>
        private const byte Version_Length = 0x01;
        /// <summary>
        /// 唯一号的长度
        /// </summary>
        private const byte SerialNumber_Length = 0x14;
        /// <summary>
        /// 协议类型的长度
        /// </summary>
        private const byte ProtocolType_Length = 0x02;
        /// <summary>
        /// 报文区的初始长度
        /// </summary>
        private const int Content_Length = 0;
        /// <summary>
        /// 校验的长度
        /// </summary>
        private const byte Crc_Length = 0x02;//校验的长度
        /// <summary>
        /// 协议尾的长度
        /// </summary>
        private const byte Tail_Length = 0x02;//协议尾的长度
             


        /*************************************************************
        * 常用静态方法
        *************************************************************/
        /// <summary>
        /// 判断是否为本协议的报文
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static bool IsIt(byte[] bytes)
        {
            // A frame shorter than 8 bytes cannot hold both markers plus anything else, so it is
            // rejected before the indexing below.
            if (bytes.Length > 7)
            {
                // Only the head and tail markers are checked here; the length field and CRC are
                // not, so a true result still needs PacketCrcOk before the bytes are trusted.
                if ((bytes[0] == 0x40) && (bytes[1] == 0x40) && (bytes[bytes.Length-2] == 0x0d) && (bytes[bytes.Length-1] == 0x0a))
                {
                    return true;    
                }
            }
            return false;
        }
        /// <summary>
        /// 判断报文校验是否正确
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static bool PacketCrcOk(byte[] bytes)
        {
            if (bytes == null || bytes.Length < 8)
            {
                return false;
            }
            Crc16 crc = new Crc16();
            // The length passed stops before the two tail bytes, so the check covers everything up
            // to and including the CRC field, and a result of 0 is taken as a valid frame.
            if (crc.Crc16Check(bytes, (ushort)(bytes.Length-2)) == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取校验码
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static ushort GetCRC(byte[] bytes)
        {
            Crc16 crc = new Crc16();
            // The CRC is computed over the whole array given, so callers must pass only the bytes
            // that precede the CRC field.
            return crc.Crc16Make(bytes, (ushort)bytes.Length);
        }
        /// <summary>
        /// 设置协议头、协议版本和协议尾的固定值
        /// </summary>
        public void SetStaticValues()
        {
            //协议头
            _Head[0] = 0x40;
            // These markers are what IsIt looks for on the receiving side.
            _Head[1] = 0x40;
            //协议版本
            _Version[0] = ProtocolVersion;
            //协议尾
            _Tail[0] = 0x0d;
            // The Packet getter copies the head, version and tail as they stand, so call this
            // before building an outgoing packet.
            _Tail[1] = 0x0a;
        }

        /// <summary>
        /// 原始报文
        /// </summary>
        private ByteArr _Source = new ByteArr(0, true);

        /// <summary>
        /// 协议头，目前固定值为 0x40,0x40
        /// </summary>
        private ByteArr _Head = new ByteArr(Head_Length, true);
        /// <summary>
        /// 协议长度
        /// </summary>
        private ByteArr _Length = new ByteArr(Length_Length, true);
        /// <summary>
        /// 协议版本
        /// </summary>
        private ByteArr _Version = new ByteArr(Version_Length, true);
        /// <summary>
        /// 唯一号
        /// </summary>
        private ByteArr _SerialNumber = new ByteArr(SerialNumber_Length, true);
        /// <summary>
        /// 协议类型
        /// </summary>
        private ByteArr _ProtocolType = new ByteArr(ProtocolType_Length, true);
        /// <summary>
        /// 报文区
        /// </summary>
        private ByteArr _Content = new ByteArr(Content_Length, true);
        /// <summary>
        /// 校验环
        /// </summary>
        private ByteArr _Crc = new ByteArr(Crc_Length, true);
        /// <summary>
        /// 协议尾，目前固定值为 0x0d,0x0a
        /// </summary>
        private ByteArr _Tail = new ByteArr(Tail_Length, true);

        /// <summary>
        /// 设备终端唯一号 （ASCII 码字符串）
        ///按照ASCII码传输，长度不足20填充空
        /// </summary>
        public string SerialNumber
        {
            // The field is padded with NUL characters on write, so they are stripped here; for
            // example, a stored "ABC" followed by 17 NULs reads back as "ABC".
            get 
            {
                string str = string.Empty;
                //去0
                str = System.Text.Encoding.ASCII.GetString(_SerialNumber.Bytes).Replace("\0", "");
                return str; 
            }
            set 
            {
                // Values longer than 20 characters are refused rather than cut short.
                if ((value.ToString().Length) > SerialNumber_Length)
                {
                    throw new ArgumentException("Message '" + value.ToString() + "' is too length!");
                }
                
                _SerialNumber = new ByteArr(0, true);
                // Padding with 20 NULs and then taking the first 20 characters always yields
                // exactly 20; "ABC" becomes "ABC" plus 17 NULs.
                _SerialNumber.String = (value + new string('\0', SerialNumber_Length)).Substring(0, SerialNumber_Length);
            }
        }
        /// <summary>
        /// 协议类型
        /// </summary>
        public ushort ProtocolType
        {
            get
            {
                // The two-byte type is read and written through Value16, so its byte order is
                // whatever ByteArr uses.
                return _ProtocolType.Value16;
            }
            set
            {
                _ProtocolType.Value16 = value;
            }
        }
        /// <summary>
        /// 转换成二进制数据
        /// </summary>
        public byte[] Content_Byte
        {
            get { return _Content.Bytes; }
            set
            {
                // Content is limited to 255 bytes, so with the 31 fixed bytes a built packet is at
                // most 286 bytes long.
                if ((value.Length) > 255)
                {
                    throw new ArgumentException("Message '" + value.ToString() + "' is too length!");
                }
                // The length field is not touched here, because the Packet getter recomputes it
                // from the actual sizes each time it is read.
                _Content = new ByteArr(value.Length, true);
                //赋值
                _Content.Bytes = value;
            }
        }

        /// <summary>
        /// 转换成字符串
        /// </summary>
        public string Content_String
        {
            get { return _Content.String; }
            set
            {
                //获取字节数
                if ((value.ToString().Length) > 255)
                {
                    throw new ArgumentException("Message '" + value.ToString() + "' is too length!");
                }
                _Content = new ByteArr(value.ToString().Length, true);
                //赋值
                _Content.String = value;
                // Only the low byte of the length field is written here, and it holds the content
                // length alone; reading Packet later overwrites both bytes with the full packet
                // length.
                _Length[0] = (byte)(value.ToString().Length);

            }
        }
        /// <summary>
        /// 转换成16进制字符串
        /// </summary>
        public string Content_HexString
        {
            get { return _Content.Hex; }
        }
        /// <summary>
        /// 转换成16进制字符串 为了调试方便，很多地方都需要这个
        /// </summary>
        public string Content_Radim
        {
            get { return _Content.Radim; }
        }


        /**********************************************************************
        * 协议
        *********************************************************************/
        /// <summary>
        /// 获得二进制封包
        /// </summary>
        public byte[] Packet
        {
            get
            {
                int i = 0, j;
                // The total is the 31 fixed bytes plus the content; with 10 content bytes the
                // array is 41 bytes long.
                byte[] result = new byte[_Head.Length + _Length.Length + _Version.Length + _SerialNumber.Length + _ProtocolType.Length + _Content.Length + _Crc.Length + _Tail.Length];
                for (j = 0; j < _Head.Length; j++)
                {
                    result[i++] = _Head[j];
                }

                // The length field stores the length of the whole packet, head and tail included,
                // so the 41-byte example writes 41.
                _Length.Value16 = (ushort)result.Length;
                for (j = 0; j < _Length.Length; j++)
                {
                    result[i++] = _Length[j];
                }

                for (j = 0; j < _Version.Length; j++)
                {
                    result[i++] = _Version[j];
                }

                for (j = 0; j < _SerialNumber.Length; j++)
                {
                    result[i++] = _SerialNumber[j];
                }

                for (j = 0; j < _ProtocolType.Length; j++)
                {
                    result[i++] = _ProtocolType[j];
                }

                for (j = 0; j < _Content.Length; j++)
                {
                    result[i++] = _Content[j];
                }
                
                Crc16 crc = new Crc16();

                // The CRC covers every byte before the CRC field; in the 41-byte example that is
                // bytes 0 through 36, and the result goes into bytes 37 and 38 ahead of the two
                // tail bytes.
                _Crc.Value16 = crc.Crc16Make(result, (ushort)(_Head.Length + _Length.Length + _Version.Length + _SerialNumber.Length + _ProtocolType.Length + _Content.Length));
                for (j = 0; j < _Crc.Length; j++)
                {
                    result[i++] = _Crc[j];
                }
                
                for (j = 0; j < _Tail.Length; j++)
                {
                    result[i++] = _Tail[j];
                }

                return result;
            }//get
            set
            {
                int i = 0, j;

                // This adds up to 31, the size of a packet with empty content.
                int minLength = Head_Length + Length_Length + Version_Length + SerialNumber_Length + ProtocolType_Length + Crc_Length + Tail_Length;
                if (value == null || value.Length < minLength)
                {
                    throw new ArgumentException("Packet is too short!");
                }

                // The full input is kept in _Source, and its length, not the length field inside
                // the packet, decides how much content is read.
                _Source = new ByteArr(value.Length, true);

                for (j = 0; j < _Source.Length; j++)
                {
                    _Source[j] = value[i++];
                }

                // The index restarts at 0 because the same input is walked again field by field.
                i = 0;
                for (j = 0; j < _Head.Length; j++)
                {
                    _Head[j] = value[i++];
                }
                for (j = 0; j < _Length.Length; j++)
                {
                    _Length[j] = value[i++];
                }
                // The version field is one byte, so it is copied directly without a loop.
                _Version[0] = value[i++];
                for (j = 0; j < _SerialNumber.Length; j++)
                {
                    _SerialNumber[j] = value[i++];
                }
                for (j = 0; j < _ProtocolType.Length; j++)
                {
                    _ProtocolType[j] = value[i++];
                }          
               
                //报文内容
                _Content = new ByteArr(_Source.Length-31, true);
                // The 31 here is the same fixed size as minLength; a 40-byte input gives 9 content
                // bytes, the CRC at bytes 36 and 37 and the tail at 38 and 39.
                for (j = 0; j < (_Source.Length - 31); j++)
                {
                    _Content[j] = value[i++];
                }
               
                //报文校验码
                for (j = 0; j < _Crc.Length; j++)
                {
                    // The received CRC is stored as it is and not compared with the content;
                    // PacketCrcOk does that check separately.
                    _Crc[j] = value[i++];
                }
                //协议尾
                for (j = 0; j < _Tail.Length; j++)
                {
                    // The tail bytes are copied without being checked against 0x0d 0x0a.
                    _Tail[j] = value[i++];
                }
            }
        }


        /***************************************************************************
         * 输出
         ***************************************************************************/

        /// <summary>
        /// 获取Radim进制字符串
        /// </summary>
        public string Packet_RadimString
        {
            // BitConverter writes each byte as two uppercase hex digits joined by dashes, which
            // are removed, so a packet starting 0x40 0x40 yields "0x4040..."; each read rebuilds
            // the packet through the getter, recomputing length and CRC.
            get { return "0x" + BitConverter.ToString(this.Packet).Replace("-", ""); }
        }

        /// <summary>
        /// 获取16进制字符串
        /// </summary>
        public string Packet_HexString
        {
            // Rebuilds the packet on each read, like the other output properties.
            get { return new ByteArr(this.Packet).Hex; }
        }

        /// <summary>
        /// 获取字符串
        /// </summary>
        public string PacketString
        {
            get { return new ByteArr(this.Packet).String; }
        }

    }
}

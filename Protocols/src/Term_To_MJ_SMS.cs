/*
 * Builds and parses a fixed 191-byte SMS record. The record holds five one-byte header fields, a
 * 17-byte phone number, a 7-byte timestamp, a length byte and a 161-byte message area. NewMessage
 * fills a fresh instance and concatenates its fields in wire order. TryParseMessage reads the same
 * order back into another fresh instance, so the two must change together if the layout changes.
 * The instance these methods are called on only supplies the message size limit in NewMessage;
 * none of its own fields are written.
 */
using System;
using System.Text;
using Common;

namespace Protocols
{
    public class Term_To_MJ_SMS
    {
        #region Message Structure
        /// <summary>
        /// Keeps a timestamp as six one-byte fields plus a spare byte, with the year stored as its
        /// last two digits only.
        /// </summary>
        public class TSMS_Time
        {
            public const byte Length = 7;
            byte Year;
            byte Month;
            byte Day;
            byte Hour;
            byte Minute;
            byte Second;
            byte FreeByte;
            /// <summary>
            /// The getter emits all seven bytes, but the setter reads only the first six, so
            /// FreeByte keeps the zero the constructor gave it.
            /// </summary>
            public ByteArr OutputBytes
            {
                get
                {
                    byte[] SourcePole = { Year, Month, Day, Hour, Minute, Second, FreeByte };
                    return new ByteArr(SourcePole);
                }
                set
                {
                    Year = value.Bytes[0];
                    Month = value.Bytes[1];
                    Day = value.Bytes[2];
                    Hour = value.Bytes[3];
                    Minute = value.Bytes[4];
                    Second = value.Bytes[5];
                }
            }
            public DateTime SMS_Time
            {
                get
                {
                    // Integer division keeps only the thousands of the current year, giving 2000
                    // for any year from 2000 to 2999, so a stored Year of 24 yields 2024;
                    // out-of-range month, day or time bytes make the DateTime constructor throw.
                    return new DateTime(DateTime.Now.Year/1000*1000+Year, Month, Day, Hour, Minute, Second);
                }
            }

            public TSMS_Time()
            {
                // Substring(2) drops the first two characters of the year string, so a four-digit
                // year keeps its last two digits; each field below reads DateTime.Now separately.
                Year = Convert.ToByte(DateTime.Now.Year.ToString().Substring(2));
                Month = Convert.ToByte(DateTime.Now.Month);
                Day = Convert.ToByte(DateTime.Now.Day);
                Hour = Convert.ToByte(DateTime.Now.Hour);
                Minute = Convert.ToByte(DateTime.Now.Minute);
                Second = Convert.ToByte(DateTime.Now.Second);
                FreeByte = 0;
            }
        }
        #endregion
        private enum  MessageFlags
        {
            Text_SMS=0,
            Binary_SMS
            
        }

        #region Message Payload
        /// <summary>
        /// Fields are declared in wire order, and both NewMessage and TryParseMessage rely on this
        /// order and on these sizes.
        /// </summary>
        private ByteArr status = new ByteArr(1);
        public ByteArr flags = new ByteArr(1);
        private ByteArr sim_pos = new ByteArr(1);
        private ByteArr attempts_to_send = new ByteArr(1);
        private ByteArr TP_message_reference = new ByteArr(1);
        private ByteArr phone_number = new ByteArr(17);
        public TSMS_Time SMS_time = new TSMS_Time();
        private ByteArr len_mess = new ByteArr(1);
        public ByteArr message = new ByteArr(Max_Message_Length);
        #endregion
        public bool SmsFinished = false;
        /// <summary>
        /// 17 + 161 + 13 = 191, where 13 covers the five one-byte header fields, the 7-byte time
        /// and the length byte; this equals the sum of the field sizes above.
        /// </summary>
        public static short   SMS_Structure_Length
        {
            get { return (short)(Max_PhoneNumber_Length + Max_Message_Length + 13); }
            }

        public ByteArr Phone_number
        {
            get
            {
                ByteArr outPhoneNumber = null;
                // Copies phone bytes up to the first zero; if the first byte is zero nothing is
                // appended and the result stays null.
                for (int i = 0; i < phone_number.Length; i++)
                {
                    if (Convert.ToChar(phone_number[i]) == 0)
                        break;
                    outPhoneNumber += new ByteArr(1);
                    outPhoneNumber[outPhoneNumber.Length - 1] = phone_number[i];

                }
                return outPhoneNumber;
            }

           
        }


        public ByteArr Message
        {
            get { return message; }
            set { message = new ByteArr(value.Bytes); }
        }

        /// <summary>
        /// Checks the message against this instance's message field (161 bytes unless Message was
        /// replaced) and the phone against 17 characters, then fills a new instance. Each phone
        /// character must parse as a byte on its own, so only digits pass, and each is stored as
        /// its character code, e.g. "5" becomes 0x35. Flags are set to Binary_SMS, and the
        /// timestamp is the moment the new instance was built.
        /// </summary>
        public ByteArr NewMessage(byte[] Message,string PhoneNo)
        {
            if (Message.Length > this.message.Length)
                throw new ArgumentOutOfRangeException();
            Term_To_MJ_SMS newSMSData = new Term_To_MJ_SMS();
            newSMSData.len_mess.Bytes[0] = (byte)Message.Length;
            Array.Copy(Message, 0, newSMSData.message.Bytes, 0, Message.Length);
            if (PhoneNo.Length > Max_PhoneNumber_Length)
                throw new ArgumentOutOfRangeException();
            for (int z = 0; z < PhoneNo.Length; z++)
            {
                byte bite=0;
                if (byte.TryParse(PhoneNo.Substring(z, 1), out bite))
                {
                    newSMSData.phone_number[z] = (byte)Convert.ToChar(PhoneNo.Substring(z, 1));
                }
                else throw new ArgumentOutOfRangeException("Number " + PhoneNo + " can't by translated to bytearr(position = " + z + ")");
            }
                newSMSData.flags[0] = Convert.ToByte(MessageFlags.Binary_SMS);
            ByteArr OutData = newSMSData.status + newSMSData.flags + newSMSData.sim_pos + newSMSData.attempts_to_send + newSMSData.TP_message_reference + newSMSData.phone_number + newSMSData.SMS_time.OutputBytes + newSMSData.len_mess + newSMSData.message;
            return OutData;
            

        }
        public ByteArr NewMessage(string Message, string PhoneNo)
        {
            ByteArr OutData = this.NewMessage(Encoding.ASCII.GetBytes(Message), PhoneNo);
            // Index 1 is the flags byte, because status sits at 0, so this turns the binary record
            // into a text record.
            OutData[1] = Convert.ToByte(MessageFlags.Text_SMS);
            return OutData;
        }


        /// <summary>
        /// With this layout the length byte sits at offset 29 and the message starts at 30, so a
        /// 191-byte record yields all 161 message bytes. Any exception, such as a buffer shorter
        /// than the fixed fields, makes the method return null.
        /// </summary>
        public Term_To_MJ_SMS TryParseMessage(ByteArr BA)
        {
            Term_To_MJ_SMS outSMS = new Term_To_MJ_SMS();
            try
            {
                int ind = 0;
                outSMS.status[0] = BA[ind++];
                outSMS.flags[0] = BA[ind++];
                outSMS.sim_pos[0] = BA[ind++];
                outSMS.attempts_to_send[0] = BA[ind++];
                outSMS.TP_message_reference[0] = BA[ind++];
                Array.Copy(BA.Bytes, ind, outSMS.phone_number.Bytes, 0, Max_PhoneNumber_Length);
                ind += Max_PhoneNumber_Length;
                ByteArr timeBytes = new ByteArr(TSMS_Time.Length);
                Array.Copy(BA.Bytes, ind, timeBytes.Bytes, 0, TSMS_Time.Length);
                outSMS.SMS_time.OutputBytes = timeBytes;
                ind += TSMS_Time.Length;
                // Reads the stored length byte. The message then takes the whole message field,
                // or as much of it as BA holds.
                outSMS.len_mess[0] = BA[ind++];
                int count = Math.Min(Max_Message_Length, BA.Length - ind);
                outSMS.message = new ByteArr(count);
                Array.Copy(BA.Bytes, ind, outSMS.message.Bytes, 0, count);
                // Only a zero byte marks the message finished, and the text is cut there; without
                // a zero, all copied bytes stay and SmsFinished remains false.
                int z = outSMS.message.String.IndexOf('\0');
                if (z > -1)
                {
                    outSMS.SmsFinished = true;
                    string correctSms = outSMS.message.String.Substring(0, z);
                    outSMS.message.String = correctSms;
                }
                
            }
            catch(Exception)
            {
                return null;
            }
            return outSMS;
        }

        public const short  Max_Text_Message_Length = 160;
        const byte          Max_PhoneNumber_Length = 17;
        /// <summary>
        /// One more than the text limit, so a 160-byte text still leaves a byte after it for the
        /// zero that TryParseMessage searches for.
        /// </summary>
        const byte          Max_Message_Length = (byte)(Max_Text_Message_Length + 1);
    }
}

/*
 * Wraps a byte array and reads or writes it as an unsigned number, as text, as hex or as a packed
 * date. A flag fixed at construction, false (big-endian) unless a constructor is given true, says
 * whether multi-byte numbers are stored little- or big-endian. ValueByte to Value64 read through
 * GetNumberValue, and the numeric and String setters write through SetValue; both branch on that
 * flag. Setters replace the wrapped array with a new one sized to the written type, so assigning
 * Value32 leaves four bytes. Equality, hashing and concatenation look only at the raw bytes and
 * ignore the flag.
 */
using System;
using System.Text;
using System.Collections.Generic;

namespace Common {

    /// <summary>
    /// Zalozeny na ByteArray a upraven 
    /// na podporu big endian / little endian
    /// </summary>
    public class ByteArr {
        /// <summary>
        /// Bytes, Hex, SetValue and RedimPreserve all replace this array outright. If the Bytes
        /// setter stores null, Length reports -1, Hex and Radim return null, String returns empty
        /// and the numeric getters throw OverflowException.
        /// </summary>
        private byte[]
            _bytes;			    //  byte array we are wrapping		
        //true/false: udava zda je byterarray pomoci little endian

        private bool boIsLittleEndian;

        #region "Properties"
        /// <summary>
        /// return the bytes
        /// </summary>
        public byte[] Bytes {
            // Returns the wrapped array itself, so writing into it changes this instance.
            get { return _bytes; }
            set {
                // Stores the caller's array as it is and leaves the endianness flag unchanged.
                _bytes = value;
            }
        }

        /// <summary>
        /// Muj item na indexu
        /// </summary>        
        public byte this[int index] {            
            // Indexes straight into the wrapped array, so an out-of-range index throws
            // IndexOutOfRangeException from the array.
            get { return _bytes[index]; }
            set { _bytes[index] = value; }
        }

        /// <summary>
        /// true = Little, false = Big
        /// </summary>
        public bool IsLittleEndian {
            // Read-only. Only the constructors set the flag, and every constructor that takes no
            // flag sets it to false.
            get { return boIsLittleEndian; }


        }


        /// <summary>
        /// Lists the bytes as comma-separated two-digit uppercase hex literals: {0x01, 0xAB} gives
        /// "0x01, 0xAB". An empty array gives "0x".
        /// </summary>
        public string Radim {
            get {
                if (this._bytes == null) return null;
                if (this._bytes.Length == 0) return "0x";

                StringBuilder sb = new StringBuilder((this._bytes.Length * 2) + (this._bytes.Length * 3));

                for (int i = 0; i < this._bytes.Length; i++) {
                    // The separator goes before every byte except the first, which is detected by
                    // the builder still being empty.
                    if (sb.Length > 0) sb.Append(", ");
                    string neco = this._bytes[i].ToString("x");
                    // ToString("x") gives a single digit for values below 16, so 0x0A comes out as
                    // "a" and needs the padding zero.
                    if (neco.Length == 1)
                        neco = "0" + neco;

                    sb.Append("0x" + neco.ToUpper());



                }
                return sb.ToString();
            }
        }


        /// <summary>
        /// Renders all bytes as one hex string with a "0x" prefix, in stored order whatever the
        /// endianness flag: {0x01, 0xAB} gives "0x01AB".
        /// </summary>
        public string Hex {
            get {
                if (this._bytes == null)
                    return null;
                if (this._bytes.Length == 0)
                    return "0x";
                StringBuilder sb = new StringBuilder((this._bytes.Length * 2) + 2);
                sb.Append("0x");
                for (int i = 0; i < this._bytes.Length; i++) {
                    string neco = this._bytes[i].ToString("x");
                    if (neco.Length == 1)
                        neco = "0" + neco;
                    sb.Append(neco.ToUpper());
                }
                return sb.ToString();
            }
            // Parses an even-length hex string, with or without a lowercase "0x" prefix, into a
            // new array half its length: "0x1A2B" becomes {0x1A, 0x2B}. An odd digit count throws
            // ArgumentException. A non-hex pair makes Convert.ToByte throw FormatException; by
            // then _bytes already points at the new, partly filled array.
            set {
                #region strInput preofiltrovani

                if (value.StartsWith("0x"))
                    value = value.Substring(2);
                #endregion

                #region osetreni delky, nesmi byt prazdny a musi byt delitelny dvema
                if (value == null || value.Length % 2 != 0)
                    throw new System.ArgumentException();
                #endregion

                #region tady uz provedu vlastni prevod
                //inicializace vystupu o velikosti deleno 2
                this._bytes = new byte[(value.Length / 2)];
                //pomocna
                int iVSTUP = 0;
                //budu si cyklit po dvojicich charu
                for (int i = 0; i < value.Length; i = (i + 2)) {
                    //vezmu 2 chary                    
                    string diblik = value.Substring(i, 2);
                    //prevedu do byte s tim ze vstup je v hexa formatu
                    byte by = System.Convert.ToByte(diblik, 16);
                    //priradim do vystupu
                    this._bytes[iVSTUP++] = by;
                }


                #endregion
            }
        }

        /// <summary>
        /// Text view that uses Windows code page 1250 in both directions; a null array reads as an
        /// empty string.
        /// </summary>
        public string String {
            get {
                if (_bytes == null)
                    return string.Empty;

                return Encoding.GetEncoding(1250).GetString(_bytes);
            }
            // Goes through SetValue, whose String branch encodes with code page 1250 whichever
            // endianness is set.
            set { this.SetValue(value); }
        }

        #endregion "Properties"
        #region "Constructors"
        /// <summary>
        /// default constructor
        /// </summary>
        public ByteArr()
            : this(0) {
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="Length">Length of byte array we are wrapping</param>	
        public ByteArr(Int32 Length)
            : this(Length, false) {
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="Length"></param>
        /// <param name="_IsLittleEndian"></param>
        public ByteArr(Int32 Length, Boolean _IsLittleEndian) {
            this.boIsLittleEndian = _IsLittleEndian;
            this._bytes = new Byte[Length];
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="input_bytes">byte array we are wrapping</param>
        public ByteArr(Byte[] input_bytes)
            : this(input_bytes, false) {

        }

        /// <summary>
        /// Copies the caller's array, so later changes to input_bytes do not show through.
        /// </summary>
        public ByteArr(byte[] input_bytes, bool _IsLittleEndian)
            : this(input_bytes.Length, _IsLittleEndian) {
            input_bytes.CopyTo(this._bytes, 0);
        }

        /// <summary>
        /// Konstruktor z celeho pole z indexu a daneho poctu znaku
        /// </summary>
        /// <param name="input_bytes"></param>
        /// <param name="count"></param>
        public ByteArr(byte[] input_bytes, int index, int count)
            : this(count) {
            // Takes count bytes starting at index. The new instance is always big-endian, because
            // it chains to the length-only constructor. Array.Copy throws if index plus count runs
            // past the end of input_bytes.
            Array.Copy(input_bytes, index, this._bytes, 0, count);
        }

        /// <summary>
        /// Copies a slice of another instance's bytes; the source's endianness flag is not carried
        /// over.
        /// </summary>
        public ByteArr(ByteArr input_bytes, int index, int count) : this(input_bytes.Bytes,index,count){
        }

        /// <summary>
        /// Encodes with ASCII, unlike the String property's code page 1250, so characters outside
        /// ASCII become '?'. The string is encoded twice: once for the length and once for the
        /// content.
        /// </summary>
        public ByteArr(string input_string)
            : this(Encoding.ASCII.GetBytes(input_string).Length) {
            Encoding.ASCII.GetBytes(input_string).CopyTo(this._bytes, 0);
        }

        /// <summary>
        /// Copies the source's bytes into a new array but not its endianness flag, so the copy is
        /// always big-endian.
        /// </summary>
        public ByteArr(ByteArr input_BA)
            : this(input_BA.Bytes) {
        }
        #endregion "Constructors"

        #region "Public Methods"
        /// <summary>
        /// Length of this byte array
        /// </summary>
        public Int32 Length {
            get {
                // -1 marks a null array and keeps it apart from 0, which marks an empty one.
                if (this._bytes == null) return -1;
                return (this._bytes.Length);
            }
        }

        /// <summary>
        /// This byte array as a Byte
        /// </summary>
        public byte ValueByte {
            // Convert.ToByte throws OverflowException when the bytes decode above 255; big-endian
            // {0x01, 0x00} decodes to 256.
            get { return Convert.ToByte(this.GetNumberValue()); }
            set { this.SetValue(value); }
        }

        /// <summary>
        /// This byte array as a Int16
        /// </summary>
        public UInt16 Value16 {
            // Throws OverflowException when the decoded number exceeds 65535, which can happen
            // with three or more bytes.
            get { return Convert.ToUInt16(this.GetNumberValue()); }
            set { this.SetValue(value); }
        }

        /// <summary>
        /// This byte array as a uint32
        /// </summary>

        public UInt32 Value32 {
            // Throws OverflowException when wider data holds a value above UInt32.MaxValue. A
            // shorter array, such as three bytes, is widened with zero high bytes.
            get { return Convert.ToUInt32(this.GetNumberValue()); }
            set { this.SetValue(value); }
        }

        /// <summary>
        /// This byte array as a uint64
        /// </summary>
        public UInt64 Value64 {
            // Returns the decoded number unchanged; an empty array, or one longer than eight
            // bytes, makes GetNumberValue throw OverflowException.
            get { return this.GetNumberValue(); }
            set { this.SetValue(value); }
        }

        /// <summary>
        /// This byte array as a DateTime
        /// </summary>
        public DateTime ValueDateTime {
            get {
                // Fields are taken from the low bits upward: 6 bits seconds, 6 minutes, 5 hours, 5
                // day, 4 month, then the remaining 6 bits of year. Year 1, month 2, day 3 and time
                // 04:05:06 pack as 1<<26 | 2<<22 | 3<<17 | 4<<12 | 5<<6 | 6. A field out of range,
                // such as month 0, makes the DateTime constructor throw
                // ArgumentOutOfRangeException.
                UInt32 value = this.Value32;
                // value is bit encoded 0S-2S MM MMM DD DDDDD HH HHHHH NN NNNNNN SS SSSSSS
                int n1 = ((int)value) & 0x3F; value >>= 6;
                int n2 = ((int)value) & 0x3F; value >>= 6;
                int n3 = ((int)value) & 0x1F; value >>= 5;
                int n4 = ((int)value) & 0x1F; value >>= 5;
                int n5 = ((int)value) & 0xF; value >>= 4;
                int n6 = ((int)value) & 0x3F;
                // The year field counts from 2000, so its six bits cover 2000 to 2063.
                n6 += 2000;
                return new DateTime(n6, n5, n4, n3, n2, n1);
            }
        }

        /// <summary>
        /// This byte array as a DateTime
        /// </summary>
        public DateTime ValueUnixTimeStamp {
            get {
                // Hands the number read by Value32 to
                // CommonMethods.ETConvert.UnixTimeStampToDatetime.
                return CommonMethods.ETConvert.UnixTimeStampToDatetime(this.Value32);
            }
        }


        /// <summary>
        /// Reads six raw binary bytes in the order year (offset from 2000), month, day, hour,
        /// minute, second. {1, 2, 3, 4, 5, 6} gives year 2001, month 2, day 3 at 04:05:06. Bytes
        /// after the sixth are ignored, and fewer than six throw IndexOutOfRangeException before
        /// the try block is reached.
        /// </summary>
        public DateTime ValueSMSDateTime {
            get {                
                int iSec = this.Bytes[5];
                int iMin = this.Bytes[4];
                int iHour = this.Bytes[3];
                int iDay = this.Bytes[2];
                int iMonth = this.Bytes[1];
                int iYear = this.Bytes[0];

                // The zero-tick DateTime is what comes back when the fields do not form a valid
                // date, because the catch swallows the constructor's exception.
                DateTime result = new DateTime(0);
                try {
                    iYear += 2000;
                    result = new DateTime(iYear, iMonth, iDay, iHour, iMin, iSec);
                } catch {
                }
                return result;
            }
        }
        /// <summary>
        /// Number around which both Value dependencies are
        /// </summary>
        private ulong GetNumberValue() {

            // Both branches accept one to eight bytes. Three, five, six or seven bytes are padded
            // with zero high-order bytes up to the next BitConverter width. A null or empty array,
            // or one longer than eight bytes, throws OverflowException. This little-endian branch
            // passes the bytes to BitConverter in stored order, and BitConverter reads them in the
            // machine's own byte order.
            if (boIsLittleEndian) {
                if (this._bytes == null)
                    throw new OverflowException();
                else if (this._bytes.Length == 1)
                    return this._bytes[0];
                else if (this._bytes.Length == 2)
                    return BitConverter.ToUInt16(new byte[] {
                        this._bytes[0], 
					    this._bytes[1]
				    }, 0);
                else if (this._bytes.Length == 3) {
                    // The three bytes fill the low positions of a four-byte buffer, so {0x01,
                    // 0x02, 0x03} reads as 0x030201 on a little-endian machine.
                    byte[] b = new byte[4];
                    b[0] = this._bytes[0];
                    b[1] = this._bytes[1];
                    b[2] = this._bytes[2];
                    return BitConverter.ToUInt32(b, 0);
                } else if (this._bytes.Length == 4)
                    return BitConverter.ToUInt32(new byte[] {                       
                        this._bytes[0], 
                        this._bytes[1], 
                        this._bytes[2], 
                        this._bytes[3]},0);
                else if (this._bytes.Length == 5) {
                    byte[] b = new byte[8];
                    b[0] = this._bytes[0];
                    b[1] = this._bytes[1];
                    b[2] = this._bytes[2];
                    b[3] = this._bytes[3];
                    b[4] = this._bytes[4];
                    return BitConverter.ToUInt64(b, 0);
                } else if (this._bytes.Length == 6) {
                    byte[] b = new byte[8];
                    b[0] = this._bytes[0];
                    b[1] = this._bytes[1];
                    b[2] = this._bytes[2];
                    b[3] = this._bytes[3];
                    b[4] = this._bytes[4];
                    b[5] = this._bytes[5];
                    return BitConverter.ToUInt64(b, 0);
                } else if (this._bytes.Length == 7) {
                    byte[] b = new byte[8];
                    b[0] = this._bytes[0];
                    b[1] = this._bytes[1];
                    b[2] = this._bytes[2];
                    b[3] = this._bytes[3];
                    b[4] = this._bytes[4];
                    b[5] = this._bytes[5];
                    b[6] = this._bytes[6];
                    return BitConverter.ToUInt64(b, 0);
                } else if (this._bytes.Length == 8)
                    return BitConverter.ToUInt64(
                        new byte[] { 
                            this._bytes[0], 
                            this._bytes[1], 
                            this._bytes[2], 
                            this._bytes[3], 
                            this._bytes[4], 
                            this._bytes[5], 
                            this._bytes[6], 
                            this._bytes[7] }, 0);
                else
                    throw new OverflowException();
            } else {
                // This branch reverses the bytes before handing them to BitConverter. On a
                // little-endian machine {0x01, 0x02} is passed as {0x02, 0x01} and reads as 0x0102
                // = 258.
                if (this._bytes == null)
                    throw new OverflowException();
                else if (this._bytes.Length == 1)
                    return this._bytes[0];
                else if (this._bytes.Length == 2)
                    return BitConverter.ToUInt16(
                        new byte[] { 
                          this._bytes[1],                         
                          this._bytes[0]}, 0);
                else if (this._bytes.Length == 3) {
                    // The reversed bytes fill positions 0 to 2 and position 3 stays zero, so
                    // {0x01, 0x02, 0x03} reads as 0x010203 on a little-endian machine.
                    byte[] b = new byte[4];                    
                    b[0] = this._bytes[2];
                    b[1] = this._bytes[1];
                    b[2] = this._bytes[0];
                    return BitConverter.ToUInt32(b, 0);
                } else if (this._bytes.Length == 4)
                    return BitConverter.ToUInt32(
                        new byte[] { 
                          this._bytes[3], 
                          this._bytes[2], 
                          this._bytes[1],                         
                          this._bytes[0]}, 0);
                else if (this._bytes.Length == 5) {
                    // Five to seven bytes are widened the same way: the last stored byte goes to
                    // position 0 and the unused top positions stay zero.
                    byte[] b = new byte[8];                                 
                    b[0] = this._bytes[4];
                    b[1] = this._bytes[3];
                    b[2] = this._bytes[2];
                    b[3] = this._bytes[1];
                    b[4] = this._bytes[0];
                    return BitConverter.ToUInt64(b, 0);
                } else if (this._bytes.Length == 6) {
                    byte[] b = new byte[8];                    
                    b[0] = this._bytes[5];
                    b[1] = this._bytes[4];
                    b[2] = this._bytes[3];
                    b[3] = this._bytes[2];
                    b[4] = this._bytes[1];
                    b[5] = this._bytes[0];
                    return BitConverter.ToUInt64(b, 0);
                } else if (this._bytes.Length == 7) {
                    byte[] b = new byte[8];
                    b[0] = this._bytes[6];
                    b[1] = this._bytes[5];
                    b[2] = this._bytes[4];
                    b[3] = this._bytes[3];
                    b[4] = this._bytes[2];
                    b[5] = this._bytes[1];
                    b[6] = this._bytes[0];
                    return BitConverter.ToUInt64(b, 0);
                } else if (this._bytes.Length == 8)
                    return BitConverter.ToUInt64(
                        new byte[] { 
                            this._bytes[7], 
                            this._bytes[6], 
                            this._bytes[5], 
                            this._bytes[4], 
                            this._bytes[3], 
                            this._bytes[2], 
                            this._bytes[1],                            
                            this._bytes[0]}, 0);
                else
                    throw new OverflowException();
            }
        }

        /// <summary>
        /// Sets this byte array using the input Value
        /// </summary>
        private void SetValue(Object Value) {
            // Replaces _bytes with a new array sized by the runtime type of Value: one byte for
            // Byte, two for UInt16, four for UInt32 and eight for UInt64. A String becomes its
            // code page 1250 encoding. Any other type, and null, leaves the array untouched. This
            // branch keeps BitConverter's byte order.
            if (boIsLittleEndian) {
                if (Value is Byte)
                    this._bytes = new Byte[] { (Byte)Value };
                else if (Value is UInt16)
                    this._bytes = new Byte[] { BitConverter.GetBytes((UInt16)Value)[0], BitConverter.GetBytes((UInt16)Value)[1] };
                else if (Value is UInt32)
                    this._bytes = new Byte[] { BitConverter.GetBytes((UInt32)Value)[0],
						BitConverter.GetBytes((UInt32)Value)[1],
						BitConverter.GetBytes((UInt32)Value)[2],
						BitConverter.GetBytes((UInt32)Value)[3]
					};
                else if (Value is UInt64)
                    this._bytes = new Byte[] { BitConverter.GetBytes((UInt64)Value)[0],
						BitConverter.GetBytes((UInt64)Value)[1],
						BitConverter.GetBytes((UInt64)Value)[2],
						BitConverter.GetBytes((UInt64)Value)[3],
						BitConverter.GetBytes((UInt64)Value)[4],
						BitConverter.GetBytes((UInt64)Value)[5],
						BitConverter.GetBytes((UInt64)Value)[6],
						BitConverter.GetBytes((UInt64)Value)[7]
					};
                else if (Value is String)
                    this._bytes = Encoding.GetEncoding(1250).GetBytes((String)Value);
            } else {   //covercion into BIG endian                
                // This branch writes BitConverter's bytes in reverse, so on a little-endian
                // machine UInt16 0x1234 becomes {0x12, 0x34}. Strings are encoded exactly as in
                // the other branch.
                if (Value is Byte)
                    this._bytes =
                        new Byte[] { (Byte)Value };
                else if (Value is UInt16)
                    this._bytes = new Byte[] {
                        BitConverter.GetBytes((UInt16)Value)[1], 
                        BitConverter.GetBytes((UInt16)Value)[0] 
                    };
                else if (Value is UInt32)
                    this._bytes = new Byte[] { BitConverter.GetBytes((UInt32)Value)[3],
						BitConverter.GetBytes((UInt32)Value)[2],
						BitConverter.GetBytes((UInt32)Value)[1],
						BitConverter.GetBytes((UInt32)Value)[0]
					};
                else if (Value is UInt64)
                    this._bytes = new Byte[] { BitConverter.GetBytes((UInt64)Value)[7],
						BitConverter.GetBytes((UInt64)Value)[6],
						BitConverter.GetBytes((UInt64)Value)[5],
						BitConverter.GetBytes((UInt64)Value)[4],
						BitConverter.GetBytes((UInt64)Value)[3],
						BitConverter.GetBytes((UInt64)Value)[2],
						BitConverter.GetBytes((UInt64)Value)[1],
						BitConverter.GetBytes((UInt64)Value)[0]
					};
                else if (Value is String)                 
                    this._bytes = Encoding.GetEncoding(1250).GetBytes((String)Value);
                

            }
        }

        /// <summary>
        /// Increases the amount of bytes in this byte array
        /// </summary>
        /// <param name="Length">new number of bytes</param>
        public void RedimPreserve(Int32 Length) {
            // Growing appends zero bytes through operator +: {0x01, 0x02} resized to 4 becomes
            // {0x01, 0x02, 0x00, 0x00}. Shrinking keeps the first Length bytes. Only the array is
            // taken from the temporary, so this instance keeps its endianness flag.
            ByteArr newArr;
            // redemption of size dependencies

            if (Length > this.Length)
                newArr = new ByteArr(this._bytes) + new ByteArr(Length - this.Length);
            else
                newArr = new ByteArr(this._bytes, 0, Length);
            this._bytes = newArr._bytes;
        }

        /// <summary>
        /// Concatenates two byte arrays
        /// </summary>         
        public static ByteArr operator + (ByteArr array1, ByteArr array2) {
            // A null operand counts as empty, so null + x yields a fresh copy of x's bytes.
            if (array1 == null) array1 = new ByteArr(0);
            if (array2 == null) array2 = new ByteArr(0);
            // The result is always a new big-endian instance. Two- and three-byte operands give
            // five bytes, with the first operand's bytes first.
            ByteArr newArr = new ByteArr(array1.Length + array2.Length);

            Array.Copy(array1.Bytes, 0, newArr.Bytes, 0, array1.Length);
            Array.Copy(array2.Bytes, 0, newArr.Bytes, array1.Length, array2.Length);

            return newArr;
        }

        /// <summary>
        /// returns true if objects are equal
        /// </summary>
        /// <param name="obj">object to compare with</param>
        /// <returns>true if objects are equal</returns>
        public override bool Equals(Object obj) {
            if (obj == null) return false;
            // Needs exactly the same runtime type, so an instance of a subclass never equals a
            // ByteArr. The endianness flags are not compared.
            if (this.GetType() != obj.GetType()) return false;
            ByteArr array = (ByteArr)obj;
            //not equal if they do not have the same length
            if (array.Length != this.Length) return false;
            // Compares byte by byte after the length check, so {0x01} and {0x01, 0x00} are
            // unequal.
            for (int i = 0; i < array.Length; ++i)
                if (array[i] != this._bytes[i]) return false;
            return true;
        }

        /// <summary>
        /// returns true if objects are equal
        /// </summary>
        /// <param name="array1">first object to compare</param>
        /// <param name="array2">second object to compare</param>
        /// <returns>true if objects are equal</returns>
        public static bool operator == (ByteArr array1, ByteArr array2) {
            // Two nulls, or the same instance, are equal. A null left side with a non-null right
            // side is unequal, and a null right side is handled by Equals.
            if (Object.ReferenceEquals(array1, array2)) return true;
            if (Object.ReferenceEquals(array1, null)) return false;
            if (!array1.Equals(array2)) return false;
            return true;
        }

        /// <summary>
        /// returns true if objects are different
        /// </summary>
        /// <param name="array1">first object to compare</param>
        /// <param name="array2">second object to compare</param>
        /// <returns>true if objects are different</returns>
        public static bool operator != (ByteArr array1, ByteArr array2) {
            return !(array1 == array2);
        }

        /// <summary>
        /// returns a hash code for this instance
        /// </summary>
        /// <returns>hash code</returns>
        public override int GetHashCode() {
            // Folds every byte in with the multiply-by-31 scheme, so arrays that Equals accepts
            // hash alike; {0x01} gives 17*31+1 = 528.
            int hash = 17;
            foreach (byte by in _bytes)
                hash = unchecked(hash * 31 + by);
            return hash;
        }

        #endregion "Public Methods"
    }
}

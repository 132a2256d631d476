// Stand-in for Oracle's unmanaged ODP.NET value types (Oracle.DataAccess.Types).
namespace Oracle.DataAccess.Types
{
    public struct OracleDecimal
    {
        /// <summary>
        /// Holds a .NET decimal, fewer digits than ODP.NET's 38-digit OracleDecimal.
        /// </summary>
        private readonly decimal m_Value;

        public OracleDecimal(decimal value) { m_Value = value; }

        public bool IsZero => m_Value == 0;
        public byte ToByte() => (byte)m_Value;
        public short ToInt16() => (short)m_Value;
        public int ToInt32() => (int)m_Value;
        public long ToInt64() => (long)m_Value;
        public float ToSingle() => (float)m_Value;
        public double ToDouble() => (double)m_Value;
    }

    public sealed class OracleBlob
    {
        public OracleBlob(byte[] value) { Value = value; }

        public byte[] Value { get; }
        public long Length => Value.Length;
    }
}

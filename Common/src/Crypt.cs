/*
 * Encrypts and decrypts with AES under a key that is the SHA-256 of a fixed text. The result is 32
 * bytes, so AES-256 is used. The default mode and padding of Aes.Create apply, so the output is
 * padded to a whole 16-byte block. For example, 5 bytes of input give 16 bytes of output, which is
 * 24 Base64 characters. The IV is fixed and used by both the encryptor and the decryptor, so
 * DecryptData reverses EncryptData. Text that is not Base64 or carries bad padding throws.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Common
{
    public partial class CommonObjects
    {
        /// <summary>
        /// Symmetric encryption (AES, fixed key) of the passwords kept in the settings files;
        /// the results are Base64 text.
        /// </summary>
        public static class Crypt
        {
            private static readonly byte[] Key = SHA256.Create().ComputeHash(Encoding.ASCII.GetBytes("Common.CommonObjects.Crypt"));

            private static ICryptoTransform Transform(bool Encrypt)
            {
                Aes aes = Aes.Create();
                aes.Key = Key;
                aes.IV = new byte[16];
                return Encrypt ? aes.CreateEncryptor() : aes.CreateDecryptor();
            }

            public static string EncryptData(byte[] data)
            {
                return Convert.ToBase64String(Transform(true).TransformFinalBlock(data, 0, data.Length));
            }

            public static byte[] DecryptData(string data)
            {
                byte[] b = Convert.FromBase64String(data);
                return Transform(false).TransformFinalBlock(b, 0, b.Length);
            }

            public static string Encrypt(string s)
            {
                return EncryptData(Encoding.UTF8.GetBytes(s));
            }

            public static string Decrypt(string s)
            {
                return Encoding.UTF8.GetString(DecryptData(s));
            }
        }
    }
}

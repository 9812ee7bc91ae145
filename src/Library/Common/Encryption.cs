/*
 * Encrypts and decrypts registry values with AES under one key derived when the type loads:
 * encryption writes a fresh IV ahead of the ciphertext and returns both as Base64, and decryption
 * reads that IV back from the front, so a value decrypts only under the same derived key.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace PELDEBEX.Library.Common
{
    /// <summary>
    /// Encrypts values kept in the user's registry, such as passwords: AES with a key of the
    /// client's own and a new IV each time, as Base64 text.
    /// </summary>
    public static class Encryption
    {
        private static readonly byte[] Key = DeriveKey();

        public static string EncryptRegistry(string value)
        {
            using (var aes = Aes.Create())
            using (var output = new MemoryStream())
            {
                aes.Key = Key;
                output.Write(aes.IV, 0, aes.IV.Length);
                // The CryptoStream is disposed before ToArray, so its final padded block is
                // already written to output.
                using (var stream = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    var bytes = Encoding.UTF8.GetBytes(value);
                    stream.Write(bytes, 0, bytes.Length);
                }

                return Convert.ToBase64String(output.ToArray());
            }
        }

        public static string DecryptRegistry(string value)
        {
            var bytes = Convert.FromBase64String(value);
            using (var aes = Aes.Create())
            {
                aes.Key = Key;
                // BlockSize is in bits: AES's 128 gives a 16-byte IV, the length EncryptRegistry
                // wrote first.
                var iv = new byte[aes.BlockSize / 8];
                Array.Copy(bytes, iv, iv.Length);
                aes.IV = iv;
                using (var input = new MemoryStream(bytes, iv.Length, bytes.Length - iv.Length))
                using (var stream = new CryptoStream(input, aes.CreateDecryptor(), CryptoStreamMode.Read))
                using (var reader = new StreamReader(stream, Encoding.UTF8))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        /// <summary>Derived once: the same key serves every value.</summary>
        private static byte[] DeriveKey()
        {
            using (var key = new Rfc2898DeriveBytes(typeof(Encryption).FullName, Encoding.UTF8.GetBytes("PELDEBEX.Registry"), 10000))
            {
                // 32 bytes make a 256-bit AES key.
                return key.GetBytes(32);
            }
        }
    }
}

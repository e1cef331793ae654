using System;
using System.Security.Cryptography;
using System.Text;

namespace MelriVik.Mobile.POS.Core.Domain.Utils
{
    /// <summary>
    /// One-way hashing of passwords and device ids: the SHA-256 of the text's UTF-8 bytes, as 64 hexadecimal digits.
    /// </summary>
    public static class Encryption
    {
        public static string Encrypt(string text)
        {
            return Convert.ToHexString(Hash(text));
        }

        /// <summary>
        /// True when <paramref name="hash"/> (hexadecimal, any case) is the hash of <paramref name="text"/>.
        /// Throws FormatException when <paramref name="hash"/> is not hexadecimal.
        /// </summary>
        public static bool VerifyHash(string text, string hash)
        {
            return CryptographicOperations.FixedTimeEquals(Hash(text), Convert.FromHexString(hash));
        }

        /// <summary>
        /// True when <paramref name="password"/> is the password whose hash is stored in <paramref name="storedPassword"/>.
        /// </summary>
        public static bool CheckPasswordValidity(string password, string storedPassword)
        {
            return VerifyHash(password, storedPassword);
        }

        private static byte[] Hash(string text)
        {
            return SHA256.HashData(Encoding.UTF8.GetBytes(text));
        }
    }
}

/*
 * Encrypts and decrypts strings with AES in CBC mode, using a key derived from a password through
 * Rfc2898DeriveBytes. Encrypt turns UTF-8 text into Base64 ciphertext and Decrypt reverses it.
 * Both methods fall back to the same default salt, iteration count, initial vector and key size,
 * so a value decrypts only when every one of these matches what was used to encrypt it. Null or
 * empty input returns an empty string in both directions.
 */
using System;
using System.Security.Cryptography;
using System.IO;
using System.Text;

namespace CymeVik.Common.Core.Encryption
{
    public static class AESEncryption
    {
        // Can be changed -- hardcoding these for now, so AES encryption produces consistent results across the application
        #region Default Settings
        private const string DefaultSalt = "CymeVik";
        private const int DefaultPasswordIterations = 2;
        private const string DefaultInitialVector = "OFRna73m*aze01xY"; // Must be 16 bytes

        // Key size in bits
        // Must be 128, 192 or 256
        private const int DefaultKeySize = 256;
        #endregion

        /// <summary>
        /// Decrypt some text and return an unencrypted string.
        /// </summary>
        public static string Decrypt(
            string cipherText,
            string password,
            string salt = DefaultSalt,                  // Optional --> defaults to value above
            int passwordIterations = DefaultPasswordIterations,
            string initialVector = DefaultInitialVector,
            int keySize = DefaultKeySize)
        {
            if (String.IsNullOrEmpty(cipherText))
                return "";

            byte[] initialVectorBytes = Encoding.ASCII.GetBytes(initialVector);
            byte[] saltValueBytes = Encoding.ASCII.GetBytes(salt);
            // Convert.FromBase64String throws FormatException when the input is not valid Base64.
            byte[] cipherTextBytes = Convert.FromBase64String(cipherText);
            var recordDeleteKey = new Rfc2898DeriveBytes(password, saltValueBytes, passwordIterations);
            // The key length is given in bytes, so the default 256 bits becomes 32 bytes.
            byte[] keyBytes = recordDeleteKey.GetBytes(keySize / 8);
            var rijndaelManaged = new RijndaelManaged { Mode = CipherMode.CBC };

            // Sized to the ciphertext, which is an upper bound because padding only adds bytes;
            // decryptedByteCount marks how much of the buffer is real text. For example, 20 bytes
            // of text encrypt to 32 bytes, and decryption fills 20 of those 32.
            byte[] plainTextBytes = new byte[cipherTextBytes.Length];
            int decryptedByteCount;

            using (ICryptoTransform decryptor = rijndaelManaged.CreateDecryptor(keyBytes, initialVectorBytes))
            {
                using (var memoryStream = new MemoryStream(cipherTextBytes))
                {
                    using (var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                    {
                        decryptedByteCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);

                        memoryStream.Close();
                        cryptoStream.Close();
                    }
                }
            }

            rijndaelManaged.Clear();

            // Decodes only the bytes actually read, dropping the unused tail of the buffer.
            return Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);
        }

        /// <summary>
        /// Encrypt some text and return a string suitable for passing in a URL.
        /// </summary>
        public static string Encrypt(
            string plainText,
            string password,
            string salt = DefaultSalt,                  // Optional --> defaults to value above
            int passwordIterations = DefaultPasswordIterations,
            string initialVector = DefaultInitialVector,
            int keySize = DefaultKeySize)
        {
            if (String.IsNullOrEmpty(plainText))
                return "";

            byte[] initialVectorBytes = Encoding.ASCII.GetBytes(initialVector);
            byte[] saltValueBytes = Encoding.ASCII.GetBytes(salt);
            byte[] plainTextBytes = Encoding.UTF8.GetBytes(plainText);
            var recordDeleteKey = new Rfc2898DeriveBytes(password, saltValueBytes, passwordIterations);
            // Uses the same derivation as Decrypt, so identical password, salt and iterations give
            // identical key bytes.
            byte[] keyBytes = recordDeleteKey.GetBytes(keySize / 8);
            var rijndaelManaged = new RijndaelManaged { Mode = CipherMode.CBC };

            byte[] cipherTextBytes;

            using (ICryptoTransform encryptor = rijndaelManaged.CreateEncryptor(keyBytes, initialVectorBytes))
            {
                using (var memoryStream = new MemoryStream())
                {
                    using (var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                    {
                        cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                        // Writes the final padded block; without this call the last block would be
                        // missing from the stream and from ToArray.
                        cryptoStream.FlushFinalBlock();

                        // Taken inside the using blocks, before the streams are closed.
                        cipherTextBytes = memoryStream.ToArray();

                        memoryStream.Close();
                        cryptoStream.Close();
                    }
                }
            }

            // Releases the algorithm's resources once the transform is finished.
            rijndaelManaged.Clear();

            // Example: 20 bytes of UTF-8 text become 32 bytes of ciphertext and then 44 Base64
            // characters.
            return Convert.ToBase64String(cipherTextBytes);
        }
    }
}

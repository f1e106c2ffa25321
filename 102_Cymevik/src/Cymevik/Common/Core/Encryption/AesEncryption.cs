using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace CymeVik.Common.Core.Encryption
{
  /// <summary>
  /// Simplified AES encryption and decryption with utility method
  /// for use with cymevik.
  /// </summary>
  public static class AesEncryption
  {
    /// <summary>
    /// Revised version of deprecated Set/Get Bytes in RFC-2898 (Rfc2898DeriveBytes)
    /// </summary>
    /// <param name="cipherData"></param>
    /// <param name="password"></param>
    /// <param name="salt"></param>
    /// <param name="passwordIterations"></param>
    /// <param name="initialVector"></param>
    /// <param name="keySize"></param>
    /// <returns></returns>
    public static string Decrypt(byte[] cipherData, string password, string salt = "SALT_PLACEHOLDER", int passwordIterations = 2, string initialVector = "IV_PLACEHOLDER16",
      int keySize = 256)
    {
      // Check cipher data is not Null or empty
      if (cipherData == null || cipherData.Length == 0)
      {
        // Null or empty input yields an empty string rather than an error.
        return "";
      }

      // Convert IV to bytes
      var initialVectorBytes = Encoding.ASCII.GetBytes(initialVector);
      var saltBytes = Encoding.ASCII.GetBytes(salt);
      // keySize is in bits, so the default 256 takes 32 bytes from PBKDF2. Password, salt,
      // iterations, IV and keySize must all match the values Encrypt used.
      var keyBytes = new Rfc2898DeriveBytes(password, saltBytes, passwordIterations).GetBytes(keySize / 8);
      var symmetricKey = new RijndaelManaged();
      symmetricKey.Mode = CipherMode.CBC; // Set Cipher mode to CBC
      // The plaintext is never longer than the ciphertext. byteCount trims the buffer to the bytes
      // actually returned.
      var plainTextBytes = new byte[cipherData.Length];
      var byteCount = 0;
      // The IV must encode to 16 ASCII bytes, the default 128-bit block size.
      using (var decryptor = symmetricKey.CreateDecryptor(keyBytes, initialVectorBytes))
      {
        using (var memoryStream = new MemoryStream(cipherData))
        {
          using (var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
          {
            byteCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);
            memoryStream.Close();
            cryptoStream.Close();
          }
        }
      }

      symmetricKey.Clear();

      // UTF-8 mirrors the encoding used by Encrypt.
      return Encoding.UTF8.GetString(plainTextBytes, 0, byteCount);
    }

    /// <summary>
    /// Revised version of deprecated Set/Get Bytes in RFC-2898 (Rfc2898DeriveBytes)
    /// </summary>
    /// <param name="plainText"></param>
    /// <param name="password"></param>
    /// <param name="initialVector"></param>
    /// <param name="keySize"></param>
    /// <param name="salt"></param>
    /// <param name="passwordIterations"></param>
    /// <returns></returns>
    public static byte[] Encrypt(string plainText, string password, string salt = "SALT_PLACEHOLDER", int passwordIterations = 2, string initialVector = "IV_PLACEHOLDER16",
      int keySize = 256)
    {
      // Check plaintext is not Null or empty
      if (string.IsNullOrEmpty(plainText))
      {
        // Null or empty input yields an empty array, which Decrypt turns back into an empty
        // string.
        return new byte[0];
      }

      // Convert IV to bytes
      var initialVectorBytes = Encoding.ASCII.GetBytes(initialVector);
      var saltBytes = Encoding.ASCII.GetBytes(salt);

      // Convert string to bytes, get encryption key and setup new Rijndael object
      var plainTextBytes = Encoding.UTF8.GetBytes(plainText);

      // Derived exactly as in Decrypt. Changing any default here makes existing ciphertext
      // unreadable.
      var keyBytes = new Rfc2898DeriveBytes(password, saltBytes, passwordIterations)
          .GetBytes(keySize / 8);
      var symmetricKey = new RijndaelManaged();
      symmetricKey.Mode = CipherMode.CBC;

      byte[] cipherTextBytes;

      using (var encryptor = symmetricKey.CreateEncryptor(keyBytes, initialVectorBytes))
      {
        using (var memoryStream = new MemoryStream())
        {
          using (var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
          {
            cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
            // FlushFinalBlock writes the padded final block, so it must run before ToArray. With
            // the default PKCS7 padding, output length is the UTF-8 length rounded up to the next
            // multiple of 16: 5 bytes give 16, and 16 bytes give 32.
            cryptoStream.FlushFinalBlock();
            cipherTextBytes = memoryStream.ToArray();
            memoryStream.Close();
            cryptoStream.Close();
          }
        }

      }

      symmetricKey.Clear();
      return cipherTextBytes;
    }
  }
}

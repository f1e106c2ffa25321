using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace CymeVik.Common.Core.Encryption
{
	/// <summary>
	/// CBC encryption with a key derived from a password through PBKDF2. Decrypt only succeeds with
	/// the same salt, iterations, vector and key size that Encrypt used.
	/// </summary>
	public static class AesEncryption
	{
		/// <summary>
		/// Decrypt value that has been encrypted using Aes cryptology.
		/// </summary>
		/// <param name="cipherData">Encrypted value to DeCrypt.</param>
		/// <param name="password">The password.</param>
		/// <param name="salt">The salt.</param>
		/// <param name="passwordIterations">The password iterations.</param>
		/// <param name="initialVector">The initial vector.</param>
		/// <param name="keySize">The key size.</param>
		/// <returns></returns>
		public static string Decrypt(byte[] cipherData, string password, string salt = "REPLACE_WITH_SALT",
			int passwordIterations = 2, string initialVector = "OFRna73m*aze01xY", int keySize = 256)
		{
			// Null or empty cipher data gives an empty string. This mirrors Encrypt, which returns
			// an empty array for empty text.
			if(cipherData == null || cipherData.Length == 0) {
				return "";
			}

			// The ASCII vector must be 16 bytes, one block; the default string has 16 characters.
			var initialVectorBytes = Encoding.ASCII.GetBytes(initialVector);
			var saltValueBytes = Encoding.ASCII.GetBytes(salt);

			// keySize is in bits, so 256 gives a 32-byte key.
			var key =
				new Rfc2898DeriveBytes(password, saltValueBytes, passwordIterations).GetBytes(keySize / 8);

			var symmetricKey = new RijndaelManaged
			{
				Mode = CipherMode.CBC
			};

			// Plain text is never longer than its cipher text, so a buffer the size of the input
			// is large enough.
			var decryptedData = new byte[cipherData.Length];
			int decryptedByteCount;

			using(var decryptor = symmetricKey.CreateDecryptor(key, initialVectorBytes)) {
				using(var memoryStream = new MemoryStream(cipherData)) {
					using(var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read)) {
						decryptedByteCount = cryptoStream.Read(decryptedData, 0, decryptedData.Length);

						memoryStream.Close();
						cryptoStream.Close();
					}
				}
			}

			symmetricKey.Clear();
			// The bytes are read as UTF-8 because Encrypt encodes the text that way.
			return Encoding.UTF8.GetString(decryptedData, 0, decryptedByteCount);
		}

		/// <summary>
		/// Encrypt values using Aes cryptology.
		/// </summary>
		/// <param name="plainText">Value to Encrypt.</param>
		/// <param name="password">The password.</param>
		/// <param name="salt">The salt.</param>
		/// <param name="passwordIterations">The password iterations.</param>
		/// <param name="initialVector">The initial vector.</param>
		/// <param name="keySize">Size of the key.</param>
		/// <returns></returns>
		public static byte[] Encrypt(string plainText, string password, string salt = "REPLACE_WITH_SALT",
			int passwordIterations = 2, string initialVector = "OFRna73m*aze01xY", int keySize = 256)
		{
			if(string.IsNullOrEmpty(plainText)) {
				return new byte[0];
			}

			var initialVectorBytes = Encoding.ASCII.GetBytes(initialVector);
			var saltValueBytes = Encoding.ASCII.GetBytes(salt);

			var plainTextBytes = Encoding.UTF8.GetBytes(plainText);

			var key =
				new Rfc2898DeriveBytes(password, saltValueBytes, passwordIterations).GetBytes(keySize / 8);

			var symmetricKey = new RijndaelManaged
			{
				Mode = CipherMode.CBC
			};


			byte[] cipherTextBytes;

			using(var encryptor = symmetricKey.CreateEncryptor(key, initialVectorBytes)) {
				using(var memoryStream = new MemoryStream()) {
					using(var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write)) {
						cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
						// FlushFinalBlock writes the padded last block; copying the stream before
						// this call would leave that block out.
						cryptoStream.FlushFinalBlock();
						// The bytes are copied out before the streams are closed and disposed.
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

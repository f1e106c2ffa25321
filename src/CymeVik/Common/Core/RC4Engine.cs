/*
 * Encrypts and decrypts ASCII text with an RC4-style keystream. init builds a permutation box from
 * the key once, and each Encrypt call works on a copy of that box, so every call restarts the same
 * keystream. Each output byte is the input XORed with the keystream and masked to seven bits, so
 * encrypting ASCII text twice gives back the original, and Decrypt simply calls Encrypt.
 */
using System;
using System.Text;

namespace CymeVik.Common.Core
{
	///<summary>
	/// A simple RC4-style stream cipher.
	///</summary>
	public class RC4Engine
	{
		private const long modulo = 255;
		/// <summary>
		/// The box has modulo entries, indices 0 to 254, and every index used on it is reduced
		/// modulo that size.
		/// </summary>
		private readonly byte[] box = new byte[modulo];
		private string encryptionKeyAscii = string.Empty;
		private string encryptionKeyUnicode = string.Empty;

		public RC4Engine(string encryptionKey)
		{
			init(encryptionKey);
		}

		public string Decrypt(string stringToDecrypt)
		{
			return Encrypt(stringToDecrypt);
		}

		public string Encrypt(string stringToEncrypt)
		{
			// Encoding.ASCII turns characters outside ASCII into ? before encryption, so such text
			// does not survive a round trip.
			byte[] input = Encoding.ASCII.GetBytes(stringToEncrypt);
			return Encrypt(input);
		}

		public string Encrypt(byte[] input)
		{
			var output = new byte[input.Length];
			var box1 = new byte[modulo];
			box.CopyTo(box1, 0);
			long x = 0;
			long y = 0;
			for (long i = 0; i < input.Length; i++)
			{
				x = (x + 1) % modulo;
				y = (y + box1[x]) % modulo;
				byte tmp = box1[x];
				box1[x] = box1[y];
				box1[y] = tmp;
				byte val = input[i];
				byte val2 = box1[(box1[x] + box1[y]) % modulo];
				byte val3 = (byte) (val ^ val2);
				output[i] = (byte) (val3 & 0x7f); // strip off the redundant bit
			}
			return Encoding.ASCII.GetString(output);
		}


		private static string ConvertToAscii(string stringToConvert)
		{
			Encoding encAscii = Encoding.ASCII;
			Encoding encUnicode = Encoding.Unicode;

			byte[] bytesAscii = Encoding.Convert(encUnicode, encAscii, encUnicode.GetBytes(stringToConvert));
			int asciiCharCount = encAscii.GetCharCount(bytesAscii, 0, bytesAscii.Length);
			var asciiChars = new char[asciiCharCount];
			encAscii.GetChars(bytesAscii, 0, bytesAscii.Length, asciiChars, 0);
			return new string(asciiChars);
		}

		private void init(string encryptionKey)
		{
			encryptionKeyUnicode = encryptionKey;
			encryptionKeyAscii = ConvertToAscii(encryptionKeyUnicode);
			for (long i = 0; i < modulo; i++)
			{
				box[i] = (byte) i;
			}
			char[] key = encryptionKeyAscii.ToCharArray();
			long j = 0;
			for (long i = 0; i < modulo; i++)
			{
				// The key is read one character per box position, wrapping around by the key's
				// length.
				j = (j + box[i] + key[i%encryptionKeyUnicode.Length])%modulo;
				byte tmp = box[i];
				box[i] = box[j];
				box[j] = tmp;
			}
		}
	}
}

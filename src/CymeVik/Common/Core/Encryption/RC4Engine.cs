/*
 * Implements a byte-wise stream cipher over ASCII strings. Init builds a key-dependent permutation
 * box once per instance. Each Encrypt call works on a copy of that box, so calls on one instance
 * start from the same state, and Decrypt simply calls Encrypt. Every output byte is masked to
 * seven bits so Encoding.ASCII can hold it as a character.
 */
using System;
using System.Text;

namespace CymeVik.Common.Core.Encryption
{
	public class RC4Engine
	{
		private readonly byte[] _box = new byte[BoxLength];
		private string _encryptionKeyAscii = string.Empty;
		private string _encryptionKeyUnicode = string.Empty;

		public RC4Engine(string encryptionKey)
		{
			Init(encryptionKey);
		}

		public string Decrypt(string stringToDecrypt)
		{
			return Encrypt(stringToDecrypt);
		}

		public string Encrypt(string stringToEncrypt)
		{
			var inputBytes = Encoding.ASCII.GetBytes(stringToEncrypt);
			return Encrypt(inputBytes);
		}

		private string Encrypt(byte[] input)
		{
			var encryptedBytes = new byte[input.Length];
			var tempbox = new byte[BoxLength];
			// Copying leaves _box untouched, so every call starts from the same keyed state.
			_box.CopyTo(tempbox, 0);

			long indexOne = 0;
			long indexTwo = 0;

			for(long index = 0; index < input.Length; index++) {
				// Calculate the swapping indexes of the box
				indexOne = (indexOne + 1)%(BoxLength);
				indexTwo = (indexTwo + tempbox[indexOne])%(BoxLength);

				// Swap the values
				var tempByte = tempbox[indexOne];
				tempbox[indexOne] = tempbox[indexTwo];
				tempbox[indexTwo] = tempByte;

				// Encrypt the ith character
				var inputValue = input[index];
				// The keystream byte is looked up from the sum of the two swapped values, taken
				// modulo 255; for example, values 200 and 100 give 300 % 255 = 45, so tempbox[45]
				// is XORed with the input byte.
				var boxValue = tempbox[(tempbox[indexOne] + tempbox[indexTwo])%(BoxLength)];
				var encryptedValue = (byte)(inputValue ^ boxValue);

				// Truncate to acsii
				encryptedBytes[index] = (byte)(encryptedValue & 0x7f);
			}

			return Encoding.ASCII.GetString(encryptedBytes);
		}

		private static string ConvertToAscii(string stringToConvert)
		{
			var asciiEncoding = Encoding.ASCII;
			var unicodeEncoding = Encoding.Unicode;

			var temp = Encoding.Convert(unicodeEncoding, asciiEncoding, unicodeEncoding.GetBytes(stringToConvert));

			var asciiChars = new char[asciiEncoding.GetCharCount(temp, 0, temp.Length)];
			asciiEncoding.GetChars(temp, 0, temp.Length, asciiChars, 0);
			return new string(asciiChars);
		}

		private void Init(string encryptionKey)
		{
			_encryptionKeyUnicode = encryptionKey;
			// Encoding.ASCII replaces any non-ASCII key character with '?'.
			_encryptionKeyAscii = ConvertToAscii(_encryptionKeyUnicode);

			for(long index = 0; index < BoxLength; index++) {
				_box[index] = (byte)index;
			}

			var asciiCharacters = _encryptionKeyAscii.ToCharArray();
			long swapIndex = 0;

			for(long index = 0; index < BoxLength; index++) {
				// The swap index adds the current box value and a key character, cycling through
				// the key; an empty key makes the modulo throw DivideByZeroException.
				swapIndex = (swapIndex + _box[index] + asciiCharacters[index%(_encryptionKeyUnicode.Length)])%(BoxLength);
				var tempSwapVal = _box[index];
				_box[index] = _box[swapIndex];
				_box[swapIndex] = tempSwapVal;
			}
		}

		private const long BoxLength = 255;
	}
}

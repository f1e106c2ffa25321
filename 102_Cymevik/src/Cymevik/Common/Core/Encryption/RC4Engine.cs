using System;
using System.Text;

namespace CymeVik.Common.Core.Encryption
{
  /// <summary>
  /// This is a limited version of the RC4 cipher stream. Some constants have been
  /// taken out to make it more readable/face-value. The encryption/decryption functions
  /// have been combined as they are just "Encrypt" with the key used.
  /// </summary>
  public class RC4Engine
  {
    /// <summary>
    /// _box holds the keyed permutation. Every Encrypt call starts from it.
    /// </summary>
    private string _encryptionKeyAscii = string.Empty;
    private string _encryptionKeyUnicode = string.Empty;
    /// <summary>
    /// All index arithmetic is modulo this value. Changing it makes existing ciphertext
    /// undecodable.
    /// </summary>
    private const long BoxLength = 255;
    private readonly byte[] _box = new byte[BoxLength];

    /// <summary>
    /// Constructor created to also initialize the array
    /// </summary>
    /// <param name="encryptionKey"></param>
    public RC4Engine(string encryptionKey)
    {
      Init(encryptionKey);
    }

    /// <summary>
    /// Encrypting and decrypting is the same.
    /// </summary>
    /// <param name="stringToDecrypt"></param>
    /// <returns></returns>
    public string Decrypt(string stringToDecrypt)
    {
      return Encrypt(stringToDecrypt);
    }

    /// <summary>
    /// Encrypt/Decrypt a Unicode string using RC4 cipher stream.
    /// </summary>
    /// <param name="stringToEncrypt">Unicode string to encrypt.</param>
    /// <returns>New unicode string.</returns>
    public string Encrypt(string stringToEncrypt)
    {
      // Non-ASCII characters become '?' here, so they do not survive a round trip.
      var input = Encoding.ASCII.GetBytes(stringToEncrypt);
      return Encrypt(input);
    }

    /// <summary>
    /// Kinda like the modulous operator, this will do some manipulation with two 255 character arrays.
    /// There was a decrypt function originally, but since applying the same XOR twice restores the value,
    /// decrypt is just a placeholder.
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    private string Encrypt(byte[] input)
    {
      var output = new byte[input.Length];
      // Works on a copy so every call starts from the same state. This makes Decrypt(Encrypt(s))
      // return s and lets the instance be reused.
      var box = new byte[BoxLength];
      _box.CopyTo(box, 0);

      long i = 0;
      long j = 0;
      for (long x = input.Length; 0 < x; x--)
      {
        i = (i + 1) % BoxLength;
        j = (j + box[i]) % BoxLength;

        byte t = box[i];
        box[i] = box[j];
        box[j] = t;

        var applyxornum = input[input.Length - x];
        var applyxor = box[(box[i] + box[j]) % BoxLength];
        var applyandnum = (byte)(applyxornum ^ applyxor);

        // The 7-bit mask keeps output ASCII. Because the mask commutes with XOR, applying the call
        // twice restores ASCII input: 0x41 ^ 0xC3 gives 0x82, masked to 0x02, and 0x02 ^ 0xC3
        // gives 0xC1, masked back to 0x41.
        output[input.Length - x] = (byte)(applyandnum & 0x7F);
      }

      return Encoding.ASCII.GetString(output);
    }

    /// <summary>
    /// Characters outside ASCII come back as '?'.
    /// </summary>
    private static string ConvertToAscii(string stringToConvert)
    {
      var ascii = Encoding.ASCII;
      var unicode = Encoding.Unicode;

      byte[] unicodeBytes = unicode.GetBytes(stringToConvert);
      byte[] asciiBytes = Encoding.Convert(unicode, ascii, unicodeBytes);

      var asciiChars = new char[ascii.GetCharCount(asciiBytes, 0, asciiBytes.Length)];
      ascii.GetChars(asciiBytes, 0, asciiBytes.Length, asciiChars, 0);

      return new string(asciiChars);
    }

    private void Init(string encryptionKey)
    {
      _encryptionKeyUnicode = encryptionKey;
      _encryptionKeyAscii = ConvertToAscii(_encryptionKeyUnicode);

      for (long i = 0; i < BoxLength; i++)
        _box[i] = (byte)i;
      var key = _encryptionKeyAscii.ToCharArray();

      long j = 0;
      for (long i = 0; i < BoxLength; i++)
      {
        // The key is indexed modulo the original key length. An empty key throws
        // DivideByZeroException.
        j = (j + _box[i] + key[i % _encryptionKeyUnicode.Length]) % BoxLength;
        byte t = _box[i];
        _box[i] = _box[j];
        _box[j] = t;
      }
    }
  }
}

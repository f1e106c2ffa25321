/*
 * Helpers that turn values into URL-safe encrypted strings and back. Access tokens use AES with a
 * fixed seed. The obsolete RC4 helpers apply Base64 or URL-token encoding over ASCII text. Model
 * parameters and values use AES with a password made from a lowercased name plus a suffix or key.
 * Every AES path ends in HttpServerUtility URL-token encoding, and matching encrypt and decrypt
 * calls must pass the same name and suffix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;

namespace CymeVik.Common.Core.Encryption
{
  public static class EncryptionUtils
  {
    /// <summary>
    /// Password for EncryptAccessToken and DecryptAccessToken; a token only decrypts with the same
    /// seed.
    /// </summary>
    private const string AccessTokenSeed = "ACCESS_TOKEN_SEED_PLACEHOLDER";

    /// <summary>
    /// Returns encrypted value appropriate for encoding in a URL.
    /// </summary>
    /// <returns></returns>
    public static string EncryptAccessToken(string value)
    {
      var bytes = AesEncryption.Encrypt(value, AccessTokenSeed);
      var encoded = HttpServerUtility.UrlTokenEncode(bytes);

      return encoded;
    }

    /// <summary>
    /// Returns the unencrypted value of the token.
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static string DecryptAccessToken(string value)
    {
      var bytes = HttpServerUtility.UrlTokenDecode(value);
      try
      {
        return AesEncryption.Decrypt(bytes, AccessTokenSeed);
      }
      catch (Exception ex)
      {
        // A failure inside Decrypt, such as a CryptographicException, is rethrown as "Invalid
        // access token." with the original exception kept as the inner exception.
        throw new Exception("Invalid access token.", ex);
      }
    }

    #region RC4 Encryption
    /// <summary>
    /// Serves both as the RC4 key and as the prefix of the AES password in EncryptValue and
    /// DecryptValue.
    /// </summary>
    private const string EncryptionKey = "ENCRYPTION_KEY_PLACEHOLDER";

    [Obsolete]
    public static string DecodeAndDecrypt(string stringToDecrypt)
    {
      var bytearray = Convert.FromBase64String(stringToDecrypt);
      var outputstring = Encoding.ASCII.GetString(bytearray);

      var cipher = new RC4Engine(EncryptionKey);
      return cipher.Decrypt(outputstring);
    }

    [Obsolete]
    public static string DecodeAndDecryptUrlToken(string stringToDecrypt)
    {
      var bytearray = HttpServerUtility.UrlTokenDecode(stringToDecrypt);
      var outputstring = Encoding.ASCII.GetString(bytearray);
      var cipher = new RC4Engine(EncryptionKey);
      return cipher.Decrypt(outputstring);
    }

    [Obsolete]
    public static string EncryptAndEncode(string stringToEncrypt)
    {
      var cipher = new RC4Engine(EncryptionKey);
      var encryptedstring = cipher.Encrypt(stringToEncrypt);
      return Convert.ToBase64String(Encoding.ASCII.GetBytes(encryptedstring));
    }

    [Obsolete]
    public static string EncryptAndEncodeUrlToken(string stringToEncrypt)
    {
      var cipher = new RC4Engine(EncryptionKey);
      var encryptedstring = cipher.Encrypt(stringToEncrypt);
      return HttpServerUtility.UrlTokenEncode(Encoding.ASCII.GetBytes(encryptedstring));
    }

    #endregion

    #region AES Encryption

    /// <summary>
    /// The seed is lowercased, so "Report" and "report" decrypt values made by EncryptValue with
    /// either spelling.
    /// </summary>
    public static string DecryptValue(string seed, string encryptedValue)
    {
      return AesDecrypt(encryptedValue, EncryptionKey + seed.ToLower());
    }
    /// <summary>
    /// Null or empty input is returned unchanged without touching the session.
    /// </summary>
    public static string DecryptModelParameter(string propertyName, string encryptedValue, string seedSuffix = null)
    {
      if (string.IsNullOrEmpty(encryptedValue))
      {
        return encryptedValue;
      }

      // Without an explicit suffix, a current HttpContext with a session is required, and values
      // only decrypt within the same session.
      seedSuffix = seedSuffix ?? HttpContext.Current.Session.SessionID;

      // URLs will strip the "+" out to be a space, so we need to put it back in to make the string valid.
      encryptedValue = encryptedValue.Replace(" ", "+");

      // With property "UserId" and session "abc", the password is "useridabc", matching
      // EncryptModelParameter("UserId", value) in that session.
      return AesDecrypt(encryptedValue, propertyName.ToLower() + seedSuffix);
    }

    /// <summary>
    /// Only keys found by EncryptedValueWhiteList.GetSalt are encrypted, and the salt replaces the
    /// key name. For example, "FilterByVariableId" is encrypted with "VariableId".
    /// </summary>
    public static void EncryptDictionaryModelValues(IDictionary<string, object> dictionary)
    {
      // Keys are copied first because the loop assigns back into the dictionary.
      foreach (var key in dictionary.Keys.ToList())
      {
        var salt = EncryptedValueWhiteList.GetSalt(key);
        if (!string.IsNullOrEmpty(salt))
        {
          dictionary[key] = EncryptModelParameter(salt, Utils.CollectionUtils.GetValue<string>(dictionary, key, "").ToString());
        }
      }
    }

    public static string EncryptValue(string seed, string value)
    {
      return AesEncrypt(value, EncryptionKey + seed.ToLower());
    }
    public static string EncryptModelParameter(string parameterName, object value, string seedSuffix = null)
    {
      return EncryptModelParameter(parameterName, value.ToString(), seedSuffix);
    }
    /// <summary>
    /// Uses the same name-plus-suffix rule as DecryptModelParameter, so both sides must agree on
    /// the name and suffix.
    /// </summary>
    public static string EncryptModelParameter(string parameterName, string value, string seedSuffix = null)
    {
      seedSuffix = seedSuffix ?? HttpContext.Current.Session.SessionID;

      return AesEncrypt(value, parameterName.ToLower() + seedSuffix);
    }
    #endregion

    #region Private methods
    /// <summary>
    /// Reverses AesEncrypt: URL-token decoding, then AES decryption with the seed text as the
    /// password.
    /// </summary>
    private static string AesDecrypt(string value, object seed)
    {
      var cipherData = HttpServerUtility.UrlTokenDecode(value);
      return AesEncryption.Decrypt(cipherData, seed.ToString());
    }

    private static string AesEncrypt<T>(T value, object seed)
    {
      var cipherData = AesEncryption.Encrypt(value.ToString(), seed.ToString());
      return HttpServerUtility.UrlTokenEncode(cipherData);
    }
    #endregion
  }
}

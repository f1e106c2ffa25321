/*
 * Wraps AesEncryption and RC4Engine so strings can be encrypted into URL-safe or Base64 text and
 * back again. Access tokens use one fixed seed. Model parameters use the lowercased parameter name
 * plus a suffix, which defaults to the current session ID. Each encrypt method has a decrypt
 * partner that must get the same seed inputs, or the AES step cannot recover the text. The
 * obsolete methods run RC4 over ASCII strings before Base64 or URL-token encoding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Common.Core.Encryption
{
	public static class EncryptionUtils
	{
		private const string AccessTokenSeed =
			"REPLACE_WITH_ACCESS_TOKEN_SECRET";

		private const string EncryptionKey = "REPLACE_WITH_ENCRYPTION_KEY";

		/// <summary>
		/// Encrypts the Access Token.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns></returns>
		public static string EncryptAccessToken(string value)
		{
			// The AES bytes are URL-token encoded so the token can travel in a URL;
			// DecryptAccessToken reverses both steps with the same seed.
			return
				HttpServerUtility.UrlTokenEncode(AesEncryption.Encrypt(value, AccessTokenSeed));
		}

		/// <summary>
		/// Decrypts the Access Token.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns></returns>
		public static string DecryptAccessToken(string value)
		{
			return AesEncryption.Decrypt(HttpServerUtility.UrlTokenDecode(value), AccessTokenSeed);
		}


		[Obsolete]
		public static string DecodeAndDecrypt(string stringToDecrypt)
		{
			// The decoded bytes are read back as ASCII text because RC4Engine works on strings;
			// this mirrors EncryptAndEncode.
			var byteArray = Convert.FromBase64String(stringToDecrypt);
			var encrypted = Encoding.ASCII.GetString(byteArray);
			var rc4 = new RC4Engine(EncryptionKey);
			return rc4.Decrypt(encrypted);
		}

		[Obsolete]
		public static string DecodeAndDecryptUrlToken(string stringToDecrypt)
		{
			// This mirrors EncryptAndEncodeUrlToken.
			var byteArray = HttpServerUtility.UrlTokenDecode(stringToDecrypt);
			var encrypted = Encoding.ASCII.GetString(byteArray);
			var rc4 = new RC4Engine(EncryptionKey);
			return rc4.Decrypt(encrypted);
		}

		[Obsolete]
		public static string EncryptAndEncode(string stringToEncrypt)
		{
			var rc4 = new RC4Engine(EncryptionKey);
			var encryptedString = rc4.Encrypt(stringToEncrypt);
			return Convert.ToBase64String(Encoding.ASCII.GetBytes(encryptedString));
		}

		[Obsolete]
		public static string EncryptAndEncodeUrlToken(string stringToEncrypt)
		{
			var rc4 = new RC4Engine(EncryptionKey);
			var encryptedString = rc4.Encrypt(stringToEncrypt);
			return HttpServerUtility.UrlTokenEncode(Encoding.ASCII.GetBytes(encryptedString));
		}

		public static string DecryptValue(string seed, string encryptedValue)
		{
			// The key is EncryptionKey followed by the lowercased seed, so the seed's case does
			// not matter and it must match the seed given to EncryptValue; a null seed throws.
			return AesDecrypt(encryptedValue, EncryptionKey + seed.ToLower());
		}

		public static string DecryptModelParameter(string propertyName, string encryptedValue, string seedSuffix = null)
		{
			// Null or empty input is returned unchanged.
			if(string.IsNullOrEmpty(encryptedValue)) {
				return encryptedValue;
			}

			// With no suffix the key depends on the live session, so it needs HttpContext with
			// session state and the same session that encrypted the value.
			seedSuffix = seedSuffix ?? HttpContext.Current.Session.SessionID;

			// Any spaces that may be in the the url should be converted to plus
			encryptedValue = encryptedValue.Replace(" ", "+");

			return AesDecrypt(encryptedValue, propertyName.ToLower() + seedSuffix);
		}

		public static void EncryptDictionaryModelValues(IDictionary<string, object> dictionary)
		{
			// The keys are copied first because assigning dictionary[key] while enumerating Keys
			// would throw.
			foreach(var key in dictionary.Keys.ToList()) {
				// Only keys whose EncryptedValueWhiteList salt is non-empty are replaced, and that
				// salt serves as the parameter name, so decryption must pass the salt as the
				// property name.
				var salt = EncryptedValueWhiteList.GetSalt(key);
				if(!string.IsNullOrEmpty(salt))
					dictionary[key] = EncryptModelParameter(salt, CollectionUtils.GetValue<string>(dictionary, key, "").ToString());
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

		public static string EncryptModelParameter(string parameterName, string value, string seedSuffix = null)
		{
			seedSuffix = seedSuffix ?? HttpContext.Current.Session.SessionID;
			return AesEncrypt(value, parameterName.ToLower() + seedSuffix);
		}

		private static string AesDecrypt(string value, object seed)
		{
			return AesEncryption.Decrypt(HttpServerUtility.UrlTokenDecode(value), seed.ToString());
		}

		private static string AesEncrypt<T>(T value, object seed)
		{
			return HttpServerUtility.UrlTokenEncode(AesEncryption.Encrypt(value.ToString(), seed.ToString()));
		}
	}
}

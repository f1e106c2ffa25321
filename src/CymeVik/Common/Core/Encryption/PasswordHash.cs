using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace CymeVik.Common.Core.Encryption
{
	/// <summary>
	/// Stored hashes have the form "iterations:salt:hash" with Base64 parts. Older entries are SHA1
	/// hex strings from FormsAuthentication.
	/// </summary>
	public static class PasswordHash
	{
		// These constants may be changed without breaking existing hashes.
		private const int SaltByteSize = 24;
		private const int HashByteSize = 24;
		private const int Pbkdf2Iterations = 10000;
		private const string LegacyHashAlgorithm = "sha1";

		/// <summary>
		/// Creates a hash of the specified password.
		/// </summary>
		/// <param name="clearPasword">The password to hash.</param>
		/// <returns>Returns the hash of the password.</returns>
		public static string CreatePassword(string clearPasword)
		{
			// Throws instead of hashing an empty password.
			if(string.IsNullOrEmpty(clearPasword)) {
				throw new Exception("Passwords cannot be null or empty string");
			}

			// Generate a random salt
			byte[] salt = new byte[SaltByteSize];
			using(var csprng = new RNGCryptoServiceProvider()) {
				csprng.GetBytes(salt);
			}

			// Hash the password and encode the parameters
			byte[] hash = ComputeHash(clearPasword, salt, Pbkdf2Iterations, HashByteSize);
			// 24 bytes encode to 32 Base64 characters, e.g. "10000:" plus two 32-character parts.
			// The result is well over 40 characters, which PasswordCreatedByNewHash relies on.
			return Pbkdf2Iterations + ":" +
				   Convert.ToBase64String(salt) + ":" +
				   Convert.ToBase64String(hash);
		}

		/// <summary>
		/// Determines whether the specified clear password matches the given hashed password.
		/// </summary>
		/// <param name="clearPassword">The clear password.</param>
		/// <param name="hashedPassword">The hashed password.</param>
		/// <returns>
		///   <c>true</c> if the specified clearPassword hash matches; otherwise, <c>false</c>.
		/// </returns>
		public static bool DoesPasswordMatch(string clearPassword, string hashedPassword)
		{
			// Empty input never matches, so an empty stored value cannot be matched by an empty
			// password.
			if(string.IsNullOrEmpty(clearPassword) || string.IsNullOrEmpty(hashedPassword)) {
				return false;
			}

			// The format is chosen by length alone. A legacy SHA1 hex hash is exactly 40
			// characters.
			if(PasswordCreatedByNewHash(hashedPassword)) {
				if(ValidatePassword(clearPassword, hashedPassword)) {
					return true;
				}
			}
			else if(hashedPassword == HashPasswordLegacy(clearPassword)) {
				return true;
			}

			return false;
		}

		/// <summary>
		/// Determines whether the specified clear password matches any the given hashed passwords.
		/// </summary>
		/// <param name="clearPassword">The clear password.</param>
		/// <param name="hashedPasswords">The hashed passwords.</param>
		/// <returns>
		///   <c>true</c> if the specified clearPassword hashMatches any; otherwise, <c>false</c>.
		/// </returns>
		public static bool DoesPasswordMatchAny(string clearPassword, IList<string> hashedPasswords)
		{
			if(hashedPasswords == null || hashedPasswords.Count == 0) {
				return false;
			}

			foreach(var item in hashedPasswords) {
				if(DoesPasswordMatch(clearPassword, item)) {
					return true;
				}
			}
			return false;
		}

		internal static string HashPasswordLegacy(string passwordToHash)
		{
			if(string.IsNullOrEmpty(passwordToHash)) {
				return passwordToHash;
			}

			// The legacy check compares this hex output as an exact, case-sensitive string.
			return System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(passwordToHash, LegacyHashAlgorithm);
		}

		/// <summary>
		/// Computes the PBKDF2-SHA1 hash of a password.
		/// </summary>
		/// <param name="clearPassword">The password to hash.</param>
		/// <param name="salt">The salt.</param>
		/// <param name="iterations">The PBKDF2 iteration count.</param>
		/// <param name="outputBytes">The length of the hash to generate, in bytes.</param>
		/// <returns>A hash of the clearPassword.</returns>
		private static byte[] ComputeHash(string clearPassword, byte[] salt, int iterations, int outputBytes)
		{
			// This constructor derives with HMAC-SHA1. The iteration count is set before GetBytes
			// so the stored count is used.
			using(var pbkdf2 = new Rfc2898DeriveBytes(clearPassword, salt)) {
				pbkdf2.IterationCount = iterations;
				return pbkdf2.GetBytes(outputBytes);
			}
		}

		private static bool PasswordCreatedByNewHash(string password)
		{
			// This is just a quick way to tell if a password was hashed via the new
			// method.
			return password.Length > 40;
		}

		private static bool SlowEquals(byte[] array1, byte[] array2)
		{
			// A length difference makes diff nonzero from the start, and every byte pair is
			// checked without an early exit, so run time does not depend on where the first
			// mismatch is.
			uint diff = (uint)(array1.Length ^ array2.Length);
			for(int i = 0; i < array1.Length && i < array2.Length; i++) {
				diff |= (uint)(array1[i] ^ array2[i]);
			}
			return diff == 0;
		}

		private static bool ValidatePassword(string clearPassword, string hashedPassword)
		{
			// Extract the parameters from the hash
			char[] delimiter = { ':' };
			string[] parts = hashedPassword.Split(delimiter);
			if(parts.Length != 3) {
				return false;
			}

			// Malformed numbers or Base64 in the stored value throw here rather than returning
			// false.
			int iterations = int.Parse(parts[0]);
			byte[] salt = Convert.FromBase64String(parts[1]);
			byte[] hash = Convert.FromBase64String(parts[2]);

			// The test hash takes the stored hash's length, so hashes made with another
			// HashByteSize still verify.
			byte[] testHash = ComputeHash(clearPassword, salt, iterations, hash.Length);
			return SlowEquals(hash, testHash);
		}
	}
}

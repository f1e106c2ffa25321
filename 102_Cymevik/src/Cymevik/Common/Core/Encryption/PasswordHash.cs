using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Web.Security;

namespace CymeVik.Common.Core.Encryption
{
  /// <summary>
  /// New passwords are stored as "iterations:salt:hash" with PBKDF2. Older stored values are
  /// checked as unsalted SHA1 hashes.
  /// </summary>
  public static class PasswordHash
  {
    /// <summary>
    /// Base64 of 24 bytes is 32 characters, so a new hash is "10000:" + 32 + ":" + 32 = 71
    /// characters. That keeps it above the 40-character legacy threshold.
    /// </summary>
    private const int SaltByteSize = 24;
    private const int HashByteSize = 24;
    private const int Pbkdf2Iterations = 10000;

    // only used for support of passwords created before this update
    private const string LegacyHashAlgorithm = "sha1";

    /// <summary>
    /// Hashes password using algorithm including unique salt.
    /// </summary>
    /// <param name="clearPasword"></param>
    /// <returns></returns>
    /// <exception cref="Exception"></exception>
    public static string CreatePassword(string clearPasword)
    {
      // Empty or null passwords are rejected when hashing, whereas DoesPasswordMatch returns false
      // for them.
      if (string.IsNullOrEmpty(clearPasword))
      {
        throw new Exception("Passwords cannot be null or empty string");
      }

      byte[] salt;
      using (var csp = new RNGCryptoServiceProvider())
      {
        salt = new byte[SaltByteSize];
        csp.GetBytes(salt);
      }

      var hash = ComputeHash(clearPasword, salt, Pbkdf2Iterations, HashByteSize);

      // The iteration count travels with the hash, so ValidatePassword uses the count each
      // password was created with.
      return Pbkdf2Iterations + ":" +
             Convert.ToBase64String(salt) + ":" +
             Convert.ToBase64String(hash);
    }

    /// <summary>
    /// Double check with this.StringType.ReflectedType.Name (PropertyName):
    ///
    /// if (this.StringType.ReflectedType.Name == "PasswordHash")
    ///            {
    ///                hash = PasswordHash.HashPassword_Legacy(clearValue.ToString());
    ///            }
    /// </summary>
    /// <param name="clearPassword"></param>
    /// <param name="hashedPassword"></param>
    /// <returns></returns>
    public static bool DoesPasswordMatch(string clearPassword, string hashedPassword)
    {
      // Missing input on either side is a non-match rather than an exception.
      if (string.IsNullOrEmpty(clearPassword) || string.IsNullOrEmpty(hashedPassword))
      {
        return false;
      }

      // The format is chosen by length alone.
      if (PasswordCreatedByNewHash(hashedPassword))
      {
        if (ValidatePassword(clearPassword, hashedPassword))
        {
          return true;
        }
      }
      else
      {
        // Support for existing passwords hashed by older version
        if (hashedPassword == HashPasswordLegacy(clearPassword))
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Returns true is matches any of the passwords.
    /// </summary>
    /// <param name="clearPassword"></param>
    /// <param name="hashedPasswords"></param>
    /// <returns></returns>
    public static bool DoesPasswordMatchAny(string clearPassword, IList<string> hashedPasswords)
    {
      if (hashedPasswords == null || hashedPasswords.Count == 0)
      {
        return false;
      }

      foreach (var p in hashedPasswords)
      {
        if (DoesPasswordMatch(clearPassword, p))
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Hashes passeord using algorithm available for .Net 2.0 (no salt).
    /// </summary>
    /// <param name="passwordToHash"></param>
    /// <returns></returns>
    internal static string HashPasswordLegacy(string passwordToHash)
    {
      if (string.IsNullOrEmpty(passwordToHash))
      {
        return passwordToHash;
      }
      // Returns 40 uppercase hex characters for SHA1. The comparison in DoesPasswordMatch is
      // ordinal and case-sensitive.
      return FormsAuthentication.HashPasswordForStoringInConfigFile(passwordToHash, LegacyHashAlgorithm);
    }

    /// <summary>
    /// PBKDF2 implementation of Rfc2898DeriveBytes
    /// </summary>
    /// <param name="clearPassword"></param>
    /// <param name="salt"></param>
    /// <param name="iterations"></param>
    /// <param name="outputBytes"></param>
    /// <returns></returns>
    private static byte[] ComputeHash(string clearPassword, byte[] salt, int iterations, int outputBytes)
    {
      // IterationCount must be set before GetBytes to take effect.
      using (var pbkdf2 = new Rfc2898DeriveBytes(clearPassword, salt))
      {
        pbkdf2.IterationCount = iterations;
        return pbkdf2.GetBytes(outputBytes);
      }
    }

    /// <summary>
    /// Iteration and salt are prepended so length > original pw.hash length of 40
    /// </summary>
    private static bool PasswordCreatedByNewHash(string password)
    {
      // A SHA1 hex hash is exactly 40 characters, and the new format is always longer.
      return password.Length > 40;
    }

    /// <summary>
    /// Compares two byte arrays in length-constant time. This comparison
    /// method is used so that password hashes cannot be extracted from
    /// on-line systems using a timing attack and then attacked off-line.
    /// </summary>
    /// <param name="array1"></param>
    /// <param name="array2"></param>
    /// <returns></returns>
    private static bool SlowEquals(byte[] array1, byte[] array2)
    {
      // Different lengths leave diff non-zero, so arrays of different lengths never match. The
      // loop always covers the shorter length without exiting early.
      uint diff = (uint)array1.Length ^ (uint)array2.Length;
      for (int i = 0; i < array1.Length && i < array2.Length; i++)
      {
        diff |= (uint)array1[i] ^ (uint)array2[i];
      }
      return diff == 0;
    }

    /// <summary>
    /// Parses raw and password hash to get the plaintext and do a comparison.
    /// </summary>
    /// <param name="clearPassword"></param>
    /// <param name="hashedPassword"></param>
    /// <returns></returns>
    private static bool ValidatePassword(string clearPassword, string hashedPassword)
    {

      var split = new[] { ':' };
      var stringParts = hashedPassword.Split(split);
      // Extract the parameters from the hash
      if (stringParts.Length != 3)
      {
        return false;
      }

      // A long stored value that is malformed throws here, so DoesPasswordMatch can throw for it.
      var iterations = int.Parse(stringParts[0]);
      var salt = Convert.FromBase64String(stringParts[1]);
      byte[] hash = Convert.FromBase64String(stringParts[2]);

      // The output length comes from the stored hash, so hashes of any stored size still verify.
      byte[] testHash = ComputeHash(clearPassword, salt, iterations, hash.Length);
      return SlowEquals(hash, testHash);
    }
  }
}

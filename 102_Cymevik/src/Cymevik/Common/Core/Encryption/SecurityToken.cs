/*
 * Carries a user id, a token type and any extra fields as key-value pairs. These are serialized as
 * "key=value;" text and encrypted with the access-token helpers in EncryptionUtils. One
 * constructor builds a new token from values. The other decrypts and parses an existing token and
 * keeps the list of types it may be. Token and ToString encrypt the current data again on every
 * call, and Valid calls the overridable IsValid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace CymeVik.Common.Core.Encryption
{
  /// <summary>
  /// A security token contains contextual details.
  /// </summary>
  public class SecurityToken
  {
    internal const string UserIdKey = "u";
    internal const string TypeKey = "t";
    private const char Delimiter = ';';

    public string Token
    {
      get { return ToEncryptedString(); }
    }

    public SecurityTokenType Type
    {
      // Throws if the data has no "t" entry, for example after construction from an empty token.
      get { return (SecurityTokenType)int.Parse(Data[TypeKey]); }
      // Uses Add, so the value can be set only once per instance.
      private set { Data.Add(TypeKey, ((int)value).ToString()); }
    }

    public int UserId
    {
      get { return int.Parse(Data[UserIdKey]); }
      private set { Data.Add(UserIdKey, value.ToString()); }
    }

    public bool Valid
    {
      get { return IsValid(); }
    }

    /// <summary>
    /// Keys are case-insensitive, so "U" and "u" are the same key, and a repeated key in a parsed
    /// token makes Add throw.
    /// </summary>
    protected Dictionary<string, string> Data { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    private readonly SecurityTokenType[] _expectedTypes;

    /// <summary>
    /// Initializes new instance to get ready to generate an encrypted string
    /// </summary>
    /// <param name="userId"></param>
    /// <param name="type"></param>
    public SecurityToken(int userId, SecurityTokenType type)
    {
      Type = type;
      UserId = userId;
    }

    #region Parsing from encrypted string

    /// <summary>
    /// Initializes new instance from an encrypted token.
    /// </summary>
    /// <param name="token"></param>
    /// <param name="expectedTypes"></param>
    public SecurityToken(string token, params SecurityTokenType[] expectedTypes)
    {
      if (string.IsNullOrEmpty(token))
      {
        // An empty token leaves Data empty, so Valid returns false because there is no user id.
        return;
      }

      string decryptedString = EncryptionUtils.DecryptAccessToken(token);

      if (string.IsNullOrEmpty(decryptedString))
      {
        // Decrypt returns an empty string for empty cipher data, for example a truncated token.
        throw new Exception("Invalid Token (incomplete) - ensure entire token was included.");
      }

      ParseStringIntoData(decryptedString);
      _expectedTypes = expectedTypes;
    }
    #endregion

    #region To Encrypted String
    public override string ToString()
    {
      return ToEncryptedString();
    }
    #endregion

    #region Validation
    protected virtual bool IsValid()
    {
      // Requires a user id. An empty or missing type list accepts any type; otherwise Type must be
      // in the list.
      return Data.ContainsKey(UserIdKey) && (_expectedTypes == null || _expectedTypes.Length == 0 || _expectedTypes.Any(t => t == Type));
    }
    #endregion

    #region Private methods
    private void ParseStringIntoData(string decryptedString)
    {
      foreach (var keyvalue in decryptedString.Split(Delimiter))
      {
        if (string.IsNullOrEmpty(keyvalue))
        {
          continue;
        }

        // Entries without "=" or with an empty key, such as "abc" or "=5", are skipped. The split
        // is made at the first "=", so values may contain "=".
        int index = keyvalue.IndexOf("=", StringComparison.Ordinal);
        if (index <= 0)
        {
          continue;
        }
        var key = keyvalue.Substring(0, index);
        var value = keyvalue.Substring(index + 1, keyvalue.Length - index - 1);
        Data.Add(key.Trim(), value.Trim());
      }
    }

    private string ConvertDataIntoString()
    {
      var builder = new StringBuilder();
      foreach (var key in Data)
      {
        // Writes "u=42;t=1;" style text. The trailing delimiter leaves an empty last piece, which
        // ParseStringIntoData skips.
        builder.Append(key.Key).Append("=").Append(key.Value).Append(Delimiter);
      }
      return builder.ToString();
    }

    private string ToEncryptedString()
    {
      var decryptedString = ConvertDataIntoString();
      var s = EncryptionUtils.EncryptAccessToken(decryptedString);
      return s;
    }

    #endregion
  }
}

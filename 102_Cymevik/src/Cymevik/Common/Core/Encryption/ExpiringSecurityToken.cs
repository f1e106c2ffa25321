using System;

namespace CymeVik.Common.Core.Encryption
{
  /// <summary>
  /// A security token that has an optional expiration.
  /// </summary>
  public class ExpiringSecurityToken : SecurityToken
  {
    internal const string TimeoutKey = "to";
    /// <summary>
    /// Stored as text under "to" and converted back on each read. Returns null when the key is
    /// absent.
    /// </summary>
    public DateTime? Timeout
    {
      get
      {
        string value;
        return Data.TryGetValue(TimeoutKey, out value)
          ? (DateTime?)TypeConvert.ChangeType(value, typeof(DateTime?))
          : null;
      }
      // Data.Add throws on an existing key, so this can be set only once per instance.
      private set { Data.Add(TimeoutKey, value?.ToString()); }
    }


    /// <summary>
    /// Initialized new instance from an existing token.
    /// </summary>
    /// <param name="token"></param>
    /// <param name="expectedTypes">Optional restriction of valid token types.</param>
    public ExpiringSecurityToken(string token, params SecurityTokenType[] expectedTypes)
      : base(token, expectedTypes)
    {

    }

    /// <summary>
    /// Initializes a new instance ready to be encrypted and sent.
    /// </summary>
    /// <param name="userId"></param>
    /// <param name="type"></param>
    /// <param name="timeout"></param>
    public ExpiringSecurityToken(int userId, SecurityTokenType type, DateTime? timeout)
      : base(userId, type)
    {
      Timeout = timeout;
    }

    /// <summary>
    /// Returns false if doesn't have the required UserId or Timeout has passed.
    /// </summary>
    /// <returns></returns>
    protected override bool IsValid()
    {
      var timeout = Timeout;
      if (timeout != null && timeout < DateTime.Now)
      {
        return false;
      }

      return base.IsValid();
    }
  }
}

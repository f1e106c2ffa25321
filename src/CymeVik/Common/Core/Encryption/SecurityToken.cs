using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace CymeVik.Common.Core.Encryption
{
	/// <summary>
	/// Represents a security token that can be used as part of the API
	/// </summary>
	public class SecurityToken
	{
		/// <summary>
		/// Gets an encrypted string representation of this token.
		/// </summary>
		/// <value>The token.</value>
		public string Token
		{
			get
			{
				return ToEncryptedString();
			}
		}

		/// <summary>
		/// Gets or sets the type of the token.
		/// </summary>
		/// <value>The type.</value>
		public SecurityTokenType Type
		{
			get
			{
				return (SecurityTokenType)int.Parse(Data["t"]);
			}
			private set
			{
				Data.Add("t", ((int)value).ToString());
			}
		}

		/// <summary>
		/// Gets the data stored in this token
		/// </summary>
		/// <value>The data.</value>
		protected Dictionary<string, string> Data { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// Gets or sets the user id associated with this token.
		/// </summary>
		/// <value>A user id.</value>
		public int UserId
		{
			get
			{
				return int.Parse(Data["u"]);
			}
			private set
			{
				Data.Add("u", value.ToString());
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is valid.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is valid; otherwise, <c>false</c>.
		/// </value>
		public bool Valid
		{
			get
			{
				return IsValid();
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SecurityToken"/> class.
		/// </summary>
		/// <param name="userId">The user id.</param>
		/// <param name="type">The type.</param>
		public SecurityToken(int userId, SecurityTokenType type)
		{
			Type = type;
			UserId = userId;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SecurityToken"/> class.
		/// </summary>
		/// <param name="token">An encrypted string represention of this token.</param>
		/// <param name="expectedTypes">The expected types.</param>
		public SecurityToken(string token, params SecurityTokenType[] expectedTypes)
		{
			if(string.IsNullOrEmpty(token)) {
				return;
			}

			string decodedToken = EncryptionUtils.DecryptAccessToken(token);

			// Parse the Token into Data
			ParseStringIntoData(decodedToken);
			_expectedTypes = expectedTypes;
		}

		/// <summary>
		/// Convert the code to a string.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return ToEncryptedString();
		}

		/// <summary>
		/// Determines whether this instance is valid based on any expected types declared during construction
		/// and any modification to non-infrastructure data
		/// </summary>
		/// <returns>
		///   <c>true</c> if this instance is valid; otherwise, <c>false</c>.
		/// </returns>
		/// <remarks>
		/// 
		/// This can be overriden to add type specific validation
		/// 
		/// </remarks>
		protected virtual bool IsValid()
		{
			return Data.ContainsKey(UserIdKey) && (_expectedTypes == null || _expectedTypes.Length == 0 || _expectedTypes.Any(t => t == Type));
		}

		private void ParseStringIntoData(string decryptedString)
		{
			foreach(var keyvalue in decryptedString.Split(Delimiter)) {
				if(!string.IsNullOrEmpty(keyvalue)) {
					int equalIndex = keyvalue.IndexOf("=", StringComparison.Ordinal);
					if(equalIndex > 0) {
						string key = keyvalue.Substring(0, equalIndex);
						string value = keyvalue.Substring(equalIndex + 1, keyvalue.Length - equalIndex - 1);

						Data.Add(key.Trim(), value.Trim());
					}
				}
			}
		}

		private string ConvertDataIntoString()
		{
			StringBuilder builder = new StringBuilder();
			foreach(var kvp in Data) {
				builder.Append(kvp.Key).Append("=").Append(kvp.Value).Append(Delimiter);
			}
			return builder.ToString();
		}

		private string ToEncryptedString()
		{
			return EncryptionUtils.EncryptAccessToken(ConvertDataIntoString());
		}

		private const char Delimiter = ';';
		internal const string TypeKey = "t";
		internal const string UserIdKey = "u";
		private readonly SecurityTokenType[] _expectedTypes;
	}

	/// <summary>
	/// Represents a security token that can be used as part of the API that expires
	/// </summary>
	public class ExpiringSecurityToken : SecurityToken
	{
		internal const string TimeoutKey = "to";

		/// <summary>
		/// Gets the timeout date for this token.
		/// </summary>
		/// <value>The timeout date.</value>
		public DateTime? Timeout
		{
			get
			{
				string value;
				if(Data.TryGetValue(ExpiringSecurityToken.TimeoutKey, out value)) {
					return (DateTime?)TypeConvert.ChangeType(value, typeof(DateTime?));
				}
				return null;
			}
			private set
			{
				Data.Add(TimeoutKey, value.HasValue ? value.ToString() : null);
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ExpiringSecurityToken"/> class.
		/// </summary>
		/// <param name="token">An encrypted string representation of this token</param>
		/// <param name="expectedTypes">The expected types.</param>
		public ExpiringSecurityToken(string token, params SecurityTokenType[] expectedTypes)
			: base(token, expectedTypes)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ExpiringSecurityToken"/> class.
		/// </summary>
		/// <param name="userId">The user id.</param>
		/// <param name="type">The type.</param>
		/// <param name="timeout">The timeout.</param>
		public ExpiringSecurityToken(int userId, SecurityTokenType type, DateTime? timeout)
			: base(userId, type)
		{
			Timeout = timeout;
		}

		/// <summary>
		/// Determines whether this instance is valid.
		/// </summary>
		/// <returns><c>true</c> if this instance is valid; otherwise, <c>false</c>.</returns>
		protected override bool IsValid()
		{
			return (Timeout == null || Timeout >= DateTime.Now) && base.IsValid();
		}
	}
}

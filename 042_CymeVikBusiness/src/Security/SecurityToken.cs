/*
 * Plain data holder for a token: its id, owning user, type and expiration date.
 */
using CymeVik.Common.Core.Encryption;

namespace CymeVik.Business.Security
{
	public class SecurityToken
	{
		public int Id { get; set; }
		public int UserId { get; set; }
		public SecurityTokenType Type { get; set; }
		public System.DateTime ExpirationDate { get; set; }
	}
}

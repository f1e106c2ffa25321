/*
 * Holds a stored credit card's identifiers, label, last four digits, status and token; its dates
 * stay as strings and it has no logic.
 */
using System.Diagnostics.CodeAnalysis;

namespace CymeVik.Business.Rewards.Tango
{
	[SuppressMessage("ReSharper", "InconsistentNaming")]
	public class TangoCreditCardModel
	{
		public string AccountIdentifier { get; set; }
		public string AccountNumber { get; set; }
		public string ActivationDate { get; set; }
		public string CreatedDate { get; set; }
		public string CustomerIdentifier { get; set; }
		public string ExpirationDate { get; set; }
		public string Label { get; set; }
		public string LastFourDigits { get; set; }
		public string Status { get; set; }
		public string Token { get; set; }
	}
}

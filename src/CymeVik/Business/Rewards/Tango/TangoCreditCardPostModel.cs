/*
 * Builds the body for registering a credit card: account and customer identifiers, a label, a
 * client IP, and nested billing address and card details. The IP, both nested objects and every
 * card and address field except AddressLine2 start with fixed initial values. A new instance is
 * therefore filled in, and callers overwrite only what they set. Nothing here checks or formats
 * the values.
 */
using System.Diagnostics.CodeAnalysis;

namespace CymeVik.Business.Rewards.Tango
{
	[SuppressMessage("ReSharper", "InconsistentNaming")]
	public class TangoCreditCardPostModel
	{
		public string AccountIdentifier { get; set; }
		public string CustomerIdentifier { get; set; }
		public string Label { get; set; }

		/// <summary>
		/// The client IP address.
		/// </summary>
		public string IpAddress { get; set; } = "1.0.0.1";

		/// <summary>
		/// Both nested objects are created here, so BillingAddress and CreditCard are not null on a
		/// new instance unless a caller sets them to null.
		/// </summary>
		public TangoCreditCardBillingAddressPostModel BillingAddress { get; set; } = new TangoCreditCardBillingAddressPostModel();

		public TangoCreditCardDetailsPostModel CreditCard { get; set; } = new TangoCreditCardDetailsPostModel();
	}

	public class TangoCreditCardDetailsPostModel
	{
		/// <summary>
		/// Expiration, Number and VerificationNumber are plain strings, sent as whatever text they
		/// hold.
		/// </summary>
		public string Expiration { get; set; } = "2030-12";
		public string Number { get; set; } = "4111111111111111";
		public string VerificationNumber { get; set; } = "123";
	}

	public class TangoCreditCardBillingAddressPostModel
	{
		/// <summary>
		/// AddressLine2 is the only address field without an initial value, so it stays null unless
		/// set.
		/// </summary>
		public string AddressLine1 { get; set; } = "1 Main St";
		public string AddressLine2 { get; set; }
		public string City { get; set; } = "Tampa";
		public string Country { get; set; } = "US";
		public string EmailAddress { get; set; } = "test.user@mail.example";
		public string FirstName { get; set; } = "John";
		public string LastName { get; set; } = "Smith";
		public string PostalCode { get; set; } = "34201";
		public string State { get; set; } = "FL";
	}
}

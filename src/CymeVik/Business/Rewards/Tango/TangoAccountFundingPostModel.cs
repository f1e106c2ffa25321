/*
 * Carries the account, customer, card token and amount of a funding request, with no logic.
 */
namespace CymeVik.Business.Rewards.Tango
{
	public class TangoAccountFundingPostModel
	{
		public string AccountIdentifier { get; set; }
		public double Amount { get; set; }
		public string CreditCardToken { get; set; }
		public string CustomerIdentifier { get; set; }
	}
}

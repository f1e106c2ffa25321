/*
 * Carries the identifier and display name used to create an account.
 */
namespace CymeVik.Business.Rewards.Tango
{
	public class TangoAccountPostModel
	{
		public string AccountIdentifier { get; set; }
		public string DisplayName { get; set; }
	}
}

/*
 * Holds an account's identifiers, balance, creation time, display name and status, with no logic.
 */
using System;

namespace CymeVik.Business.Rewards.Tango
{
	public class TangoAccountModel
	{
		public string AccountIdentifier { get; set; }

		public string AccountNumber { get; set; }

		public float CurrentBalance { get; set; }

		public DateTime CreatedAt { get; set; }

		public string DisplayName { get; set; }

		public string Status { get; set; }
	}
}

using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.ImportExport
{
	/// <summary>
	/// Identifies the user and customer that an import runs for.
	/// </summary>
	public abstract class ImportOptions
	{
		public int UserId { get; set; }
		public int CustomerId { get; set; }


		// This constructor must be called by the sub-class constructors to perform common initialization
		protected ImportOptions()
		{
		}

		// This constructor must be called by the sub-class constructors to perform common initialization
		protected ImportOptions(ImportOptions options)
		{
			// Copies the shared values, and options must not be null.
			UserId = options.UserId;
			CustomerId = options.CustomerId;
		}

		protected ImportOptions(int userId, int customerId)
		{
			UserId = userId;
			CustomerId = customerId;
		}
	}
}

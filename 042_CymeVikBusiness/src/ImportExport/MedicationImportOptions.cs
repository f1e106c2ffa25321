/*
 * Carries only the user and customer ids, passed to the base constructor.
 */
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.ImportExport
{
	public class MedicationImportOptions : ImportOptions
	{
		public MedicationImportOptions(int userId, int customerId) : base(userId, customerId) { }
	}
}

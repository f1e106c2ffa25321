/*
 * Import options for medication imports; they hold only the user and customer ids.
 */
namespace CymeVik.Business.ImportExport
{
    public class MedicationImportOptions : ImportOptions
    {
        public MedicationImportOptions(int userId, int customerId)
            : base(userId, customerId)
        {
        }
    }
}

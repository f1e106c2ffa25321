/*
 * Import options for subject data imports; they hold only the user and customer ids.
 */
namespace CymeVik.Business.ImportExport
{
    public class SubjectDataImportOptions : ImportOptions
    {
        public SubjectDataImportOptions(int userId, int customerId)
            : base(userId, customerId)
        {
        }
    }
}

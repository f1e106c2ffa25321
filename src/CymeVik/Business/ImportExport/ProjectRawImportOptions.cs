/*
 * Import options for raw project imports; they hold only the user and customer ids.
 */
namespace CymeVik.Business.ImportExport
{
    public class ProjectRawImportOptions : ImportOptions
    {
        public ProjectRawImportOptions(int userId, int customerId)
            : base(userId, customerId)
        {
        }
    }
}

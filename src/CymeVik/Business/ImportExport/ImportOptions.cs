/*
 * Base for import settings: every import option type carries the user and customer ids, which are
 * set directly or copied from another options object.
 */
namespace CymeVik.Business.ImportExport
{
    public abstract class ImportOptions
    {
        protected ImportOptions()
        {
        }

        protected ImportOptions(ImportOptions options)
        {
            UserId = options.UserId;
            CustomerId = options.CustomerId;
        }

        protected ImportOptions(int userId, int customerId)
        {
            UserId = userId;
            CustomerId = customerId;
        }

        public int CustomerId { get; set; }
        public int UserId { get; set; }
    }
}

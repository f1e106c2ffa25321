/*
 * Wraps a single batch-layer Email so that it can be displayed.
 */
using CymeVik.Business.Batch;

namespace CymeVik.Web.App._mvc.Models.EmailLog
{
    public class EmailLogViewEmailModel
    {
        public Email Email { get; set; }
    }
}

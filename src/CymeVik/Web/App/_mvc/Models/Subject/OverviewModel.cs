/*
 * Identifiers for one subject's overview: customer, optional project, reference id and subject id.
 */
using CymeVik.Web.UI.Core.Mvc;

namespace CymeVik.Web.App._mvc.Models.Subject
{
    [DoNotEncryptParameters]
    public class OverviewModel
    {
        public int CustomerId { get; set; }
        public int? ProjectId { get; set; }
        public string ReferenceId { get; set; }
        public int SubjectId { get; set; }
    }
}

/*
 * Adjusts the user metadata for subject accounts. The name fields are removed, matching
 * SubjectAccountModel, which has none, and two flags are exposed as Active and Verified.
 */
using CymeVik.Business.Metadata;
using CymeVik.Common.Core.Entities;
using CymeVik.Web.Services.Controllers.Stxapi.Models.Accounts;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.Metadata
{
    public class SubjectAccountModelMetadata : ModelMetadata<SubjectAccountModel, UserMetadata>
    {
        public SubjectAccountModelMetadata()
        {
            Remove("FirstName");
            Remove("MiddleInitial");
            Remove("LastName");

            Rename("IsActive", "Active");
            Rename("IsVerified", "Verified");
        }
    }
}

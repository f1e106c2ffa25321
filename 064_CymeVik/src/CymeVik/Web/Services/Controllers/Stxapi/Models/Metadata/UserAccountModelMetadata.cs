/*
 * Uses the user metadata for UserAccountModel unchanged, since the constructor adds no removals or
 * renames.
 */
using CymeVik.Business.Metadata;
using CymeVik.Common.Core.Entities;
using CymeVik.Web.Services.Controllers.Stxapi.Models.Accounts;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.Metadata
{
    public class UserAccountModelMetadata : ModelMetadata<UserAccountModel, UserMetadata>
    {
        public UserAccountModelMetadata()
        {
        }
    }
}

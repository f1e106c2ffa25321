using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.CustomEntities
{
    /// <summary>
    /// Patch of a custom entity set, with the concurrency key the client read the set under.
    /// </summary>
    public class CustomEntitySetPatchModel
    {
        public PatchOperation Operation { get; set; }
        public CustomEntitySetConcurrencyKeyModel ConcurrencyKey { get; set; }
    }
}

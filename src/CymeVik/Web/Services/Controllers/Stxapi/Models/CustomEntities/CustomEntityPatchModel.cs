/*
 * Holds the fields a client sends to patch a custom entity: its id, a change reason, a close date
 * and the operation.
 */
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.CustomEntities
{
    public class CustomEntityPatchModel
    {
        public int Id { get; set; }
        public string ChangeReason { get; set; }
        public CymeVikDate CloseDate { get; set; }
        public PatchOperation Operation { get; set; }
    }
}

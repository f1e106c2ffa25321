/*
 * Patch request for an encounter, in which the base class pairs a PatchOperation and an
 * EncounterModel with the reason for the change.
 */
using CymeVik.Business.Encounters;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.DataEntry
{
    public class EncounterPatchModel : ChangeReasonPatchModel<EncounterModel>
    {
        public EncounterPatchModel() {}

        public EncounterPatchModel(PatchOperation operation, EncounterModel model, string changeReason)
            : base(operation, model, changeReason)
        {
        }
    }
}

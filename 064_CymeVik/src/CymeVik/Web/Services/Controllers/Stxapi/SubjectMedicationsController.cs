/*
 * Reads, changes, deletes and creates a single subject medication through
 * ISubjectMedicationServices. Reads need either subject-navigation permission, while writes need
 * full SubjectNavigation. Changes arrive as a patch whose operation selects either delete or
 * replace, and both carry a change reason. Creation takes the subject from the route and saves
 * with no change reason. Write calls pass the current user's id to the service.
 */
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Controllers.Stxapi.Models.Subjects;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;
using System.Web.Http;

namespace CymeVik.Web.Services.Controllers.Stxapi
{
    public class SubjectMedicationsController : ApiController
    {
        [CymeVikAuthorize(UserPermission.SubjectNavigation, UserPermission.SubjectNavigationRead)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/medications/{subjectMedicationId:int}")]
        public SubjectMedicationModel Get(int projectId, int subjectMedicationId)
        {
            // The medication is fetched by project and id. The route's subject id plays no part in
            // the lookup.
            var v = ServiceLocator<ISubjectMedicationServices>.Instance.Get(projectId, subjectMedicationId);
            return new SubjectMedicationModel(v);
        }

        [CymeVikAuthorize(UserPermission.SubjectNavigation)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/medications/{subjectMedicationId:int}")]
        public SubjectMedicationModel Patch(int projectId, int subjectMedicationId,
            ChangeReasonPatchModel<SubjectMedicationModel> patchModel)
        {
            int userId = CymeVikPrincipal.Current.UserId;
            // Delete passes the change reason on and then falls through to return null, because
            // there is no model left to send back.
            if (patchModel.Operation == PatchOperation.Delete)
            {
                ServiceLocator<ISubjectMedicationServices>.Instance
                    .Delete(userId, projectId, subjectMedicationId, patchModel.ChangeReason);
            }
            else if (patchModel.Operation == PatchOperation.Replace)
            {
                // The route's medication id is handed to the conversion, so the patched model is
                // tied to the URL's record.
                var v = patchModel.Model.ToBusinessObject(subjectMedicationId);
                ServiceLocator<ISubjectMedicationServices>.Instance.Save(userId, projectId, v, patchModel.ChangeReason);
                return new SubjectMedicationModel(v);
            }
            // A patch operation other than Delete or Replace performs nothing and returns null.
            return null;
        }

        [CymeVikAuthorize(UserPermission.SubjectNavigation)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/medications")]
        public SubjectMedicationModel Post(int projectId, int subjectId, SubjectMedicationModel model)
        {
            // The subject id from the route overwrites whatever the body supplied, before the
            // model is converted.
            model.SubjectId = subjectId;
            var v = model.ToBusinessObject();
            int userId = CymeVikPrincipal.Current.UserId;
            // A null change reason is passed here, where Patch passes the reason taken from the
            // request.
            ServiceLocator<ISubjectMedicationServices>.Instance.Save(userId, projectId, v, null);
            return new SubjectMedicationModel(v);
        }
    }
}

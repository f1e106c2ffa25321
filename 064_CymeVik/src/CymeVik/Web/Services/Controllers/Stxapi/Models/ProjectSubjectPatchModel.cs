/*
 * Patch request for a project subject that adds a RemoveAllData flag to the operation, subject
 * model and change reason kept by ChangeReasonPatchModel.
 */
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
    public class ProjectSubjectPatchModel : ChangeReasonPatchModel<ProjectSubjectModel>
	{
		public bool RemoveAllData { get; set; }

		public ProjectSubjectPatchModel()
		{
		}

		public ProjectSubjectPatchModel(PatchOperation operation, ProjectSubjectModel model, string changeReason, bool removeAllData) : base(operation, model, changeReason)
		{
			RemoveAllData = removeAllData;
		}
	}
}

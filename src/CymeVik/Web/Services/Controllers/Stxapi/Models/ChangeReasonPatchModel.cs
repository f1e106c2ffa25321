/*
 * Adds a change reason to a patch request. The constructor stores an empty reason as null, so
 * callers only need to check for null.
 */
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
	public class ChangeReasonPatchModel<T> : PatchModel<T>
	{
		public string ChangeReason { get; set; }

		public ChangeReasonPatchModel()
		{
		}

		public ChangeReasonPatchModel(PatchOperation operation, T model, string changeReason) : base(operation, model)
		{
			ChangeReason = string.IsNullOrEmpty(changeReason) ? null : changeReason;
		}
	}
}

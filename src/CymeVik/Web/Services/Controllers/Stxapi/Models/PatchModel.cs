/*
 * Generic patch request that pairs a PatchOperation with the model it applies to. The
 * parameterless constructor leaves both at their defaults.
 */
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
	public class PatchModel<T>
	{
		public PatchOperation Operation { get; set; }

		public T Model { get; set; }

		public PatchModel()
		{
		}

		public PatchModel(PatchOperation operation, T model)
		{
			Operation = operation;
			Model = model;
		}
	}
}

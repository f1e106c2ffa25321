/*
 * Validator for a workspace code that passes unchanged values, then checks syntax for the entity
 * type, then rejects a code already used in the workspace.
 */
using System.Web.UI.WebControls;
using CymeVik.Business.Managers;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Validation;
using CymeVik.Web.UI.Controls.Input.Generic;
using TextBox = CymeVik.Web.UI.Controls.Input.Generic.TextBox;

namespace CymeVik.Web.UI.Controls.Validators
{
	public class WorkspaceCodeValidator : BaseValidator
	{
		private const string DuplicateCodeErrorId = "WorkspaceCodeExists";

		public string OriginalValue
		{
			get { return (string) ViewState["OriginalValue"]; }
			set { ViewState["OriginalValue"] = value; }
		}

		public EntityType EntityType
		{
			// EntityType and WorkspaceId must be set before validation; an unset ViewState entry
			// makes the cast throw.
			get { return (EntityType) ViewState["EntityType"]; }
			set { ViewState["EntityType"] = value; }
		}

		public int WorkspaceId
		{
			get { return (int) ViewState["WorkspaceId"]; }
			set { ViewState["WorkspaceId"] = value; }
		}

		#region Overrides of BaseValidator

		protected override bool EvaluateIsValid()
		{
			string code = ((TextBox) FindControl(ControlToValidate)).Text;
			if (OriginalValue == code) return true;

			// Syntax is checked first, so a malformed code never reaches the workspace lookup.
			var syntaxError = CymeVik.Common.Core.Entities.EntityUtils.GetCodeError(EntityType, "", code, null, null);
			if(syntaxError!=null)
			{
				string resourceId = syntaxError.ToValidationMessage().RawResourceKey;
				// A mapped error gets its resource message with "Code" as argument; otherwise the
				// raw error definition is shown.
				if (!string.IsNullOrEmpty(resourceId))
				{
					ErrorMessage = ResourceContext.ResourceProvider.GetErrorMessage(ResourceType.ErrorMessage, resourceId, "Code");
					return false;
				}
				ErrorMessage = "The workspace code validator returned an unmapped error code: " + (string) syntaxError.ErrorDefinition;
				return false;

			}

			var dupCode = WorkspaceManager.GetWorkspaceEntity(WorkspaceId, code);
			if (dupCode == null) return true;
			// The message names the code and the existing entity holding it.
			ErrorMessage = ResourceContext.ResourceProvider.GetErrorMessage(ResourceType.ErrorMessage, DuplicateCodeErrorId, code, dupCode.Name);
			return false;
		}

		#endregion
	}
}

/*
 * Server-side validator for a workspace code. An unchanged code passes. Otherwise the code must
 * pass the format check and must not already belong to an entity in the workspace. The duplicate
 * message names the existing entity.
 */
using System.Web.UI.WebControls;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Workspaces;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Business.Managers;

namespace CymeVik.Web.UI.Controls.Validators {
	public class WorkspaceCodeValidator : BaseValidator {
		#region Constants

		private const string DuplicateCodeErrorId = "WorkspaceCodeExists";

		public string OriginalValue {
			get {
				return (string)ViewState["OriginalValue"];
			}
			set {
				ViewState["OriginalValue"] = value;
			}
		}

    	public int WorkspaceId {
    		get {
    			// WorkspaceId must be set before validation, because casting a missing ViewState
    			// entry to int throws.
    			return (int) ViewState["WorkspaceId"];
    		}
    		set {
    			ViewState["WorkspaceId"] = value;
    		}
    	}

		#endregion

		protected override bool EvaluateIsValid () {
			var textBox = (Input.Generic.TextBox)FindControl(ControlToValidate);
			var code = textBox.Text;

        	// An entity being edited without a change to its code is not reported as a duplicate
        	// of itself.
        	if (OriginalValue == code) {
        		return true;
        	}

			// A non-empty result is the resource id of the format error.
			string errorMessageResourceId = EntityUtils.IsCodeValid(code);
			if (!string.IsNullOrEmpty(errorMessageResourceId)) {
				ErrorMessage = ApplicationContext.ResourceProvider.GetErrorMessage(ResourceType.ErrorMessage, errorMessageResourceId, "Code");
				return false;
			}

			// A non-null result means another entity already uses the code.
			var we = WorkspaceManager.GetWorkspaceEntity(WorkspaceId, code);

			if (we == null) {
				return true;
			}

			ErrorMessage = ApplicationContext.ResourceProvider.GetErrorMessage(ResourceType.ErrorMessage, DuplicateCodeErrorId, code, we.Name);
			return false;
		}
	}
}

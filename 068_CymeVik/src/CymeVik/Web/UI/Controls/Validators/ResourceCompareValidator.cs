/*
 * Compare validator whose long and short messages are read from resources at render time. The
 * resource key defaults to the operator's name, and the short key defaults to that key plus
 * ".Short". The entity name comes from EntityName or the validated control. The compared value
 * comes from ValueToCompare or the compared control's entity name.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Controls.Input.Generic;

namespace CymeVik.Web.UI.Controls.Validators {
	public class ResourceCompareValidator : CompareValidator {

		public string EntityName
		{
			get
			{
				return (string) ViewState["EntityName"];
			}
			set
			{
				ViewState["EntityName"] = value;
			}
		}

		public string ResourceKey {
			get {
				return (string)ViewState["ResourceKey"];
			}
			set {
				ViewState["ResourceKey"] = value;
			}
		}

		public string ResourceKeyShort {
			get {
				return (string)ViewState["ResourceKeyShort"];
			}
			set {
				ViewState["ResourceKeyShort"] = value;
			}
		}
		
		public ResourceCompareValidator () {
			SetFocusOnError = true;
			Display = ValidatorDisplay.Dynamic;
		}

		protected override void Render (HtmlTextWriter writer) {
			var resourceId = ResourceKey;
			if (string.IsNullOrEmpty(resourceId)) {
				// For example, Operator GreaterThan with no keys set uses "GreaterThan" and
				// "GreaterThan.Short".
				resourceId = Operator.ToString();
			}			
			var resourceIdShort = ResourceKeyShort;
			if (string.IsNullOrEmpty(resourceIdShort)) {
				resourceIdShort = resourceId + ".Short";
			}			

			var entityName = EntityName;
			if (string.IsNullOrEmpty(entityName)) {
				// Both looked-up controls must be in the same parent and implement
				// IRequiredValidatable.
				IRequiredValidatable control1 = (IRequiredValidatable)Parent.FindControl(ControlToValidate);
				entityName = control1.EntityName;
			}
			var val = ValueToCompare;
			// When ControlToCompare is set, its entity name replaces ValueToCompare in the
			// messages.
			if (!string.IsNullOrEmpty(ControlToCompare)) {
				IRequiredValidatable control1 = (IRequiredValidatable)Parent.FindControl(ControlToCompare);
				val = control1.EntityName;
			}

			string longError = ApplicationContext.ResourceProvider.GetErrorMessage(ResourceType.ErrorMessage, resourceId, entityName, val);
			// The short message gets only the compared value, not the entity name.
			string shortError = ApplicationContext.ResourceProvider.GetErrorMessage(ResourceType.ErrorMessage, resourceIdShort, val);

			ErrorMessage = longError;
			Text = shortError;
			base.Render(writer);
		}
	}
}

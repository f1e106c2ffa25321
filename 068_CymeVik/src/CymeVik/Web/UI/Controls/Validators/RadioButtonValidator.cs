/*
 * Validates that the radio button named by ControlToValidate is checked. On the server,
 * EvaluateIsValid reads the button's Checked state. On the client, the
 * isRadioButtonCheckedClientSide function is registered as the validator's evaluation function.
 * Pre-render adds the embedded stylesheet link to the page header and includes the embedded script
 * file. FindControl searches this validator's naming container, so the radio button must share
 * that container.
 */
using System;
using System.Text;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace CymeVik.Web.UI.Controls.Validators
{
	public class RadioButtonValidator : BaseValidator
	{
		public RadioButtonValidator()
		{ }

		protected override bool ControlPropertiesValid()
		{
			RadioButton rbSelect = FindControl(this.ControlToValidate) as RadioButton;
			if (rbSelect == null)
			{
				// Returning false reports the validator's setup as invalid when the target is not
				// a RadioButton or cannot be found.
				return false;
			}
			return true;
		}

		protected override bool EvaluateIsValid()
		{
			return IsRadioButtonChecked();
		}

		protected override void OnPreRender(EventArgs e)
		{
			// The link ID is fixed, so the header link is added only once per page.
			if (Page.Header.FindControl("cssLinkID") == null)
			{
			var link = new HtmlGenericControl("link"); link.ID = "cssLinkID";
			// Both the stylesheet and the script are loaded as web resources from this validator's
			// assembly by their manifest names.
			link.Attributes.Add("href", Page.ClientScript.GetWebResourceUrl(typeof(RadioButtonValidator), "RadioButtonValidator.RadioButtonValidatorStyleSheet.css"));
			link.Attributes.Add("rel", "stylesheet");
			link.Attributes.Add("type", "text/css");
			Page.Header.Controls.Add(link);
			}

			string jsLibrary = Page.ClientScript.GetWebResourceUrl(typeof(RadioButtonValidator), "RadioButtonValidator.RadioButtonValidatorClientSideFile.js");
			// The include is keyed "JSFile", so the script is added only once per page however
			// many validators exist.
			Page.ClientScript.RegisterClientScriptInclude("JSFile", jsLibrary);

			// The client evaluation function is wired only for uplevel browsers with client script
			// enabled; otherwise validation runs on the server only.
			if (DetermineRenderUplevel() && EnableClientScript)
			{
				Page.ClientScript.RegisterExpandoAttribute(ClientID, "evaluationfunction", "isRadioButtonCheckedClientSide");
			}

			base.OnPreRender(e);
		}

		private void CreateJavaScript()
		{
			StringBuilder sb = new StringBuilder();

			sb.Append(" function isRadioButtonCheckedClientSide(ctrl) \r\n            {\r\n                var rbSelect = document.getElementById(document.getElementById(ctrl.id).controltovalidate);\r\n                var rf = document.getElementById(ctrl.id); \r\n                rf.className = 'radioButtonValidatorStyle'; \r\n                if(rbSelect.checked == false) return false; else return true; \r\n            }\r\n");

			this.Page.ClientScript.RegisterClientScriptBlock(this.GetType(), "JSScript", sb.ToString(), true);
		}

		private bool IsRadioButtonChecked()
		{
			RadioButton rbSelect = FindControl(this.ControlToValidate) as RadioButton;
			if (rbSelect == null)
			{
				// Unlike ControlPropertiesValid, this throws when the radio button is missing.
				throw new ArgumentNullException("Radio Button not found!");
			}
			return rbSelect.Checked;
		}
	}
}

/*
 * Validator that requires a RadioButton to be checked. On the server, EvaluateIsValid reads the
 * button's Checked state. In OnPreRender it adds a stylesheet link to the page header, includes a
 * script file from embedded web resources, and, for uplevel browsers with client script enabled,
 * names isRadioButtonCheckedClientSide as the client evaluation function.
 */
using System;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace CymeVik.Web.UI.Controls.Validators
{
    public class RadioButtonValidator : BaseValidator
    {
        public RadioButtonValidator()
        {
        }

        protected override bool ControlPropertiesValid()
        {
            // Replaces the base property check, so the configuration counts as valid only when the
            // target control is a RadioButton.
            return FindControl(ControlToValidate) is RadioButton;
        }

        protected override bool EvaluateIsValid()
        {
            return IsRadioButtonChecked();
        }

        protected override void OnPreRender(EventArgs e)
        {
            //
            // Link the StyleSheet
            //
            var htmlGenericControl = new HtmlGenericControl("link") { ID = "cssLinkID" };

            htmlGenericControl.Attributes.Add(
                "href",
                Page.ClientScript.GetWebResourceUrl(
                    typeof(RadioButtonValidator),
                    "RadioButtonValidator.RadioButtonValidatorStyleSheet.css"));

            htmlGenericControl.Attributes.Add("rel", "stylesheet");
            htmlGenericControl.Attributes.Add("type", "text/css");

            // The fixed ID cssLinkID lets only the first of several validators on a page add the
            // stylesheet link.
            if (Page.Header.FindControl("cssLinkID") == null)
                Page.Header.Controls.Add(htmlGenericControl);

            //
            // Register the JavaScript File
            //
            var fileName = Page.ClientScript.GetWebResourceUrl(
                typeof(RadioButtonValidator),
                "RadioButtonValidator.RadioButtonValidatorClientSideFile.js");

            // The fixed key "JSFile" means the script include is registered once per page, however
            // many validators there are.
            Page.ClientScript.RegisterClientScriptInclude("JSFile", fileName);

            //
            // Enable client side validation
            // 
            if (DetermineRenderUplevel() && EnableClientScript)
            {
                // The evaluationfunction expando attribute tells ASP.NET client-side validation
                // which JavaScript function to call for this validator.
                Page.ClientScript.RegisterExpandoAttribute(
                    ClientID,
                    "evaluationfunction",
                    "isRadioButtonCheckedClientSide");
            }

            base.OnPreRender(e);
        }

        private void CreateJavaScript()
        {
            // The client function finds the validated element through the validator's
            // controltovalidate expando, sets the validator's class to radioButtonValidatorStyle,
            // and returns the element's checked state.
            var jsValidationFunction =
                @" function isRadioButtonCheckedClientSide(ctrl) 
            {
                var rbSelect = document.getElementById(document.getElementById(ctrl.id).controltovalidate);
                var rf = document.getElementById(ctrl.id); 
                rf.className = 'radioButtonValidatorStyle'; 
                if(rbSelect.checked == false) return false; else return true; 
            }
";
            // The final true makes ASP.NET wrap the function in script tags. The block is keyed by
            // the control type and "JSScript".
            Page.ClientScript.RegisterClientScriptBlock(
                GetType(),
                "JSScript",
                jsValidationFunction,
                true);
        }

        private bool IsRadioButtonChecked()
        {
            var rb = FindControl(ControlToValidate) as RadioButton;

            if (rb == null)
            {
                // A missing or non-RadioButton target throws instead of being treated as
                // unchecked.
                throw new ArgumentNullException("Radio Button not found!");
            }

            return rb.Checked;
        }
    }
}

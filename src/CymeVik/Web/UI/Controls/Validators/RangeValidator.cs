/*
 * Validator that accepts a text box value when it falls in any range added with AddRange, null
 * bounds being open. EvaluateIsValid runs the server check; when uplevel client script is on,
 * PreRender attaches the ranges and a matching JavaScript function to the validator so the browser
 * applies the same rule.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using CymeVik.Web.UI.Resources;

namespace CymeVik.Web.UI.Controls.Validators
{
	public class RangeValidator : BaseValidator
	{
        private IList<RangeValidatorRange> ValidRanges
        {
            get { return _validRanges; }
        }
	    /// <summary>
	    /// Starts empty; with no ranges, any non-blank value fails.
	    /// </summary>
	    private readonly IList<RangeValidatorRange> _validRanges = new List<RangeValidatorRange>();

		public RangeValidator()
		{
			Display = ValidatorDisplay.Dynamic;
		}

		public void AddRange(double? start, double? end)
		{
            ValidRanges.Add(new RangeValidatorRange(start, end));
		}

		protected override bool EvaluateIsValid()
		{
			// The target must be a TextBox reachable by FindControl, or the cast throws.
			var textBox = (TextBox)FindControl(ControlToValidate);
			// Blank or whitespace input passes.
			if (textBox.Text.Trim() == "")
			{
				return true;
			}
			else
			{
				try
				{
                    // A value that does not parse lands in the catch and falls through to false.
                    double value = double.Parse(textBox.Text);
				    foreach(var range in ValidRanges)
				    {
				        if (range.IsInRange(value))
				        {
				            return true;
				        }
				    }
				}
				catch { }
			}

			return false;
		}

		protected override void OnPreRender(EventArgs e)
		{
            // The BaseValidator class will mysteriously wipe-out all definitions of CSS:
            // .ValidationMessage so we have to do this here...
			CssClass = "ValidationMessage";
			if (Enabled)
			{
                bool isValid = IsValid;
			}

            if (DetermineRenderUplevel() && EnableClientScript)
            {
                // The client validator calls RangeValidator_Validate and reads ranges from the
                // validranges expando.
                ScriptManager.RegisterExpandoAttribute(this, ClientID, "evaluationfunction", "RangeValidator_Validate", false);
            	ScriptManager.RegisterExpandoAttribute(this, ClientID, "validranges", GetValidRangeJavaScript(), false);

			    RegisterJavaScript();
            }

			base.OnPreRender(e);
		}

		protected void RegisterJavaScript()
		{
			// The client copy trims, passes blank text, fails non-numbers and treats both bounds
			// as inclusive.
			string javaMethod = @"
function RangeValidator_Validate(control) {
	var validRanges = eval(control.validranges)
	control = document.getElementById(control.controltovalidate);
	var text = (control.value == null) ? "" : String(control.value).replace(/^\s+|\s+$/g, "");
	if (text == "") {
		return true;
	}
	var value = Number(text);
	if (isNaN(value)) {
		return false;
	}
	
	var isValid = false;
	for(var index = 0; index < validRanges.length; index++) {
		var range = validRanges[index];
		var isValidStart = range.start == null || range.start <= value;
		var isValidEnd = range.end == null || value <= range.end;
		if (isValidStart && isValidEnd) {
			isValid = true;
		}
	}

	return isValid;
}
";
			 // Keyed by type and name, so several validators on a page share one script block.
			 ScriptManager.RegisterClientScriptBlock(this, GetType(), "RangeValidatorJSScript", javaMethod, true);
 		}

	    private string GetValidRangeJavaScript()
		{
			System.Text.StringBuilder javaArray = new System.Text.StringBuilder();
            foreach (var range in ValidRanges)
			{
				if (javaArray.Length > 0)
				{
					javaArray.Append(",");
				}
				// The invariant culture keeps a decimal point, so a value like 1.5 stays "1.5"
				// and the array literal stays valid.
				string startString = !range.Start.HasValue
					? "null"
                    : range.Start.Value.ToString("R", System.Globalization.CultureInfo.InvariantCulture);

				string endString = !range.End.HasValue
                    ? "null"
				    : range.End.Value.ToString("R", System.Globalization.CultureInfo.InvariantCulture);
				
				javaArray.AppendFormat("{{start:{0},end:{1}}}", startString, endString);
			}
			
			// Brackets wrap the list after the loop: ranges (0, 10) and (null, 5) give
			// [{start:0,end:10},{start:null,end:5}], none give [].
			javaArray.Insert(0, "[");
			javaArray.Append("]");
			
			return javaArray.ToString();
		}
	}
}

/*
 * Validator that accepts a TextBox value when it falls inside any range added through AddRange,
 * where each bound is optional. On the server, blank input passes, unparsable input fails, and a
 * parsed decimal is tested against each range in turn. When rendering uplevel with client script
 * enabled, PreRender serialises the ranges to a JavaScript array and registers a client function
 * that applies the same inclusive test.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CymeVik.Web.UI.Controls.Validators
{
    public class RangeValidator : BaseValidator
    {
        #region Fields (1) 

        /// <summary>
        /// With an empty list, every non-blank value is invalid on both the server and the client.
        /// </summary>
        private IList<RangeValidatorRange> _validRanges = new List<RangeValidatorRange>();

        #endregion Fields 
        
        #region Properties (1) 

        private IList<RangeValidatorRange> ValidRanges
        {
            get { return _validRanges; }
        }

        #endregion Properties 

        #region Constructors (1) 

        public RangeValidator()
        {
            Display = ValidatorDisplay.Dynamic;
        }

        #endregion Constructors 

        #region Methods (5) 

        // Public Methods (1) 

        public void AddRange(decimal? start, decimal? end)
        {
            ValidRanges.Add(new RangeValidatorRange(start, end));
        }

        // Protected Methods (3) 

        protected override bool EvaluateIsValid()
        {
            // ControlToValidate must name a TextBox, because any other control type makes this
            // cast throw.
            TextBox textBox = (TextBox)FindControl(ControlToValidate);
            string text = textBox.Text.Trim();
            //No checking if blank
            if (text == String.Empty)
            {
                return true;
            }
            try
            {
                // Parsing uses the current culture, and any parse or overflow exception is
                // swallowed below, so the value counts as invalid.
                decimal textValue = Decimal.Parse(textBox.Text);
                foreach (RangeValidatorRange range in ValidRanges)
                {
                    if (range.IsInRange(textValue))
                    {
                        return true;
                    }
                }
            }
            catch
            {
            }

            return false;
        }

        protected override void OnPreRender(EventArgs e)
        {
            //this also sets the IsValid property
            if (Enabled)
            {
                var isValid = IsValid;
            }
            if (DetermineRenderUplevel() && EnableClientScript)
            {
                // These expando attributes are how the client validator finds its evaluation
                // function and the serialised ranges.
                ScriptManager.RegisterExpandoAttribute(this, ClientID, "evaluationfunction", "RangeValidator_Validate", false);
                ScriptManager.RegisterExpandoAttribute(this, ClientID, "validranges", GetValidRangeJavaScript(), false);
                RegisterJavaScript();
            }
            base.OnPreRender(e);
        }

        protected void RegisterJavaScript()
        {
            // The client function reads the ranges from the validranges attribute. An empty entry
            // passes because eval of an empty string yields undefined, which equals null. Any
            // other value passes when at least one range holds it, with both bounds inclusive.
            string script = @"
function RangeValidator_Validate(control) {
	var validRanges = eval(control.validranges)
	control = document.getElementById(control.controltovalidate);
	var value = eval(control.value);
	if (value == null) {
		return true;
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
            // The fixed key registers the script only once per page, however many of these
            // validators the page holds.
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "RangeValidatorJSScript", script, true);
        }

        // Private Methods (1) 

        private string GetValidRangeJavaScript()
        {
            StringBuilder listString = new StringBuilder();
            foreach (RangeValidatorRange range in ValidRanges)
            {
                if (listString.Length > 0)
                {
                    listString.Append(",");
                }
                // Invariant culture keeps the decimal point a dot, so the literal reads as
                // JavaScript under any server culture, and a missing bound becomes null.
                string start = range.Start == null ? "null" : range.Start.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                string end = range.End == null ? "null" : range.End.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);

                listString.AppendFormat("{{start:{0},end:{1}}}", start, end);
            }
            // Ranges (0, 10) and (null, -5) give [{start:0,end:10},{start:null,end:-5}], and no
            // ranges give [].
            listString.Insert(0, "[");
            listString.Append("]");
            return listString.ToString();
        }

        #endregion Methods 
    }
}

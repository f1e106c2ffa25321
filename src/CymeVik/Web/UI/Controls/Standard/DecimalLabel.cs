/*
 * Label that shows a nullable double with a fixed number of decimals, three by default.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CymeVik.Web.UI.Controls.Standard
{
	public class DecimalLabel : System.Web.UI.WebControls.Label
	{
		private int _decimalPlaces = 3;

        public int DecimalPlaces
        {
            get { return _decimalPlaces; }
            set { _decimalPlaces = value; }
        }
        
        public double? Value { get; set; }

        protected override void Render(HtmlTextWriter writer)
        {
            // With DecimalPlaces 2 this builds "{0:f2}", so 3.14159 renders as 3.14, and a null
            // Value formats to an empty string.
            string format = string.Format("{{0:f{0}}}", DecimalPlaces);
            Text = string.Format(format, Value);
            base.Render(writer);
        }
    }
}

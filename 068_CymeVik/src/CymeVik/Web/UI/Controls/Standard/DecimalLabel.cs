/*
 * Label that shows a nullable decimal by writing Text at render time with a fixed number of
 * decimal places.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CymeVik.Web.UI.Controls.Standard {
	public class DecimalLabel : Label {

		private int _decimalPlaces = 3;
		public int DecimalPlaces {
			get {
				return _decimalPlaces;
			}
			set {
				_decimalPlaces = value;
			}
		}

		public decimal? Value { get; set; }

		protected override void Render (HtmlTextWriter writer) {
			// With DecimalPlaces 2 the format is "{0:f2}", so 3.14159 shows "3.14".
			string format = string.Format("{{0:f{0}}}", DecimalPlaces);
			Text = string.Format(format, Value);

			base.Render(writer);
		}
	}
}

/*
 * Text box whose optional MaxValue and MinValue are kept in view state across postbacks and are
 * written as HTML max and min attributes during pre-render; a bound that is not set adds no
 * attribute.
 */
using System.Web.UI;
using System.Web.UI.WebControls;


namespace CymeVik.Web.UI.Variables
{
	public class CymeVikNumericText : TextBox
	{
		public string MaxValue
		{
			get { return (string)ViewState["MaxValue"]; }
			set { ViewState["MaxValue"] = value; }
		}

		public string MinValue
		{
			get { return (string)ViewState["MinValue"]; }
			set { ViewState["MinValue"] = value; }
		}

		protected override void OnPreRender(System.EventArgs e)
		{
			base.OnPreRender(e);

			if (MaxValue != null)
			{
				Attributes["max"] = MaxValue;
			}

			if (MinValue != null)
			{
				Attributes["min"] = MinValue;
			}
		}
	}
}

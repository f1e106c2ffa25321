/*
 * A TextBox whose optional MaxValue and MinValue strings are kept in ViewState, so they persist
 * across postbacks, and are copied onto the rendered input as max and min attributes during
 * pre-render.
 */
using System;
using System.Web.UI.WebControls;

namespace CymeVik.Web.UI.Variables
{
	public class CymeVikNumericText : TextBox
	{
		#region attributes

		/// <summary>
        /// Gets the maximum value attribute.
        /// </summary>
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
		#endregion

		#region events
		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			// Null means unset, so no attribute is written.
			if (MaxValue != null)
			{
				Attributes["max"] = MaxValue;
			}
			if (MinValue != null)
			{
				Attributes["min"] = MinValue;
			}
		}
		#endregion
	}
}

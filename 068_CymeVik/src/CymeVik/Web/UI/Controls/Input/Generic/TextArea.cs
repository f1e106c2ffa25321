/*
 * A generic TextBox, with its validators, switched to multi-line mode when it is constructed.
 */
using System.Web.UI.WebControls;

namespace CymeVik.Web.UI.Controls.Input.Generic
{
	public class TextArea : TextBox
	{
		public TextArea()
		{
			TextMode = TextBoxMode.MultiLine;
		}
	}
}

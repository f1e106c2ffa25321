/*
 * A multi-line form of this namespace's TextBox, so it keeps that control's validators, required
 * styling and metadata handling.
 */
using System.Web.UI.WebControls;

namespace CymeVik.Web.UI.Controls.Input.Generic
{
	public class TextArea : TextBox
	{
		//---------------------------------------------------------------------
		// CONSTRUCTORS
		//---------------------------------------------------------------------
		#region Constructors
		//---------------------------------------------------------------------
		public TextArea()
			: base()
		{
			TextMode = TextBoxMode.MultiLine;
		}
		#endregion
	}
}

/*
 * A div with the ErrorPanel class that wraps a standard validation summary as its only child.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CymeVik.Web.UI.Controls.Input.Generic
{
	public class ValidationSummary : WebControl
    {
		//---------------------------------------------------------------------
		#region Constructors
		public ValidationSummary() : base(HtmlTextWriterTag.Div)
		{
		}
		#endregion

		//---------------------------------------------------------------------
		#region Methods: Protected
		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "ErrorPanel");
			base.AddAttributesToRender(writer);
		}

		protected override void CreateChildControls()
		{
			Controls.Add(new System.Web.UI.WebControls.ValidationSummary());
			// Marking the children as created stops EnsureChildControls from calling this again
			// and adding a second summary.
			ChildControlsCreated = true;
		}
		#endregion
	}
}

/*
 * Wraps the standard validation summary in a div that carries the ErrorPanel class.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CymeVik.Web.UI.Controls.Input.Generic
{
    public class ValidationSummary : WebControl
    {
        public ValidationSummary() : base(HtmlTextWriterTag.Div)
        {
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "ErrorPanel");
            base.AddAttributesToRender(writer);
        }

        protected override void CreateChildControls()
        {
            this.Controls.Add(new System.Web.UI.WebControls.ValidationSummary());
            // Flagging creation as done keeps the summary from being added twice.
            ChildControlsCreated = true;
        }
    }
}

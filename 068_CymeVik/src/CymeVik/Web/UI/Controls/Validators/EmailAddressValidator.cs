/*
 * Regular expression validator for email addresses. The constructor sets the short text and the
 * pattern. The long message is built at render from EntityName or, when that is empty, from the
 * validated TextBox.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Utils;
using CymeVik.Business.Managers;
using CymeVik.Common.Core.Workspaces;
using CymeVik.Web.UI.Controls.Input.Generic;

namespace CymeVik.Web.UI.Controls.Validators
{
	public class EmailAddressValidator : RegularExpressionValidator
	{
		public string EntityName
		{
			get
			{
				return (string) ViewState["EntityName"];
			}
			set
			{
				ViewState["EntityName"] = value;
			}
		}

		public EmailAddressValidator ()
		{
			Text = ApplicationContext.ResourceProvider.GetErrorMessage(ResourceType.ErrorMessage, "EntityInvalid.Short");
			ValidationExpression = @"^[ ]*[a-zA-Z0-9._%-]+@[a-zA-Z0-9._%-]+\.[a-zA-Z]{2,4}[ ]*$";
		}

		protected override void Render(HtmlTextWriter writer)
		{
			var entityName = EntityName;
			// ControlToValidate must name a TextBox in the same parent, since the cast runs even
			// when EntityName is set.
			var textBox = (Input.Generic.TextBox) Parent.FindControl(ControlToValidate);
			if (string.IsNullOrEmpty(entityName))
			{
				entityName = textBox.EntityName;
			}

			ErrorMessage = ApplicationContext.ResourceProvider.GetErrorMessage(ResourceType.ErrorMessage, "EntityInvalid", entityName);
			base.Render(writer);
		}
	}
}

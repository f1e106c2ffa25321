/*
 * Renders an inline image link for copying an entity. The image resolution comes from the current
 * user's page preference when the control is data-bound. At render time the tooltip's format
 * placeholder is filled with EntityToCopy.
 */
using System.Web.UI;
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.Controls.Buttons
{
	public class CopyButton : ImageLinkButton
	{
		public string EntityToCopy { get; set; }

		public CopyButton()
		{
			ResourceType = Common.Core.Applications.ResourceType.Both;
		}

		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "inline");
			base.AddAttributesToRender(writer);
		}

		public override void DataBind()
		{
			Resolution = ContextManager.Current.SessionManager.UserPreference.PageResolution.DefaultImageResolution;
			ResourceKey = "Copy";
			base.DataBind();
		}

		protected override void Render(HtmlTextWriter writer)
		{
			Text = "";
			// ToolTip is treated as a format string, so "Copy {0}" with EntityToCopy "Plan"
			// renders as "Copy Plan".
			ToolTip = string.Format(ToolTip, EntityToCopy);
			base.Render(writer);
		}
	}
}

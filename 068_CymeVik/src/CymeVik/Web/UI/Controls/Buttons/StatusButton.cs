/*
 * Shows a green or red status image link with no text, choosing its resource by status and its
 * image size from the user's resolution preference.
 */
using System.Web.UI;
using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.Controls.Buttons
{
	public class StatusButton : ImageLinkButton
	{
		private bool _isStatusGreen = false;
		public bool IsStatusGreen
		{
			get { return _isStatusGreen; }
			set
			{
				_isStatusGreen = value;
			}
		}

		public string ResourcePrefix { get; set; }

		public StatusButton()
		{
			ResourceType = ResourceType.DisplayName;
		}

		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "inline");
			base.AddAttributesToRender(writer);
		}

		public override void DataBind()
		{
			Resolution = ContextManager.Current.SessionManager.UserPreference.PageResolution.DefaultImageResolution;
			base.DataBind();
			// The status key is set only after the first bind, so the second bind is the one that
			// uses it; for prefix "Sync" and a green status the key is "SyncStatusGreen".
			ResourceKey = ResourcePrefix + (IsStatusGreen ? "StatusGreen" : "StatusRed");
			base.DataBind();
		}

		protected override void Render(HtmlTextWriter writer)
		{
            //show no text for any status button.
		    Text = "";
			base.Render(writer);
		}
	}
}

/*
 * A link button that shows an entity's name shortened and HTML-encoded, keeps the full name as its
 * tooltip, and takes its anchor resource and target URL from a UrlCreator.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.Navigation;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.UI.Controls.Buttons
{
	public class EntityNameLinkButton : LinkButton
	{
		#region Properties

		public string Name
        {
			set
			{
				Text = System.Web.HttpUtility.HtmlEncode(EntityUtils.ShortenedName(value));
				ToolTip = value;
			}
		}

		public UrlCreator UrlCreator
		{
			set
			{
				// A null creator leaves the resource settings and URL unchanged.
				if (value == null) return;

				ResourceType = ResourceType.ANCHOR;
				ResourceKey = value.Id;
				NavigateUrl = value.Create();
			}
		}

		#endregion

		#region Constructors

		public EntityNameLinkButton()
		{
			// cannot use the access key because it will write out the wrong anchor tags.
			AllowAccessKey = false;
		}

		#endregion
	}
}

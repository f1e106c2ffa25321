/*
 * An image link to a page that renders as a block with an extra PageButton CSS class. Setting
 * UrlCreator switches its resource lookup from information to the page's id and sets the link
 * target.
 */
using System.Web.UI;
using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.Navigation;

namespace CymeVik.Web.UI.Controls.Buttons
{
	public class PageButton : SecureImageLink
	{
		public UrlCreator UrlCreator
		{
			set
			{
				ResourceType = ResourceType.Page;
				ResourceKey = value.Id;
				NavigateUrl = value.Create();
			}
		}

		public PageButton()
		{
			ResourceType = ResourceType.Information;
		}

		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "block");
			base.AddAttributesToRender(writer);
		}

		protected override void Render(HtmlTextWriter writer)
		{
			string oldCssClass = this.CssClass;
			this.CssClass = this.CssClass + " PageButton";
			base.Render(writer);

			// Restoring the class keeps the " PageButton" suffix from piling up if the control
			// renders more than once.
			this.CssClass = oldCssClass;
		}
	}
}

/*
 * Shows the current page's icon, name and description as an always-visible table. The page id
 * comes from BasePage.PageInfo and is used to fetch the text, description and 48-resolution icon
 * from the resource provider.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Core.Pages;

namespace CymeVik.Web.UI.Controls
{
	/// <summary>
	/// This is a tool tip; but offers the description in a way that makes it alway visible on a page
	/// </summary>
	public class PageDescriptionPanel : WebControl
	{
		public string ItemId { get; set; }

		protected override void CreateChildControls()
		{
			base.CreateChildControls();

			// Page must be a BasePage or this cast throws; any ItemId assigned earlier is
			// overwritten here.
			ItemId = ((BasePage)Page).PageInfo.Id;

			var pageName = ApplicationContext.ResourceProvider.GetText(ResourceType.Page, ItemId);

			var description = ApplicationContext.ResourceProvider.GetDescription(ResourceType.Page, ItemId);

			var image = string.Format("<img src='{0}' border='0'/>"
				, ApplicationContext.ResourceProvider.GetIcon(ResourceType.Page, ItemId, ImageResolution.R48)
			);

			// The description fills both the row's title attribute and its own cell, so hovering
			// anywhere on the row shows it.
			var text = string.Format(
@"<table class='ItemDescription' cellspacing='0'><tr title='{2}'><td rowspan='2' class='ItemIcon'>{0}</td><td class='ItemName'>{1}</td><td class='ItemNameDivider'><div><!-- Leave This Blank --></div></td><td class='ItemDescription'>{2}</td></tr></table>"
				, image
				, pageName
				, description
			);

			Controls.Add(new LiteralControl(text));
		}
	}
}

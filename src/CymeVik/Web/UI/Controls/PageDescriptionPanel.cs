/*
 * Builds a header table for the current page from its PageInfo ID: a 48 icon, the localized name
 * and description, and a help link when the help map has an entry. All of the markup is added as a
 * single literal child in CreateChildControls, and the hosting page must derive from BasePage.
 */
#region Using

using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.Config;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Core.Pages;

#endregion

namespace CymeVik.Web.UI.Controls
{
    /// <summary>
    ///   A panel which renders out a page's information
    /// </summary>
    public class PageDescriptionPanel : WebControl
    {
        public string ItemId { get; set; }

        protected override void CreateChildControls()
        {
            base.CreateChildControls();

            // This cast throws if the page is not a BasePage. In the class attribute below, dots
            // in the ID become underscores, so "A.B" yields class "A_B".
            ItemId = ((BasePage)Page).PageInfo.Id;

            //
            // use the page description markup as defined below.
            //
            var html = "<table class='ItemDescription " + ItemId.Replace(".", "_") +
                       "' cellspacing='0'><tr title='{2}'><td rowspan='2' class='ItemIcon'>{0}</td><td class='ItemName'>{1}</td><td class='ItemNameDivider'><div><!-- Leave This Blank --></div></td><td class='ItemDescription'>{2}</td><td style='width: auto;'>{3}</td></tr></table>";
            var resourceProvider = ResourceContext.ResourceProvider;
            var itemResourceName = resourceProvider.GetText(ResourceType.Page, ItemId);
            // The description fills both the row's title attribute and the description cell,
            // because both use slot {2}.
            var itemDescription = resourceProvider.GetDescription(ResourceType.Page, ItemId);
            var iconHtml = "<img src='" +
                           resourceProvider.GetIcon(ResourceType.Page, ItemId, ImageResolution.R48) +
                           "' border='0'/>";
            var helpHtml = "";
            // A null entry leaves helpHtml empty, so the last cell renders with no link.
            var helpMapEntry = ApplicationUIContext.HelpUrlMap.GetHelpFileMapEntry(ItemId, HelpSection.Help);

            if (helpMapEntry != null)
            {
                var name = helpMapEntry.Name;

                // When an image URL is set, an image replaces the plain name as the link content,
                // and the name becomes its alt text.
                if (!string.IsNullOrEmpty(helpMapEntry.ImageUrl))
                {
                    name = HtmlUtils.Image(helpMapEntry.ImageUrl, helpMapEntry.Name, "");
                }

                var title = helpMapEntry.Title;

                // An empty title falls back to the entry's name.
                if (string.IsNullOrEmpty(title))
                {
                    title = helpMapEntry.Name;
                }

                var url = ApplicationUIContext.HelpUrlMap.GetHelpUrl(ItemId);

                // Naming the target window ContextSensitiveHelp lets every help link open into the
                // same browser window.
                helpHtml =
                    string.Format(
                        "<a href='{0}' title='{1}' target='ContextSensitiveHelp'>{2}</a>",
                        url,
                        title,
                        name);
            }

            // Fills the template slots: {0} icon, {1} name, {2} description, {3} help link.
            html = string.Format(html, iconHtml, itemResourceName, itemDescription, helpHtml);

            Controls.Add(new LiteralControl(html));
        }
    }
}

/*
 * Renders a panel that shows a resource's name, icon and description as an HTML table, looked up
 * by resource type and item id through the application's resource provider. Render first picks the
 * CSS classes, then inserts the generated table as the first child control before the base panel
 * renders, so any child controls follow the table. ItemId and ResourceType are kept in view state,
 * but Mini is not and must be set on each request.
 */
using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.Utils;
using CymeVik.Web.UI.Core;
using System.IO;
using System.Web.UI;
using System.Web;

namespace CymeVik.Web.UI.Controls
{
    public class ItemDescriptionPanel : DescriptionPanel
    {
        public string ItemId
        {
            get { return (string)ViewState["ItemId"]; }
            set { ViewState["ItemId"] = value; }
        }

        /// <summary>
        /// Determines if the panel is shown in its compact form, with a smaller icon and without the description
        /// </summary>
        public bool Mini { get; set; }


        public ResourceType ResourceType
        {
            get { return (ResourceType)ViewState["ResourceType"]; }
            set { ViewState["ResourceType"] = (int)value; }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // Controls.Count is read before the table literal is inserted, so the no-actions class
            // means the panel had no child controls of its own; classes are appended to CssClass
            // rather than replacing it.
            if (Mini)
            {
                CssClass += " ItemDescription MiniItemDescription";
            }
            else if (Controls.Count == 0)
            {
                CssClass += " ItemDescription ItemDescriptionNoActions"; 
            }
            else
            {
                CssClass += " ItemDescription";
            }

            string innerHtml = GetInnerHtml();
            Controls.AddAt(0, new LiteralControl(innerHtml));
            base.Render(writer);
        }

        private string GetInnerHtml()
        {
            string itemName = ApplicationContext.ResourceProvider.GetText(ResourceType, ItemId);
            string description = ApplicationContext.ResourceProvider.GetDescription(ResourceType, ItemId);
            // The tooltip always gets the full description; in the Mini form only the visible
            // description cell is emptied.
            ToolTip = description;
            if (Mini)
                description = "";

            ImageResolution resolution = Mini ? ImageResolution.r24x24 : ImageResolution.r48x48;
            string imgUrl = ApplicationContext.ResourceProvider.GetIcon(ResourceType, ItemId, resolution);

            string mapPath = HttpContext.Current.Request.MapPath(imgUrl);
            // The icon is emitted only when the mapped file exists on disk; otherwise the icon
            // cell is left empty.
            bool exists = File.Exists(mapPath);

            string img = exists ? HtmlHelper.ImageFromAbsolute(imgUrl, itemName) : "";
            string imgR = img;

            string html = "<table class='{0}' cellspacing='1'><tr title='{3}'><td class='ItemIcon'>{1}</td><td class='ItemName'>{2}</td><td class='ItemNameDivider'><div><!-- Leave this blank --></div></td><td class='ItemDescription'>{4}</td></tr></table>";
            string content = string.Format(html, "", imgR, itemName, HtmlUtils.CreateTitleString(description, "'"), description);
            return content;
        }
    }
}

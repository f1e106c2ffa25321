/*
 * Renders a resource item's icon, name and description as an HTML table that sits ahead of any
 * child controls. The item ID and resource type are kept in view state. Render first picks CSS
 * classes from Mini and the caller's child-control count. GetInnerHtml then fetches the name,
 * description and icon path from the resource provider and builds the markup, which Render inserts
 * at index 0 before the base panel writes everything out.
 */
#region

using System.IO;
using System.Web;
using System.Web.UI;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Core;

#endregion

namespace CymeVik.Web.UI.Controls
{
    /// <summary>
    ///   A panel that renders the icon, name and description of a resource item
    /// </summary>
    public class ItemDescriptionPanel : DescriptionPanel
    {
        /// <summary>
        ///   The ID of the resource item
        /// </summary>
        public string ItemId
        {
            get
            {
                // Kept in ViewState so the ID survives postbacks; it is null until a value is set.
                return (string) ViewState["ItemId"];
            }
            set
            {
                ViewState["ItemId"] = value;
            }
        }

        /// <summary>
        ///   Whether or not this is a mini panel
        /// </summary>
        public bool Mini { get; set; }

        /// <summary>
        ///   The type of resource item
        /// </summary>
        public ResourceType ResourceType
        {
            get
            {
                // The value is stored as a boxed int and cast back here, so reading it before a
                // value has been set fails on the null cast.
                return (ResourceType) ViewState["ResourceType"];
            }
            set
            {
                ViewState["ResourceType"] = (int) value;
            }
        }

        /// <summary>
        ///   Render the panel.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            // This checks the child count before the literal is inserted below, so
            // ItemDescriptionNoActions marks a panel to which the caller added no controls. Mini
            // takes precedence over both other cases.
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

            // The item ID becomes a CSS class. For example, ItemId "Foo" on a full panel with
            // actions yields "... ItemDescription Foo".
            CssClass += " " + ItemId;

            var innerHtml = GetInnerHtml();

            // Index 0 places the description table before any action controls the caller added.
            Controls.AddAt(0, new LiteralControl(innerHtml));

            base.Render(writer);
        }

        /// <summary>
        ///   Get the inner html for the actions and detail panels
        /// </summary>
        /// <returns></returns>
        private string GetInnerHtml()
        {
            var itemResourceName = ResourceContext.ResourceProvider.GetText(ResourceType, ItemId);
            var itemDescription = ResourceContext.ResourceProvider.GetDescription(ResourceType, ItemId);

            // The tooltip takes the full description before Mini blanks it, so mini panels still
            // show it on hover.
            ToolTip = itemDescription;

            if (Mini)
            {
                itemDescription = "";
            }

            // Mini panels use the 24 icon resolution; all other panels use 48.
            var imageResolution = Mini ? ImageResolution.R24 : ImageResolution.R48;
            var iconPath = ResourceContext.ResourceProvider.GetIcon(ResourceType, ItemId, imageResolution);

            // An image tag is emitted only when the icon file exists at the server path mapped
            // from iconPath. Otherwise the icon cell is left empty. This needs a live HttpContext.
            var iconHtml = File.Exists(HttpContext.Current.Request.MapPath(iconPath))
                ? HtmlHelper.ImageFromAbsolute(iconPath, itemResourceName)
                : "";

            // The table class slot {0} receives an empty string. The title slot {3} is built with
            // a single quote as its delimiter, which matches the quoting of the title attribute.
            var innerHtml = string.Format(
                "<table class='{0}' cellspacing='1'><tr title='{3}'><td class='ItemIcon'>{1}</td><td class='ItemName'>{2}</td><td class='ItemNameDivider'><div><!-- Leave this blank --></div></td><td class='ItemDescription'>{4}</td></tr></table>",
                "",
                iconHtml,
                itemResourceName,
                HtmlUtils.CreateTitleString(itemDescription, "'"),
                itemDescription);

            return innerHtml;
        }
    }
}

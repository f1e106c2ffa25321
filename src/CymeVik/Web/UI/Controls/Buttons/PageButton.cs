/*
 * Serves as a secure image link for page navigation. It shows as a block element and adds a "
 * PageButton" class only while rendering. Setting UrlCreator switches the resource type to Page.
 * It also sets NavigateUrl and a resource key taken from the creator's id with the prefixes
 * "Areas.", "app." and "WebForms." taken off in that order.
 */
using System.Web.UI;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Navigation;

namespace CymeVik.Web.UI.Controls.Buttons
{
    public class PageButton : SecureImageLink
    {
        #region Properties
        /// <summary>
        /// Unlike the base setter, this one always replaces ResourceKey, even when a key was
        /// already set.
        /// </summary>
        public override UrlCreator UrlCreator
        {
            set
            {
                ResourceType = ResourceType.Page;
                ResourceKey = value.Id;
                // The prefixes are checked in order, so an id such as "Areas.Study.Edit" ends up
                // as the key "Study.Edit".
                ResourceKey = StringUtils.ReplaceAtBeginning(ResourceKey, "Areas.", "");
                ResourceKey = StringUtils.ReplaceAtBeginning(ResourceKey, "app.", "");
                ResourceKey = StringUtils.ReplaceAtBeginning(ResourceKey, "WebForms.", "");
                NavigateUrl = value.Create();
            }
        }
        #endregion Properties

        public PageButton()
        {
            // Until a UrlCreator is assigned, the button looks up its resources as an entity.
            ResourceType = ResourceType.Entity;
        }

        #region Methods
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "block");

            base.AddAttributesToRender(writer);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            string cssClass = CssClass;

            CssClass = CssClass + " PageButton";

            base.Render(writer);

            // The original class is restored so the added " PageButton" is not kept in the
            // control's state between renders.
            CssClass = cssClass;
        }
        #endregion Methods
    }
}

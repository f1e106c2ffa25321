/*
 * Builds a link button to a page. Setting UrlCreator sets NavigateUrl and a resource key taken
 * from the creator's id with "Areas.", "app." and "WebForms." removed in that order. The resource
 * type is Page from construction.
 */
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Navigation;

namespace CymeVik.Web.UI.Controls.Buttons
{
    public class PageLinkButton : LinkButton
    {
        #region Properties
        public UrlCreator UrlCreator
        {
            // The setter reads value.Id, so it needs a non-null creator.
            set
            {
                ResourceKey = value.Id;
                ResourceKey = StringUtils.ReplaceAtBeginning(ResourceKey, "Areas.", "");
                ResourceKey = StringUtils.ReplaceAtBeginning(ResourceKey, "app.", "");
                ResourceKey = StringUtils.ReplaceAtBeginning(ResourceKey, "WebForms.", "");
                NavigateUrl = value.Create();
            }
        }
        #endregion Properties

        #region Construction
        public PageLinkButton()
        {
            ResourceType = ResourceType.Page;
        }
        #endregion Construction
    }
}

using System.Web.UI.WebControls;
using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.Navigation;

namespace CymeVik.Web.UI.Controls.Buttons
{
    /// <summary>
    /// This button represents a link to a page using the UrlCreator class to manage
    /// referrer information.
    /// </summary>
    public class PageLinkButton : LinkButton
    {
        /// <summary>
        /// Overload the factory method and force the type to page.
        /// </summary>
        public PageLinkButton()
        {
            ResourceType = ResourceType.Page;
        }
        
        /// <summary>
        /// Convenience setter that makes the settings from the URL creator directly.
        /// </summary>
        public UrlCreator UrlCreator
        {
            set
            {
                // The creator's Id becomes the resource key, and its Create() output becomes the
                // target URL.
                ResourceKey = value.Id;

                NavigateUrl = value.Create();
            }
        }
    }
}

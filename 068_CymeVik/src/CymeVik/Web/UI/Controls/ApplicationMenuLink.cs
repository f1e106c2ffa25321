using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.Controls.Buttons;

namespace CymeVik.Web.UI.Controls
{
    /// <summary>
    /// This is a special control that is used for rendering menus.  It forces the resource type
    /// and controls its own access key.  This class basically forces menu items to maintain a
    /// consistent look and feel.
    /// </summary>
    public class ApplicationMenuLink : PageLinkButton
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationMenuLink"/> class.
        /// </summary>
        public ApplicationMenuLink()
        {
            ResourceType = ResourceType.Page;
            // Menu links never get an access key, so menu items cannot claim keyboard shortcuts.
            AllowAccessKey = false;
        }
    }
}

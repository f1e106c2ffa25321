/*
 * Image link for toolbars whose icon comes from the utility resource set, at the resolution held
 * in the user's page-resolution preference. The write-only UrlCreator property sets the link
 * target from a UrlCreator, and also sets the resource key when none is set.
 */
using System.Web.UI.WebControls;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Navigation;

namespace CymeVik.Web.UI.Controls.Toolbar
{
    public class ToolbarImageButton : SecureImageLink
    {
        public ToolbarImageButton()
        {
            ResourceType = ResourceType.Util;
            // Reading UserPreference loads the user's preferences and caches them in session the
            // first time it is read.
            Resolution = ContextManager.Current.SessionManager.UserPreference.PageResolution.DefaultImageResolution;
        }

        public UrlCreator UrlCreator
        {
            set
            {
                if (value == null)
                {
                    ResourceType = ResourceType.NoImage;
                    ResourceKey = string.Empty;
                    NavigateUrl = string.Empty;
                }
                else
                {
                    ResourceType = ResourceType.Tooltip;

                    // A key that was set explicitly wins; the creator's Id is only a fallback.
                    if (string.IsNullOrEmpty(ResourceKey))
                    {
                        ResourceKey = value.Id;
                    }

                    NavigateUrl = value.Create();
                }

                ResourceType = ResourceType.Util;
            }
        }
    }
}

/*
 * Icon-only link whose image comes from the icon resources. The constructor sets ResourceType to
 * Icon. DataBind takes the image size from the user's page-resolution preference unless a size was
 * fixed, then looks up ImageUrl. Render clears Text so only the image appears. Role checks,
 * disabled states and the final image lookup happen in the SecureImageLink and ImageLinkButton
 * chain beneath it.
 */
using System.Security.Principal;
using CymeVik.Common.Core.Attributes;
using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.Core;
using System.Xml.XPath;
using System.Web.UI;

namespace CymeVik.Web.UI.Controls.Buttons
{
    public class IconButton : SecureImageLink
    {
        #region Properties (2)

        /// <summary>
        /// Read from ViewState; false when the entry was never set.
        /// </summary>
        public bool IgnoreResolutionPreference
        {
            get { return ViewState["IgnoreResolutionPreference"] != null && (bool)ViewState["IgnoreResolutionPreference"]; }
            set { ViewState["IgnoreResolutionPreference"] = value; }
        }

        public override ImageResolution Resolution
        {
            get { return base.Resolution; }
            set
            {
                // Setting a resolution explicitly pins it, so DataBind will not replace it with
                // the user's preference.
                IgnoreResolutionPreference = true;
                base.Resolution = value;
            }
        }

        #endregion 

        #region Constructors (1)

        public IconButton()
            : base()
        {
            ResourceType = ResourceType.Icon;
        }

        #endregion Constructors 

        #region Methods (2)

        // Public Methods (1) 

        public override void DataBind()
        {
            base.DataBind();

            if (!IgnoreResolutionPreference)
            {
                // This assignment goes through the overridden setter, which also sets
                // IgnoreResolutionPreference, so later DataBind calls on the same instance keep
                // this resolution.
                Resolution = ContextManager.Current.SessionManager.UserPreference.PageResolution.DefaultImageResolution;
            }
            // ImageLinkButton.Render computes ImageUrl again from the resource keys before output.
            ImageUrl = ApplicationContext.ResourceProvider.GetIcon(ResourceType, ResourceKey, Resolution);
        }

        // Protected Methods (1)

        protected override void Render(HtmlTextWriter writer)
        {
            // Cleared at render time, so the icon is written without the resource text that
            // DataBind put in Text.
            Text = "";

            base.Render(writer);
        }

        #endregion Methods 
    }
}

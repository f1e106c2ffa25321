/*
 * Builds an image link to a page whose tooltip can name an entity. EntityName is kept in ViewState
 * so it survives postbacks. At render time it is put into the tooltip's format placeholder.
 * Setting UrlCreator copies the creator's id unchanged into ResourceKey and its created URL into
 * NavigateUrl.
 */
using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.Navigation;

namespace CymeVik.Web.UI.Controls.Buttons
{
    public class PageImageLinkButton : ImageLinkButton
    {
        #region Properties
        public string EntityName
        {
            get => (string)ViewState["EntityName"];
            set => ViewState["EntityName"] = value;
        }

        public UrlCreator UrlCreator
        {
            set
            {
                // No prefixes are taken off here, unlike the other page buttons.
                ResourceKey = value.Id;
                NavigateUrl = value.Create();
            }
        }
        #endregion Properties

        #region Construction
        public PageImageLinkButton()
        {
            ResourceType = ResourceType.Page;
        }
        #endregion Construction

        #region Methods
        protected override void Render(System.Web.UI.HtmlTextWriter writer)
        {
            // The tooltip is formatted only when both values are present, so a tooltip "Edit {0}"
            // with EntityName "Site" renders as "Edit Site".
            if (!string.IsNullOrEmpty(EntityName) && !string.IsNullOrEmpty(ToolTip))
            {
                ToolTip = string.Format(ToolTip, EntityName);
            }

            base.Render(writer);
        }
        #endregion Methods
    }
}

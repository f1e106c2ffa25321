using System.Web.UI;
using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.Navigation;

namespace CymeVik.Web.UI.Controls.Buttons
{
    /// <summary>
    /// This class represents an LinkButton that will serve as the primary way to navigate
    /// to different pages.  This control renders as a hyperlink with an icon next to it.
    /// The button accepts a special UrlCreator object that will allow it to maintain "referrer"
    /// information.  This is how CymeVik uses the referrer paradigm for navigation.  It
    /// essentially tracks where a user went and when they return they go back to the same place.
    /// </summary>
    public class PageImageLinkButton : ImageLinkButton
    {
        /// <summary>
        /// Overload the base factory method and force the resource type to be page.
        /// </summary>
        public PageImageLinkButton()
        {
            ResourceType = ResourceType.Page;
        }

        /// <summary>
        /// Store the name of the entity.  This is used to give better tooltips.
        /// </summary>
        public string EntityName
        {
            // The value is kept in view state, so it survives postbacks without being set again.
            get { return (string)ViewState["EntityName"]; }
            set { ViewState["EntityName"] = value; }
        }
        
        /// <summary>
        /// Allow a UrlCreator object to be directly assigned to this link and make all of the
        /// individual settings for this control.
        /// </summary>
        public UrlCreator UrlCreator
        {
            set
            {
                // The creator's Id becomes the resource key, and Create() supplies the URL, so one
                // assignment configures both the text lookup and the link.
                ResourceKey = value.Id;

                NavigateUrl = value.Create();
            }
        }

        /// <summary>
        /// Overrides the Render method to tag on the EntityName to the ToolTip if it exists.
        /// </summary>
        /// <param name="writer"></param>
        protected override void Render(HtmlTextWriter writer)
        {
            // ToolTip is used as a format string with EntityName as {0}. For example, "Edit {0}"
            // with "Subject" renders "Edit Subject". Formatting is skipped when either value is
            // empty.
            if (!string.IsNullOrEmpty(EntityName) && !string.IsNullOrEmpty(ToolTip))
            {
                ToolTip = string.Format(ToolTip, EntityName);
            }

            base.Render(writer);
        }

    }
}

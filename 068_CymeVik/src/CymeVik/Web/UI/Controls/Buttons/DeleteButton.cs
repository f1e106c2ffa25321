using System.Web.UI;
using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.Controls.Buttons
{
    /// <summary>
    /// This is a custom delete button that provides some helpful abilities.  First, by overriding
    /// the Render method, we set the text to "" so that only the Image Will render.  This allows
    /// us to take a delete button and throw it inside of any container.  
    /// </summary>
    public class DeleteButton : SecureImageLink
    {
        /// <summary>
        /// Sets the default resource type, resolution, and OnClientClick.  OnClientClick forces
        /// the dirty state to be set so that we always get some sort of popup on deletion.
        /// </summary>
        public DeleteButton()
        {
            // We require no permissions, leave the resolution unset until binding, and force always prompt to be dirty.
            ResourceType = default(ResourceType);
            Resolution = ImageResolution.NotSet;
            ResourceKey = "Delete";
            // Dirty state is forced only when jQuery and the dirtyState plugin are loaded;
            // otherwise the click proceeds normally.
            OnClientClick = "if (typeof($) != 'undefined' && typeof($.dirtyState) != 'undefined') { $.dirtyState.forceDirty(); return true;}";
        }
        
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            // The inline display lets the image button sit within text or other inline content.
            writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "inline");
            base.AddAttributesToRender(writer);
        }

        /// <summary>
        /// We need to make sure that the resolution is set before rendering.
        /// </summary>
        public override void DataBind()
        {
            if (Resolution == ImageResolution.NotSet)
            {
                // An unset resolution falls back to the user's preferred image resolution before
                // the base binding runs.
                Resolution = ContextManager.Current.SessionManager.UserPreference.PageResolution.DefaultImageResolution;
            }
            base.DataBind();
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // Black out the text always so this is just an image.
            Text = "";
            
            base.Render(writer);
        }
    }
}

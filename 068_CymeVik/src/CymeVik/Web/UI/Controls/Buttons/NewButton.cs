/*
 * An image link for creating an entity. Its tooltip is built at render time from the link's
 * resource and the entity's localized name.
 */
using System.Web.UI;
using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.Navigation;

namespace CymeVik.Web.UI.Controls.Buttons
{
    public class NewButton : SecureImageLink
    {
        public NewButton()
        {
            Resolution = ImageResolution.Res_32;
            ResourceKey = "New";
        }

        public UrlCreator UrlCreator
        {
            set
            {
                NavigateUrl = value.Create();
            }
        }

        public override void RenderControl(HtmlTextWriter writer)
        {
            Text = " ";
            // The entity's localized name is looked up first and passed as the only format
            // argument of the tooltip lookup below.
            string entity = ApplicationContext.ResourceProvider.GetText(ResourceType.Entity, EntityResourceKey);
            ToolTip = ApplicationContext.ResourceProvider.GetToolTip(ResourceType, ResourceKey, new object[] { entity });
            base.RenderControl(writer);
        }
    }
}

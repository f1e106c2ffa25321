/*
 * A link to an entity page that shows a shortened, HTML-encoded name as its text and the full name
 * as its hover title, with access keys turned off.
 */
using System.Web;
using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.Navigation;
using CymeVik.Web.UI.Utils;


namespace CymeVik.Web.UI.Controls.Buttons
{
    public class EntityNameSecureLink : SecureLinkButton
    {
        public EntityNameSecureLink() : base()
        {
            AllowAccessKey = false;
        }

        public string Name
        {
            set 
            {
                // Only the shortened display text is encoded. The title attribute keeps the full,
                // unshortened value.
                Text = HttpContext.Current.Server.HtmlEncode(EntityUtils.ShortenedName(value));
                Attributes["title"] = value;
            }
        }

        public UrlCreator UrlCreator
        {
            set
            {
                ResourceType = ResourceType.Page;
                ResourceKey = value.Id;
                NavigateUrl = value.Create();
            }
        }
    }
}

/*
 * A secure link that shows an entity name shortened and HTML-encoded as its text, with the full
 * raw name as its title attribute. It navigates to the URL built by a UrlCreator, and access keys
 * are off.
 */
namespace CymeVik.Web.UI.Controls.Buttons {
    using Navigation;
    using CymeVik.Common.Core.Applications;
    using System.Web;
    using Utils;

    public class EntityNameSecureLink : SecureLinkButton {
        public string Name {
            set {
                Text = HttpContext.Current.Server.HtmlEncode(EntityUtils.ShortenedName(value));
                Attributes["title"] = value;
            }
        }

        public override UrlCreator UrlCreator {
            set {
                ResourceType = ResourceType.Page;
                // Assigning null reaches value.Id and throws.
                ResourceKey = value.Id;
                NavigateUrl = value.Create();
            }
        }

        public EntityNameSecureLink() {
            AllowAccessKey = false;
        }
    }
}

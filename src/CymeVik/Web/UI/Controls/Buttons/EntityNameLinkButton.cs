/*
 * A link that shows an entity name, stripped of tags and shortened, with the full name as tooltip,
 * and navigates to the URL built by a UrlCreator. Access keys are off, so ampersands in names stay
 * literal text.
 */
namespace CymeVik.Web.UI.Controls.Buttons {
    using App_Code;
    using Common.Core.Applications;
    using Navigation;
    using Utils;

    public class EntityNameLinkButton : LinkButton {
        public string Name {
            set {
                Text = EntityUtils.ShortenedName(value.RemoveTags());
                ToolTip = value.CreateTitleString();
            }
        }

        public UrlCreator UrlCreator {
            set {
                // A null creator leaves the resource settings and URL unchanged.
                if (value == null)
                    return;
                ResourceType = ResourceType.Page;
                ResourceKey = value.Id;
                NavigateUrl = value.Create();
            }
        }

        public EntityNameLinkButton() {
            AllowAccessKey = false;
        }
    }
}

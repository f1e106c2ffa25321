/*
 * A page link whose URL creators carry an EntityId parameter, optionally with a nullable
 * ProjectId. Both constructors pass straight through to PageLink.
 */
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.Navigation.Pages
{
    public class EntityIdPageLink : PageLink
    {

        public EntityIdPageLink(string url, string pageId)
            : base(url, pageId)
        {
        }

        public EntityIdPageLink(string url, string rootUrl, string idSuffix) :
            base(url, rootUrl, idSuffix)
        {
        }

        public UrlCreator UrlCreator(int entityId)
        {
            ParameterCollection pc = new ParameterCollection();
            pc.Add("EntityId", entityId);
            return UrlCreator(pc);
        }

        public UrlCreator UrlCreator(int? projectId, int entityId)
        {
            ParameterCollection pc = new ParameterCollection();
            pc.Add("EntityId", entityId);
            // ProjectId is added even when it is null, unlike PageLink's
            // ProjectParameterCollection, which skips a missing project.
            pc.Add("ProjectId", projectId);
            return UrlCreator(pc);
        }
    }
}

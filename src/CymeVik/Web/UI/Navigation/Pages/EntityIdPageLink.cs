/*
 * Base for links keyed by an entity id. The binary resource and export link classes derive from it
 * and reuse its constructors while building their own parameter sets.
 */
using CymeVik.Business.Config;
using CymeVik.Common.Core;

namespace CymeVik.Web.UI.Navigation.Pages
{
    public class EntityIdPageLink : PageLink
    {
        public EntityIdPageLink(string url, string pageId) : base(url, pageId)
        {
        }

        public EntityIdPageLink(string url, string rootUrl, string idSuffix) : base(url, rootUrl, idSuffix)
        {
        }

        public UrlCreator UrlCreator(int entityId)
        {
            var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
            // Starts from an empty collection, so EntityId is the only parameter sent.
            parameters.Add("EntityId", entityId);
            return UrlCreator(parameters);
        }

        public UrlCreator UrlCreator(int? projectId, int entityId)
        {
            var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
            parameters.Add("EntityId", entityId);
            // projectId may be null and is added as given, after EntityId.
            parameters.Add("ProjectId", projectId);
            return UrlCreator(parameters);
        }
    }
}

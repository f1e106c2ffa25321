/*
 * Builds page links carrying EntityId and, in some overloads, IsSecondaryEncounter. Overloads
 * without a projectId start from the inherited ProjectParameterCollection. Overloads with one
 * start from an empty collection and add ProjectId from the argument, so the two families differ
 * in what the collection holds before EntityId is added.
 */
using CymeVik.Business.Config;
using CymeVik.Common.Core;

namespace CymeVik.Web.UI.Navigation.Pages
{
    public class EntityIdAutoProjectIdPageLink : PageLink
    {
        public EntityIdAutoProjectIdPageLink(string url, string rootUrl) : base(url, rootUrl)
        {
        }

        public EntityIdAutoProjectIdPageLink(string url, string rootUrl, string idSuffix) : base(url, rootUrl, idSuffix)
        {
        }

        public UrlCreator UrlCreator(int entityId)
        {
            // Whatever ProjectParameterCollection already holds becomes the starting set, and
            // EntityId is appended to it.
            var parameters = ProjectParameterCollection;
            parameters.Add("EntityId", entityId);
            return UrlCreator(parameters);
        }

        public UrlCreator UrlCreator(int entityId, bool isSecondaryEncounter)
        {
            var parameters = ProjectParameterCollection;
            parameters.Add("EntityId", entityId);
            // The flag is added as given, false included.
            parameters.Add("IsSecondaryEncounter", isSecondaryEncounter);
            return UrlCreator(parameters);
        }
        
        public UrlCreator UrlCreator(int projectId, int entityId)
        {
            // A fresh collection, so nothing from ProjectParameterCollection is included; only the
            // given projectId and entityId are sent.
            var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
            parameters.Add("ProjectId", projectId);
            parameters.Add("EntityId", entityId);
            return UrlCreator(parameters);
        }

        public UrlCreator UrlCreator(int projectId, int entityId, bool isSecondaryEncounter)
        {
            var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
            parameters.Add("ProjectId", projectId);
            parameters.Add("EntityId", entityId);
            parameters.Add("IsSecondaryEncounter", isSecondaryEncounter);
            return UrlCreator(parameters);
        }
    }
}

/*
 * Builds links keyed by an interval id and an optional variable group id. They use the same two
 * keys as the find-usages interval variable group link, but without an EntityTypeId.
 */
using CymeVik.Business.Config;
using CymeVik.Common.Core;

namespace CymeVik.Web.UI.Navigation.Pages
{
    public class IntervalIdVariableGroupIdPageLink : PageLink
    {
        public IntervalIdVariableGroupIdPageLink(string url, string rootUrl) : base(url, rootUrl)
        {
        }

        public UrlCreator UrlCreator(int intervalId, int? variableGroupId)
        {
            var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
            parameters.Add("IntervalId", intervalId);
            // A null variableGroupId is added as given.
            parameters.Add("VariableGroupId", variableGroupId);
            return UrlCreator(parameters);
        }
    }
}

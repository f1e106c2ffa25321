/*
 * Builds links to a page that takes an interval id and an optional variable group id. Both go
 * under fixed parameter names into a collection passed to the inherited UrlCreator overload.
 */
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.Navigation.Pages
{
    public class IntervalIdVariableGroupIdPageLink : PageLink
    {
        public IntervalIdVariableGroupIdPageLink(string url, string rootUrl) : base(url, rootUrl)
        {
        }

        public UrlCreator UrlCreator(int intervalId, int? variableGroupId)
        {
            ParameterCollection collection = new ParameterCollection();
            collection.Add("IntervalId", intervalId);
            collection.Add("VariableGroupId", variableGroupId);
            return UrlCreator(collection);
        }
    }
}

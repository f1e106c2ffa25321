/*
 * Page link whose URL carries a single VariableIdentity parameter, built through the inherited
 * UrlCreator overload that takes a parameter collection.
 */
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.Navigation.Pages
{
    public class VariableIdentityPageLink : PageLink
    {
        #region Constructors (1)

        public VariableIdentityPageLink(string url, string rootUrl)
            : base(url, rootUrl) {}

        #endregion Constructors

        #region Methods (1)

        // Public Methods (1) 

        public UrlCreator UrlCreator(int variableIdentity)
        {
            // A fresh collection is built on each call, so links made for different identities
            // share no parameters.
            ParameterCollection parameters = new ParameterCollection();
            parameters.Add("VariableIdentity", variableIdentity);
            return UrlCreator(parameters);
        }

        #endregion Methods
    }
}

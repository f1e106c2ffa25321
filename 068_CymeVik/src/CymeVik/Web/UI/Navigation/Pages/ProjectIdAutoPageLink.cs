/*
 * Page link whose parameterless UrlCreator fills in its parameters from the inherited
 * ProjectParameterCollection, so callers pass none themselves.
 */
using CymeVik.Business.Core;
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.Navigation.Pages
{
    public class ProjectIdAutoPageLink : PageLink
    {
        #region Constructors (2) 

        // Public Constructors (2) 

        public ProjectIdAutoPageLink(string url, string rootUrl)
            : base(url, rootUrl)
        {

        }

        public ProjectIdAutoPageLink(string url, string rootUrl, string idSuffix)
            : base(url, rootUrl, idSuffix)
        {

        }

        #endregion Constructors 

        #region Methods (1) 

        // Public Methods (1) 

        public UrlCreator UrlCreator()
        {
            // Delegates to the base UrlCreator overload that takes a parameter collection.
            return UrlCreator(ProjectParameterCollection);
        }

        #endregion Methods 
    }
}

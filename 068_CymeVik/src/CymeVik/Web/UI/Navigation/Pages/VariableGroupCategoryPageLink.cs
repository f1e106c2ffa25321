/*
 * Builds a link for a variable group category. Script and ProjectEntry get an empty parameter set,
 * Log and Subject start from the inherited project parameters, and any other category throws. The
 * category is then added to whichever set was chosen.
 */
using System;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.Navigation.Pages
{
    public class VariableGroupCategoryPageLink : EntityIdPageLink
    {
        public VariableGroupCategoryPageLink(string url, string rootUrl, string idSuffix) : base(url, rootUrl, idSuffix)
        {
        }

        public UrlCreator UrlCreator(VariableGroupCategory category)
        {
            ParameterCollection parameters;

            if (category == VariableGroupCategory.ProjectEntry || category == VariableGroupCategory.Script)
            {
                parameters = new ParameterCollection();
            }
            else if (category == VariableGroupCategory.Log || category == VariableGroupCategory.Subject)
            {
                // Log and Subject links start from ProjectParameterCollection, which the other two
                // categories do without.
                parameters = ProjectParameterCollection;
            }
            else
            {
                // Any category outside the four handled here fails at link building rather than
                // producing a link without parameters.
                throw new Exception("Unexpected VariableGroupCategory: " + category);
            }

            parameters.Add("VariableGroupCategory", category);
            return UrlCreator(parameters);
        }
    }
}

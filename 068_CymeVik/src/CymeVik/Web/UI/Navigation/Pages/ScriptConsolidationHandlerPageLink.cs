/*
 * Builds links to the script consolidation handler, with one method for each kind of cached
 * script: interval expressions, project subject expressions and variable groups. Each link carries
 * the cache type and the customer id from the current session's authorization context, plus the id
 * of the interval or project. The variable group form also packs two id lists into comma-delimited
 * strings. The finished parameter set goes to the inherited UrlCreator.
 */
using System.Collections.Generic;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.Navigation.Pages
{
    public class ScriptConsolidationHandlerPageLink : PageLink
    {
        public ScriptConsolidationHandlerPageLink(string url, string rootUrl) : base(url, rootUrl)
        {
        }

        public UrlCreator IntervalExpressionUrlCreator(int intervalId)
        {
            var parameters = new ParameterCollection();
            parameters.Add("ScriptConsolidationCacheType", ScriptConsolidationCacheType.IntervalExpression);
            // Requires a current session with an authorization context; the customer id is taken
            // from it, never passed in by the caller.
            parameters.Add("CustomerId", ContextManager.Current.SessionManager.AuthorizationContext.CustomerId);
            parameters.Add("IntervalId", intervalId);

            return UrlCreator(parameters);
        }

        public UrlCreator ProjectSubjectExpressionUrlCreator(int projectId)
        {
            var parameters = new ParameterCollection();
            parameters.Add("ScriptConsolidationCacheType", ScriptConsolidationCacheType.ProjectSubjectExpression);
            parameters.Add("CustomerId", ContextManager.Current.SessionManager.AuthorizationContext.CustomerId);
            parameters.Add("ProjectId", projectId);

            return UrlCreator(parameters);
        }

        public UrlCreator VariableGroupUrlCreator(int projectId, List<Identity> variableGroupIdentities,
                                                  List<int> externalVariableGroupIds)
        {
            var parameters = new ParameterCollection();
            parameters.Add("CustomerId", ContextManager.Current.SessionManager.AuthorizationContext.CustomerId);
            parameters.Add("ProjectId", projectId);
            parameters.Add("ScriptConsolidationCacheType", ScriptConsolidationCacheType.VariableGroup);
            // Both lists are turned into single comma-delimited values through
            // StringUtils.CreateEscapedDelimitedString, so the handler receives one parameter for
            // each list.
            parameters.Add("VariableGroupIdentityList",
                           StringUtils.CreateEscapedDelimitedString(',', variableGroupIdentities));
            parameters.Add("ExternalVariableGroupIds",
                           StringUtils.CreateEscapedDelimitedString(',', externalVariableGroupIds));

            return UrlCreator(parameters);
        }
    }
}

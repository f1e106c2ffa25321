/*
 * Builds links to the script consolidation handler, one creator per cached script kind. Each sets
 * ScriptConsolidationCacheType to pick the kind, then adds the customer id and the id the script
 * belongs to: an interval, a project, or a project with a list of variable groups.
 */
using CymeVik.Business.Config;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Web.UI.Navigation.Pages {
	public class ScriptConsolidationHandlerPageLink : PageLink {
		public ScriptConsolidationHandlerPageLink(string url, string rootUrl) : base( url, rootUrl) { }

		public UrlCreator IntervalExpressionUrlCreator(int customerId, int intervalId) {
			var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
			parameters.Add("ScriptConsolidationCacheType", ScriptConsolidationCacheType.IntervalExpression);
			parameters.Add("CustomerId", customerId);
			parameters.Add("IntervalId", intervalId);
			return this.UrlCreator( parameters);
		}

		public UrlCreator ProjectSubjectExpressionUrlCreator(int customerId, int projectId) {
			var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
			parameters.Add("ScriptConsolidationCacheType", ScriptConsolidationCacheType.ProjectSubjecExpression);
			parameters.Add("CustomerId", customerId);
			parameters.Add("ProjectId", projectId);
			return this.UrlCreator(parameters);
		}

		public UrlCreator VariableGroupUrlCreator( int customerId, int projectId,
				System.Collections.Generic.IEnumerable<global::CymeVik.Common.Core.DataTypes.Identity> variableGroupIdentities,
				System.Collections.Generic.IEnumerable<int> externalVariableGroupIds) {
			var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
			parameters.Add("CustomerId", customerId);
			parameters.Add("ProjectId", projectId);
			parameters.Add("ScriptConsolidationCacheType", ScriptConsolidationCacheType.VariableGroups);
			// The identities are joined into one comma-delimited, escaped string so the whole list
			// travels as a single parameter.
			parameters.Add("VariableGroupIdentityList", StringUtils.CreateEscapedDelimitedString(',', variableGroupIdentities));
			// A null list of external ids becomes an empty string, so the ExternalVariableGroupIds
			// parameter is present in both cases.
			if (externalVariableGroupIds != null) {
				parameters.Add("ExternalVariableGroupIds", StringUtils.CreateEscapedDelimitedString(',', externalVariableGroupIds));
			}
			else {
				parameters.Add("ExternalVariableGroupIds", "");
			}
			return this.UrlCreator(parameters);
		}
	}
}

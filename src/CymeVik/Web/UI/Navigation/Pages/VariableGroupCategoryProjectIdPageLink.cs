/*
 * Page link keyed by a variable group category and a project id. A null project id is still added
 * as a parameter.
 */
using CymeVik.Business.Config;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.UI.Navigation.Pages {
	public class VariableGroupCategoryProjectIdPageLink : EntityIdPageLink {
		public VariableGroupCategoryProjectIdPageLink(string url, string rootUrl, string idSuffix) : base( url, rootUrl, idSuffix) { }

		public UrlCreator UrlCreator(global::CymeVik.Common.Core.Enums.VariableGroupCategory category, int? projectId) {
			var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
			parameters.Add("VariableGroupCategory", category);
			parameters.Add("ProjectId", projectId);
			return this.UrlCreator( parameters);
		}
	}
}

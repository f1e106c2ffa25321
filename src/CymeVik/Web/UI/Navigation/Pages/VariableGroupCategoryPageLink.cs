/*
 * Builds links for pages listing variable groups of one category. The category decides the
 * starting collection: Subject starts empty, ProjectSubject and Interval start from the context's
 * project id, and any other value throws. The category is then added as a parameter.
 */
using System;
using CymeVik.Business.Config;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.UI.Navigation.Pages {
	public class VariableGroupCategoryPageLink : EntityIdPageLink {
		public VariableGroupCategoryPageLink(string url, string rootUrl, string idSuffix) : base( url, rootUrl, idSuffix) { }

		public UrlCreator UrlCreator(VariableGroupCategory category) {
			ParameterCollection parameters;
			if (category == VariableGroupCategory.Subject) {
				parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
			}
			else if (category == VariableGroupCategory.ProjectSubject || category == VariableGroupCategory.Interval) {
				parameters = ProjectParameterCollection;
			}
			else {
				// Only the three categories above are handled; a new category needs a branch here
				// and in the overload below.
				throw new Exception("Unexpected VariableGroupCategory: " + category);
			}
			parameters.Add("VariableGroupCategory", category);
			return this.UrlCreator( parameters);
		}

		public UrlCreator UrlCreator(int projectId, VariableGroupCategory category) {
			ParameterCollection parameters;
			if (category == VariableGroupCategory.Subject) {
				parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
			}
			else if (category == VariableGroupCategory.ProjectSubject || category == VariableGroupCategory.Interval) {
				parameters = ProjectParameterCollection;
			}
			else {
				throw new Exception("Unexpected VariableGroupCategory: " + category);
			}
			// The explicit project id is added for every category, including Subject and the ones
			// whose collection came from the context.
			parameters.Add("ProjectId", projectId);
			parameters.Add("VariableGroupCategory", category);
			return this.UrlCreator( parameters);
		}
	}
}

/*
 * Page link for subject home pages, inheriting the project-id creator of ProjectIdPageLink. Each
 * extra creator builds a new collection with the EncryptParameters setting and fills it for one
 * view: the index for an interval, a single encounter, the update form of a variable group, or a
 * report. Nullable ids are added even when they are null.
 */
using CymeVik.Business.Config;
using CymeVik.Common.Core;

namespace CymeVik.Web.UI.Navigation.Pages {

	public class SubjectHomePageLink : ProjectIdPageLink {
		public SubjectHomePageLink(string url, string rootUrl) : base( url, rootUrl) {
		}

		public UrlCreator IndexUrlCreator(int projectId, int intervalId, int? encounterId) {
			var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
			parameters.Add("ProjectId", projectId);
			parameters.Add("IntervalId", intervalId);
			// The encounter id is optional here; a null is still added under "EncounterId".
			parameters.Add("EncounterId", encounterId);
			return this.UrlCreator( parameters);
		}

		public UrlCreator ViewEncounterUrlCreator(int projectId, int encounterId) {
			var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
			parameters.Add("ProjectId", projectId);
			parameters.Add("EncounterId", encounterId);
			return this.UrlCreator( parameters);
		}

		public UrlCreator VariableGroupUpdateUrlCreator(int subjectId, int projectId, int? intervalId, int? encounterId, int variableGroupId, bool isProjectVariableGroup) {
			var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
			parameters.Add("SubjectId", subjectId);
			parameters.Add("ProjectId", projectId);
			parameters.Add("IntervalId", intervalId);
			parameters.Add("EncounterId", encounterId);
			// The variable group id travels as EntityId, and the project flag under the lower-case
			// key "isProjectVariableGroup".
			parameters.Add("EntityId", variableGroupId);
			parameters.Add("isProjectVariableGroup", isProjectVariableGroup);
			return this.UrlCreator( parameters);
		}

		public UrlCreator ViewReportUrlCreator(int reportId, int projectId, string name, string description) {
			var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
			parameters.Add("EntityId", reportId);
			parameters.Add("ProjectId", projectId);
			parameters.Add("Name", name);
			parameters.Add("Description", description);
			return this.UrlCreator( parameters);
		}

		/// <summary>
		/// Same as the overload above, plus the encounter the report belongs to.
		/// </summary>
		public UrlCreator ViewReportUrlCreator(int reportId, int projectId, int encounterId, string name, string description) {
			var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
			parameters.Add("EntityId", reportId);
			parameters.Add("ProjectId", projectId);
			parameters.Add("EncounterId", encounterId);
			parameters.Add("Name", name);
			parameters.Add("Description", description);
			return this.UrlCreator( parameters);
		}
	}
}

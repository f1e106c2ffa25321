/*
 * Builds an MVC page link that takes a project id and a data set id and passes them on to GetUrl
 * as name and value pairs.
 */
using CymeVik.Common.Core;

namespace CymeVik.Web.UI.Navigation.Mvc {
	public class DataSetIdProjectIdMvcPageLink : MvcPageLink {
		public DataSetIdProjectIdMvcPageLink(string controller, string action) : base(controller, action) {
		}

		public string GetUrl(int projectId, int dataSetId) {
			return GetUrl( MvcRequestParameter.DataSetId, dataSetId, MvcRequestParameter.ProjectId, projectId);
		}
	}
}

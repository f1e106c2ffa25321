/*
 * Links an MVC action that takes a data set id and a project id as query parameters, in that
 * order.
 */
namespace CymeVik.Web.UI.Navigation.Mvc
{
	public class DataSetIdProjectIdMvcPageLink : MvcPageLink
	{
		public DataSetIdProjectIdMvcPageLink(string controller, string action)
			: base(controller, action)
		{
		}

		public string GetUrl(int projectId, int dataSetId)
		{
			return GetUrl(MvcRequestParameter.DataSetId, dataSetId,
				MvcRequestParameter.ProjectId, projectId);
		}
	}
}

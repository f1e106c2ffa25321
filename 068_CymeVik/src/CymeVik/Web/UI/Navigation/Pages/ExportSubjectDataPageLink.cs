/*
 * Builds a creator for the binary resource handler that exports a project's subject data. It
 * passes the resource type, project id and project name in a collection whose encryption follows
 * the EncryptParameters setting.
 */
using CymeVik.Business.Config;
using CymeVik.Business.Core;
using CymeVik.Common.Core;
using CymeVik.Web.UI.Navigation.Mvc;

namespace CymeVik.Web.UI.Navigation.Pages
{
	/// <summary> BinaryResource.axd?BinaryResourceType=6&amp;ProjectId=102 </summary>
	public class ExportSubjectDataPageLink : EntityIdPageLink
	{
		public ExportSubjectDataPageLink(string rootUrl)
			: base("BinaryResource.axd", rootUrl)
		{
		}

		public UrlCreator UrlCreator(int projectId, string projectName)
		{
			var par = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
			par.Add("BinaryResourceType", BinaryResourceType.ExportSubjectData);
			par.Add("ProjectId", projectId);
			par.Add("ProjectName", projectName);

			return new UrlCreator(PageId, Url, par);
		}
	}
}

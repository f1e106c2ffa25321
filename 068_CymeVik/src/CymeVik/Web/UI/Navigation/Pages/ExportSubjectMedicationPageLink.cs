/*
 * Builds a creator for the binary resource handler's subject medication export. It passes the
 * resource type, project id and project name in a parameter collection whose encryption follows
 * the EncryptParameters setting.
 */
using CymeVik.Business.Config;
using CymeVik.Business.Core;
using CymeVik.Common.Core;
using CymeVik.Web.UI.Navigation.Mvc;

namespace CymeVik.Web.UI.Navigation.Pages
{
	/// <summary> BinaryResource.axd?BinaryResourceType=7&amp;ProjectId=102 </summary>
	public class ExportSubjectMedicationPageLink : EntityIdPageLink
	{
		public ExportSubjectMedicationPageLink(string rootUrl)
			: base("BinaryResource.axd", rootUrl)
		{
		}

		public UrlCreator UrlCreator(int projectId, string projectName)
		{
			var par = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
			par.Add("BinaryResourceType", BinaryResourceType.ExportSubjectMedication);
			par.Add("ProjectId", projectId);
			par.Add("ProjectName", projectName);

			return new UrlCreator(PageId, Url, par);
		}
	}
}

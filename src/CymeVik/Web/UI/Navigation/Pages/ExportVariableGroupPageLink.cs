using CymeVik.Business.Config;
using CymeVik.Business.Core;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Security;

namespace CymeVik.Web.UI.Navigation.Pages
{
	/// <summary>
	/// Variable group definition export links; the current user and customer are stamped into every
	/// link.
	/// </summary>
	public class ExportVariableGroupPageLink : EntityIdPageLink
	{

		public ExportVariableGroupPageLink() : base ("BinaryResource.axd", "~") { }

		/// <summary>
		/// Url is constructed using the BinaryResource.axd generator so the file will be
		/// returned when the URL is clicked
		/// </summary>
		public UrlCreator ExportAllUrlCreator(VariableGroupCategory category)
		{
			var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
			parameters.Add("BinaryResourceType", BinaryResourceType.VariableGroupDefinitionExport);
			parameters.Add("VariableGroupCategory", category);
			// Null-conditional access leaves the user and customer empty when no principal is
			// present.
			parameters.Add("ST_UserId", CymeVikPrincipal.Current?.UserId);
			parameters.Add("CustomerId", CymeVikPrincipal.Current?.Session.CustomerId);
			// ExportAll is false even in ExportAllUrlCreator; this overload omits
			// VariableGroupIdentity instead.
			parameters.Add("ExportAll", false);
			// Only project subject and interval groups belong to a project, so only they carry the
			// current project id.
			if (category == VariableGroupCategory.ProjectSubject || category == VariableGroupCategory.Interval)
			{
				parameters.Add("ProjectId", ContextManager.Current.CurrentProjectId);
			}
            
			return new UrlCreator(PageId, Url, parameters);
		}

		/// <summary>
		/// Url is constructed using the BinaryResource.axd generator so the file will be
		/// returned when the URL is clicked
		/// </summary>
		public UrlCreator UrlCreator(VariableGroupLinkDataSet.VariableGroupRow variableGroup)
		{
			// The row's CategoryId is cast straight to the enum and is not checked against the
			// defined values.
			return UrlCreator(variableGroup.VariableGroupIdentity, (VariableGroupCategory)variableGroup.CategoryId);
		}

		/// <summary>
		/// Url is constructed using the BinaryResource.axd generator so the file will be
		/// returned when the URL is clicked
		/// </summary>
		public UrlCreator UrlCreator(int variableGroupIdentity, VariableGroupCategory category)
		{
			var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
			parameters.Add("BinaryResourceType", BinaryResourceType.VariableGroupDefinitionExport);
			parameters.Add("VariableGroupIdentity", variableGroupIdentity);
			parameters.Add("VariableGroupCategory", category);
			parameters.Add("ExportAll", false);
			parameters.Add("ST_UserId", CymeVikPrincipal.Current?.UserId);
			parameters.Add("CustomerId", CymeVikPrincipal.Current?.Session.CustomerId);
			// Same project rule as the export-all link: only project subject and interval
			// categories add ProjectId.
			if (category == VariableGroupCategory.ProjectSubject || category == VariableGroupCategory.Interval)
			{
				parameters.Add("ProjectId", ContextManager.Current.CurrentProjectId);
			}

			return new UrlCreator(PageId, Url, parameters);
		}
	}
}

/*
 * Wraps the Reporting Services SOAP proxy to give a user a role on a folder, create folders, data
 * sources and reports, delete a reports folder, and check report parameters before rendering. Each
 * operation builds a fresh ReportingService through GetReportingService. The stored name, password
 * and domain are used only when true is passed and both name and password are non-empty; otherwise
 * the process's default credentials apply. Deployment and folder-role methods ask for default
 * credentials, while deletion and lookups use the configured account.
 */
using System;
using System.IO;
using System.Net;
using System.Web.Services.Protocols;

using CymeVik.Common.Core.Utils;
using CymeVik.Common.CymeVikReportingService;

namespace CymeVik.Common.Core.ReportingServices
{
	/// <summary>
	/// Defines the methods used to deploy data sources and reports to Reporting Services.
	/// </summary>
	public class ReportsManager
	{
		private string _reportingServicesUrl;
		private string _reportingServicesUserName;
		private string _reportingServicesPassword;
		private string _reportingServicesUserDomain;

		public ReportsManager(string reportingServicesUrl, string reportingServicesUserName, string reportingServicesPassword, string reportingServicesUserDomain)
		{
			_reportingServicesUrl = reportingServicesUrl;
			_reportingServicesUserName = reportingServicesUserName;
			_reportingServicesPassword = reportingServicesPassword;
			_reportingServicesUserDomain = reportingServicesUserDomain;
		}

		#region presentation tier methods
		public void AssignUserRolesForFolder(string userName, string folder)
		{
			ReportingService reportService = GetReportingService(false);

			bool inheritParent;
			Policy[] existingPolicies = reportService.GetPolicies(folder, out inheritParent);

			// A user named in any existing policy, whatever roles it holds, leaves the folder
			// unchanged. The loop keeps going after a match.
			var policyForUserAlreadyExists = false;
			foreach (Policy existingPolicy in existingPolicies)
			{
				if (existingPolicy.GroupUserName == userName)
				{
					policyForUserAlreadyExists = true;
				}
			}

			if (policyForUserAlreadyExists)
			{
				return;
			}

			// SetPolicies replaces the folder's whole policy list. The existing policies are
			// therefore copied into an array one slot longer, and the new policy takes the last
			// slot.
			var newPolicies = new Policy[existingPolicies.Length + 1];
			Array.Copy(existingPolicies, newPolicies, existingPolicies.Length);

			var newPolicy = new Policy();
			newPolicy.GroupUserName = userName;
			newPolicies[newPolicies.Length - 1] = newPolicy;

			// The added user receives only the Content Manager role.
			newPolicy.Roles = new global::CymeVik.Common.CymeVikReportingService.Role[1];
			var contentManagerRole = new global::CymeVik.Common.CymeVikReportingService.Role();
			contentManagerRole.Name = "Content Manager";
			newPolicy.Roles[0] = contentManagerRole;

			reportService.SetPolicies(folder, newPolicies);
		}
		
		public void DeleteReportsFolder(string reportsFolder)
		{
			ReportingService reportService = GetReportingService();
			try
			{
				// Reports and data sources at any depth below the folder are deleted one by one
				// before the folder itself. Any failure, including a missing folder, is swallowed
				// and the method returns normally.
				CatalogItem[] reports = reportService.ListChildren(reportsFolder, true);
				foreach (CatalogItem report in reports)
				{
					if (report.Type == ItemTypeEnum.Report || report.Type == ItemTypeEnum.DataSource)
					{
						reportService.DeleteItem(report.Path);
					}
				}
				reportService.DeleteItem(reportsFolder);
			}
			catch
			{
			}
		}

		public void DeployDataSource(string name, string reportsFolder, string dbConnectionString)
		{
			ReportingService reportService = GetReportingService(false);

			// Drops the first character, so "/Cust1" gives "Cust1". An empty folder string throws
			// ArgumentOutOfRangeException.
			string reportsFolderGroupName = reportsFolder.Substring(1);
			CreateFolderIfNotExist(reportService, reportsFolderGroupName);

			var definition = new DataSourceDefinition();
			// Integrated retrieval makes the report server connect as the user running the report;
			// stored Windows credentials and impersonation are off.
			definition.CredentialRetrieval = CredentialRetrievalEnum.Integrated;
			definition.ConnectString = dbConnectionString;
			definition.Enabled = true;
			definition.EnabledSpecified = true;
			definition.Extension = "SQL";
			definition.ImpersonateUser = false;
			definition.ImpersonateUserSpecified = true;
			definition.Prompt = null;
			definition.WindowsCredentials = false;

			// The true argument overwrites an existing data source of the same name.
			reportService.CreateDataSource(name, reportsFolder, true, definition, null);
		}

		public void DeployReport(string reportsFolder, string pathToReport)
		{
			ReportingService reportService = GetReportingService(false);

			var reportInfo = new FileInfo(pathToReport);
			string reportName = reportInfo.Name;
			// Cuts at the first dot, so "Sales.Summary.rdl" becomes "Sales". A file name with no
			// dot makes IndexOf return -1, and Substring throws.
			reportName = reportName.Substring(0, reportName.IndexOf('.'));
			
			CreateFolderIfNotExist(reportService, reportsFolder);
			byte[] definition;

			try
			{
				FileStream reportInputStream = File.OpenRead(pathToReport);
				definition = new byte[reportInputStream.Length];
				// A single Read call is trusted to fill the whole buffer; if the file can't be
				// read the error is passed on to the caller.
				reportInputStream.Read(definition, 0, (int) reportInputStream.Length);
				reportInputStream.Close();
			}
			catch
			{
				throw;
			}

			// Overwrites any report of the same name in the folder.
			reportService.CreateReport(reportName, reportsFolder, true, definition, null);
		}

		public ReportParameter[] GetReportParameters(string reportsFolder, string reportName)
		{
			CatalogItem report = GetReport(reportsFolder, reportName);
			ReportingService reportService = GetReportingService();
			// If GetReport found nothing, report is null and report.Path throws
			// NullReferenceException.
			ReportParameter[] reportParameters = reportService.GetReportParameters(report.Path, null, false, null, null);
			return reportParameters;
		}

		public bool ShouldRenderReport(string reportsFolder, string reportName, ParameterValue[] parameterValues)
		{
			ReportParameter[] reportParameters = GetReportParameters(reportsFolder, reportName);
			var valuesMap = new System.Collections.Hashtable();
			for (int i = 0; i < parameterValues.Length; i++)
			{
				ParameterValue parameterValue = parameterValues[i];
				// Hashtable.Add throws ArgumentException when two supplied values share a name.
				valuesMap.Add(parameterValue.Name, parameterValue);
			}

			for (int i = 0; i < reportParameters.Length; i++)
			{
				ReportParameter reportParameter = reportParameters[i];
				// A declared parameter with no supplied value blocks rendering. Supplied values
				// that the report doesn't declare are ignored.
				if (!valuesMap.Contains(reportParameter.Name))
				{
					return false;
				}

				var matchingValue = (ParameterValue) valuesMap[reportParameter.Name];
				// An empty value blocks rendering only when the parameter allows neither null nor
				// blank.
				if (!reportParameter.Nullable && !reportParameter.AllowBlank && StringUtils.IsEmpty(matchingValue.Value))
				{
					return false;
				}
			}
			return true;
		}
		#endregion
		#region helper methods

		private void CreateFolderIfNotExist(ReportingService reportingService, string folder)
		{
			try
			{
				string name = folder;
				if (name.StartsWith("/"))
				{
					name = folder.Substring(1);
				}
				// The folder is created directly under the root. Any SoapException, such as the
				// one for a folder that already exists, is swallowed.
				reportingService.CreateFolder(name, "/", null);
			}
			catch (SoapException)
			{
			}
		}

		private CatalogItem GetReport(string reportsFolder, string reportName)
		{
			ReportingService reportService = GetReportingService();
			CatalogItem[] reports = reportService.ListChildren(reportsFolder, true);
			foreach (CatalogItem report in reports)
			{
				// The search is recursive: the first report anywhere below the folder with an
				// exactly equal name is returned, or null if none matches.
				if (report.Type == ItemTypeEnum.Report && report.Name == reportName)
				{
					return report;
				}
			}
			return null;
		}

		public ReportingService GetReportingService()
		{
			return GetReportingService(true);
		}
		public ReportingService GetReportingService(bool useWebConfigCredentials)
		{
			var service = new ReportingService();
			ICredentials credentials = CredentialCache.DefaultCredentials;

			// Both name and password must be non-empty for the configured account to replace the
			// default credentials. The domain may be empty.
			if (useWebConfigCredentials && !StringUtils.IsEmpty(_reportingServicesUserName) && !StringUtils.IsEmpty(_reportingServicesPassword))
			{
				credentials = new NetworkCredential(_reportingServicesUserName, _reportingServicesPassword, _reportingServicesUserDomain);
			}
			service.Credentials = credentials;
			service.Url = _reportingServicesUrl;
			return service;
		}
		#endregion
	}
}

/*
 * Publishes a folder of report definitions to a reporting server through ReportsManager, and can
 * also delete a report folder.
 */
using System.IO;

namespace CymeVik.Common.Core.ReportingServices
{
	public class ReportsDeployer
	{
		private ReportsManager _reportManager;

		public ReportsDeployer(string reportingServicesUrl, string reportingServicesUserName, string reportingServicesPassword,
			string reportingServicesUserDomain)
		{
			_reportManager = new ReportsManager(reportingServicesUrl, reportingServicesUserName, reportingServicesPassword,
				reportingServicesUserDomain);
		}

		public void DeleteReportsFolder(string reportsFolder)
		{
			_reportManager.DeleteReportsFolder(reportsFolder);
		}

		/// <summary>
		/// Creates the data source and assigns the web user's roles on the folder first. Then it
		/// deploys each .rdl file found directly in reportsFilePath; subfolders are not searched.
		/// </summary>
		public void DeployReports(string webUserName, string reportsFilePath, string reportsFolder, string dataSourceName,
			string dataSourceDbConnectionString)
		{
			_reportManager.DeployDataSource(dataSourceName, reportsFolder, dataSourceDbConnectionString);
			_reportManager.AssignUserRolesForFolder(webUserName, reportsFolder);

			string[] files = Directory.GetFiles(reportsFilePath, "*.rdl");

			foreach (string file in files)
			{
				_reportManager.DeployReport(reportsFolder, file);
			}
		}
	}
}

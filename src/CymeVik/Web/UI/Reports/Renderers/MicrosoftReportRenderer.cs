/*
 * Renders an RDLC report to PDF with the local Microsoft Reporting engine. Render finds the .rdlc
 * file by report name, loads the datasets that name calls for through ReportDAO, sets the
 * ProjectName parameter and lets the engine write the PDF into a temporary file opened by the
 * GetStream callback. That file stream is kept and returned by later calls until Reset clears it.
 * Most dataset setups scope their queries to the current principal's user id and read project,
 * dates and flags from the parameters object, which ReportParameters can replace.
 */
using Microsoft.Reporting.WebForms;
using CymeVik.Common.Core.Utils;
using CymeVik.Business.Config;
using CymeVik.Business.Data.Dao.Reports;
using CymeVik.Web.UI.Security;
using System;
using System.Collections.ObjectModel;
using System.IO;

namespace CymeVik.Web.UI.Reports.Renderers
{
    public class MicrosoftReportRenderer : IReportPdfRenderer
    {
        #region Constructor

        public MicrosoftReportRenderer(Report report, StandardReportParameters parameters)
        {
            _report = report;
            _parameters = parameters;
        }

        #endregion

        #region Public Methods

        public Stream Render()
        {
            // A cached stream is returned as is; new parameters set through ReportParameters take
            // effect only after Reset.
            if (_stream != null)
            {
                return _stream;
            }

            var localReport = new LocalReport();
            // The name is appended directly, so the files path must end with a separator; a report
            // named Auditing loads <path>Auditing.rdlc.
            localReport.ReportPath = ReportManager.GetReportFilesPath() + _report.Name + ".rdlc";

            AddDataSources(_report, localReport);

            // Only ProjectName is passed to the report definition; the other parameter values
            // reach it through the queries that fill the datasets.
            var parameters = new[] {
					new Microsoft.Reporting.WebForms.ReportParameter("ProjectName", _parameters.ProjectName)
				};

            localReport.SetParameters(parameters);

            Warning[] warnings;
            // The engine calls GetStream for each stream it needs and writes the PDF there; the
            // warnings are discarded.
            localReport.Render(
                "PDF",
                "",
                GetStream,
                out warnings);
            return _stream;
        }

        /// <summary>
        /// Dropping the stream makes the next Render rebuild the report and open a new temporary
        /// file.
        /// </summary>
        public void Reset()
        {
            _stream = null;
        }

        #endregion

        #region Public Properties

        public bool SupportsHtml
        {
            // Fixed at false; only the PDF interface is implemented.
            get { return false; }
        }

        public string ReportName
        {
            get { return _report.Name; }
        }

        public StandardReportParameters ReportParameters
        {
            set { _parameters = value; }
        }

        /// <summary>
        /// Read by every dataset setup; replacing it does not clear the cached stream.
        /// </summary>
        private StandardReportParameters _parameters;
        private readonly Report _report;
        /// <summary>
        /// Last temporary file stream handed to the engine; null until the first Render or after
        /// Reset.
        /// </summary>
        private FileStream _stream;

        #endregion

        #region Private Methods

        private void AddDataSources(Report report, LocalReport localReport)
        {
            // Names must match exactly, including case and punctuation; any other name adds no
            // datasets.
            switch (report.Name)
            {
                case "Adverse Events":
                    SetupAdverseEventsDataSources(localReport);
                    break;

                case "Auditing":
                    SetupAuditingDataSources(localReport);
                    break;

                case "Data Completion":
                    SetupDataCompletionDataSources(localReport);
                    break;

                case "Follow-up Status":
                    SetupFollowUpStatusDataSources(localReport);
                    break;

                case "Monthly Data Collection":
                    SetupMonthlyDataCollectionDataSources(localReport);
                    break;

                case "Project Setup Summary":
                    SetupProjectSetupSummaryDatasources(localReport);
                    break;
                
                case "Subjects Due":
                    SetupSubjectsDueDatasources(localReport);
                    break;

                case "Un-signed Variable Groups":
                    SetupUnsignedVariableGroupsDataSources(localReport);
                    break;
            }
        }

        /// <summary>
        /// All arguments are ignored; each call opens a new temporary file in the configured temp
        /// directory and overwrites _stream, so Render returns the last stream the engine asked
        /// for.
        /// </summary>
        private Stream GetStream(
            string name,
            string extension,
            System.Text.Encoding encoding,
            string mimeType,
            bool willSeek)
        {
            FileStream stream = FileUtils.GetTemporaryFileStream(ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory);
            _stream = stream;
            return stream;
        }

        private void SetupAdverseEventsDataSources(LocalReport localReport)
        {
            // Each ReportDataSource name has to equal a dataset name in the .rdlc, since the
            // engine binds data by that name.
            int projectId = _parameters.ProjectId;
            int userId = CymeVikPrincipal.Current.UserId;
            // Both dates must hold values here, because they are cast to DateTime before the
            // query.
            DateTime fromDate = (DateTime)_parameters.FromDate;
            DateTime toDate = (DateTime)_parameters.ToDate;
            ReportDataSource dataSource = new ReportDataSource("AdverseEvent", ReportDAO.GetAdverseEventReportRowList(userId, projectId, fromDate, toDate));
            localReport.DataSources.Add(dataSource);
        }

        private void SetupAuditingDataSources(LocalReport localReport)
        {
            int projectId = _parameters.ProjectId;
            int userId = CymeVikPrincipal.Current.UserId;
            DateTime fromDate = (DateTime)_parameters.FromDate;
            DateTime toDate = (DateTime)_parameters.ToDate;
            // ReferenceId is passed through as the item definition id string without parsing.
            string itemDefinitionIds = _parameters.ReferenceId;
            ReportDataSource dataSource = new ReportDataSource("ReportData", ReportDAO.GetAuditingReportRowList(userId, projectId, fromDate, toDate, itemDefinitionIds));
            localReport.DataSources.Add(dataSource);
        }

		private void SetupDataCompletionDataSources(LocalReport localReport)
        {
            // Data Completion has no date range; the enrolled-only flag narrows the rows.
            int projectId = _parameters.ProjectId;
            int userId = CymeVikPrincipal.Current.UserId;
			bool includeOnlyEnrolledSubjects = _parameters.IncludeOnlyEnrolledSubjects;
			ReportDataSource dataSource = new ReportDataSource("ReportData", ReportDAO.GetDataCompletionReportRowList(userId, projectId, includeOnlyEnrolledSubjects));
            localReport.DataSources.Add(dataSource);
        }

		private void SetupFollowUpStatusDataSources(LocalReport localReport)
        {
            int projectId = _parameters.ProjectId;
            int userId = CymeVikPrincipal.Current.UserId;
            bool includeOnlyEnrolledSubjects = _parameters.IncludeOnlyEnrolledSubjects;
            // The interval group narrows the main rows, while the second dataset is loaded for the
            // whole project without a user filter.
            int intervalGroupId = _parameters.OutputIntervalGroupId;
            ReportDataSource dataSource = new ReportDataSource("ReportData", ReportDAO.GetFollowUpStatusReportRowList(userId, projectId, includeOnlyEnrolledSubjects, intervalGroupId));
            localReport.DataSources.Add(dataSource);
            dataSource = new ReportDataSource("OutputIntervalGroupData", ReportDAO.GetFollowUpStatusReport_OutputIntervalGroupDataRowList(projectId));
            localReport.DataSources.Add(dataSource);
        }

        private void SetupMonthlyDataCollectionDataSources(LocalReport localReport)
        {
            // Monthly Data Collection rows come from the enrollment query over the given date
            // range.
            int projectId = _parameters.ProjectId;
            int userId = CymeVikPrincipal.Current.UserId;
            DateTime fromDate = (DateTime)_parameters.FromDate;
            DateTime toDate = (DateTime)_parameters.ToDate;
            ReportDataSource dataSource = new ReportDataSource("ReportData", ReportDAO.GetEnrollmentReportRowList(userId, projectId, fromDate, toDate));
            localReport.DataSources.Add(dataSource);
        }

        private void SetupProjectSetupSummaryDatasources(LocalReport localReport)
        {
            // Ten datasets are loaded, all keyed only by project id, so this report does not
            // depend on the current user.
            int projectId = _parameters.ProjectId;
            ReportDataSource dataSource = new ReportDataSource("DataCollectionSchedule", ReportDAO.GetProjectSetupSummary_DataCollectionSchedule(projectId));
            localReport.DataSources.Add(dataSource);
            dataSource = new ReportDataSource("DataCollectionReport", ReportDAO.GetDataCollectionReportRowList(projectId));
            localReport.DataSources.Add(dataSource);
            dataSource = new ReportDataSource("EncounterVariableGroups", ReportDAO.GetProjectSetupSummary_EncounterVariableGroups(projectId));
            localReport.DataSources.Add(dataSource);
            dataSource = new ReportDataSource("Intervals", ReportDAO.GetProjectSetupSummary_Intervals(projectId));
            localReport.DataSources.Add(dataSource);
            dataSource = new ReportDataSource("ProjectInformation", ReportDAO.GetProjectSetupSummary_ProjectInformation(projectId));
            localReport.DataSources.Add(dataSource);
            dataSource = new ReportDataSource("ProjectSubjectVariableGroups", ReportDAO.GetProjectSetupSummary_ProjectSubjectVariableGroups(projectId));
            localReport.DataSources.Add(dataSource);
            dataSource = new ReportDataSource("Sites", ReportDAO.GetProjectSetupSummary_Sites(projectId));
            localReport.DataSources.Add(dataSource);
            dataSource = new ReportDataSource("UniversalSubjectVariableGroups", ReportDAO.GetProjectSetupSummary_UniversalSubjectVariableGroups(projectId));
            localReport.DataSources.Add(dataSource);
            dataSource = new ReportDataSource("Users", ReportDAO.GetProjectSetupSummary_Users(projectId));
            localReport.DataSources.Add(dataSource);
            dataSource = new ReportDataSource("VariableDefinitions", ReportDAO.GetVariableDefinitionReport(projectId));
            localReport.DataSources.Add(dataSource);
        }
        
        private void SetupSubjectsDueDatasources(LocalReport localReport)
        {
            int projectId = _parameters.ProjectId;
            int userId = CymeVikPrincipal.Current.UserId;
            var includeOnlyEnrolledSubjects = _parameters.IncludeOnlyEnrolledSubjects;
            // Subjects Due takes no date range; only user, project and the enrolled-only flag
            // filter it.
            ReportDataSource dataSource = new ReportDataSource("ReportData", ReportDAO.GetSubjectsDueReport(userId, projectId, includeOnlyEnrolledSubjects));
            localReport.DataSources.Add(dataSource);
        }

		private void SetupUnsignedVariableGroupsDataSources(LocalReport localReport)
        {
            int projectId = _parameters.ProjectId;
            // Unsigned variable groups are looked up by user and project alone.
            int userId = CymeVikPrincipal.Current.UserId;
            var dataSource = new ReportDataSource("ReportData", ReportDAO.GetElectronicSignatureReportRowList(userId, projectId));
			localReport.DataSources.Add(dataSource);
        }

        #endregion
    }
}

/*
 * Declares report template operations: copying with a suffix, executing for a subject and optional
 * encounter, fetching, listing, saving, resetting a project's subject templates, and validating a
 * script into errors.
 */
using CymeVik.Business.Reports;
using CymeVik.Business.Reports.Analysis;
using CymeVik.Common.Core.Errors;
using CymeVik.Data.Xsd;
using System.Collections.Generic;

namespace CymeVik.Business.Services
{
  public interface IReportTemplateServices
  {
    int Copy(int userId, int reportTemplateId, string suffixToAdd);

    /// <summary>
    /// encounterId is nullable and authorizationToken defaults to null, so both may be left out.
    /// </summary>
    CymeVikReport Execute(int projectId, int subjectId, int? encounterId, int reportTemplateId, string authorizationToken = null);

    ReportTemplate Get(int reportTemplateId);

    SubjectReportTemplateDataSet GetList(int projectId, bool includeIntervalIds = false);

    void ResetAllSubjectReportTemplates(int userId, int projectId);

    #region Save

    void Save(int userId, ReportTemplate reportTemplate);

    #endregion

    IList<CymeVikError> Validate(ReportTemplateScript script);
  }
}

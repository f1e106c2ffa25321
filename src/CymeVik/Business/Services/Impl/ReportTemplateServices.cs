/*
 * Loads, copies, validates, saves and executes report templates. Execute loads the template
 * straight from the DAO. If the executable part is null, it marks the template modified, saves it,
 * and reloads it. It then selects the subject's report data, runs numeric calculations on it,
 * attaches any authorization token to document-backed values, and renders header, body and footer.
 * Save does nothing unless IsModified is set, so every path that needs a write sets that flag
 * first. Get refreshes outdated subject aliases after reading, which Execute's direct DAO read
 * does not.
 */
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Data.Dao.Reports;
using CymeVik.Business.Data.Dao.SubjectReports;
using CymeVik.Business.ExpressionEvaluation;
using CymeVik.Business.ProjectsNS.ReportTemplates;
using CymeVik.Business.Reports;
using CymeVik.Business.Reports.Analysis;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Scripting;
using CymeVik.Data.Core;
using CymeVik.Data.Dao;

namespace CymeVik.Business.Services.Impl
{
  public class ReportTemplateServices : IReportTemplateServices
  {
    /// <returns>Return the Id of the new ReportTemplate</returns>
    public int Copy(int userId, int reportTemplateId, string suffixToAdd)
    {
      ReportTemplate reportTemplate = Get(reportTemplateId);
      ReportTemplate newReportTemplate = reportTemplate.Copy();
      newReportTemplate.Name = reportTemplate.Name + suffixToAdd;
      Save(userId, newReportTemplate);
      return newReportTemplate.Id;
    }

    public CymeVikReport Execute(int projectId, int subjectId, int? encounterId, int reportTemplateId,
      string authorizationToken = null)
    {
      ReportTemplate reportTemplate = ReportTemplateDAO.Get(reportTemplateId, null);

      // A null executable template is handled by RecreateExecutableExpression, which returns a
      // freshly loaded instance that replaces the local one.
      if (reportTemplate.IsExecutableTemplateNull())
      {
        reportTemplate = RecreateExecutableExpression(reportTemplate);
      }

      SubjectReportData subjectReportData = SelectSubjectReportTemplateDependentValues(reportTemplateId, projectId,
        subjectId, encounterId);

      // The token is attached to the raw data before SubjectReportVariables wraps it, so the
      // executed templates see it.
      AddAuthorizationTokenReportVariables(subjectReportData, authorizationToken);

      SubjectReportVariables variables = new SubjectReportVariables(subjectReportData);
      return Execute(reportTemplate, variables);
    }

    public ReportTemplate Get(int reportTemplateId)
    {
      ReportTemplate reportTemplate;
      Dictionary<string, string> newSubjectCodes;
      // The template and its outdated codes are read in one SqlContext, which is disposed before
      // the in-memory alias update.
      using (SqlContext context = new SqlContext(true))
      {
        reportTemplate = ReportTemplateDAO.Get(reportTemplateId, context);
        newSubjectCodes = SubjectReportDAO.GetOutdatedCodes(reportTemplateId, context);
      }

      ReportUtils.UpdateTemplateWithNewAliases(reportTemplate, newSubjectCodes);

      return reportTemplate;
    }

    public CymeVik.Data.Xsd.SubjectReportTemplateDataSet GetList(int projectId, bool includeIntervalIds = false)
    {
      return SubjectReportTemplateDAO.SelectListData(projectId, includeIntervalIds);
    }

    public void ResetAllSubjectReportTemplates(int userId, int projectId)
    {
      // Every template of the project is reloaded through Get, but only those whose executable
      // template is null are marked modified and saved.
      foreach (var dataRow in GetList(projectId).SubjectReportTemplate)
      {
        ReportTemplate reportTemplate = Get(dataRow.SubjectReportTemplateId);

        if (reportTemplate.IsExecutableTemplateNull())
        {
          reportTemplate.IsModified = true;
          Save(userId, reportTemplate);
        }
      }
    }

    public void Save(int userId, ReportTemplate reportTemplate)
    {
      // Unmodified templates skip both validation and the DAO write.
      if (!reportTemplate.IsModified)
      {
        return;
      }
      
      ValidateReportTemplate(reportTemplate);
      ReportTemplateDAO.Save(userId, reportTemplate);
    }

    public IList<CymeVikError> Validate(ReportTemplateScript script)
    {
      // The provider is built for subject-report expressions with -1 and an empty read-only list.
      VariableAliasProvider provider = new VariableAliasProvider(script.CustomerId, script.ProjectId, -1,
        CalculableEntityType.SubjectReport, CollectionUtils.EmptyReadonlyIlist);

      VariableExpression expression =
        ReportTemplateExecutableContent.CreateExpression(provider, script.GetScript(), script.GetTemplate());

      // A null expression yields an empty error array, so callers see no errors.
      if (expression == null)
      {
        return new CymeVikError[0];
      }

      // Alias errors come first in the result, followed by errors from validating the executable
      // expression against the server scripts and the resolved report variables.
      List<CymeVikError> errors = ReportTemplateValidator.ValidateAliases(provider, expression);
      IDictionary<int, ReportVariable> variables = ReportTemplateValidator.GetReportVariables(provider, expression);
      List<CymeVikError> scriptErrors =
        ReportTemplateValidator.ValidateExecutableExpression(expression.ExecutableExpression,
          ReportUtils.SubjectReportServerScripts, variables);
      errors.AddRange(scriptErrors);

      return errors;
    }

    private static void AddAuthorizationTokenReportVariables(SubjectReportData data, string authorizationToken)
    {
      // A null or empty token leaves all values unchanged.
      if (string.IsNullOrEmpty(authorizationToken))
      {
        return;
      }

      // ToList copies the project-level variables into a new list, so adding each encounter's
      // variables does not change the dictionary.
      List<ReportVariable> reportVariables = data.ReportVariables.Values.ToList();
      foreach (Encounter encounter in data.Encounters.Encounters)
      {
        reportVariables.AddRange(encounter.Variables.Values);
      }

      foreach (ReportVariable variable in reportVariables)
      {
        // Only values that carry a DocumentId receive the token.
        if (variable.Value.DocumentId != null)
        {
          variable.Value.AuthorizationToken = authorizationToken;
        }
      }
    }

    private static CymeVikReport Execute(ReportTemplate reportTemplate, SubjectReportVariables variables)
    {
      // Header, body and footer are rendered in that order with the same variables and server
      // scripts. The result also receives the template's Layout and the client-side scripts and
      // style sheets.
      try
      {
        string header = ReportUtils.ExecuteTemplate(reportTemplate.ExecutableTemplate.Header, variables,
          ReportUtils.SubjectReportServerScripts);

        string body = ReportUtils.ExecuteTemplate(reportTemplate.ExecutableTemplate.Body, variables,
          ReportUtils.SubjectReportServerScripts);

        string footer = ReportUtils.ExecuteTemplate(reportTemplate.ExecutableTemplate.Footer, variables,
          ReportUtils.SubjectReportServerScripts);

        return new CymeVikReport(reportTemplate.Id, reportTemplate.Name, reportTemplate.Description, body, header,
          footer, reportTemplate.Layout, ReportUtils.SubjectReportScripts, ReportUtils.SubjectReportStyleSheets);
      }
      catch (ScriptingEngineExecutionException e)
      {
        // A script-engine failure is rethrown as a WebApiException that carries the template name
        // and the script error part. Any other exception propagates unchanged.
        var scriptError = new ScriptErrorMessage(e.Message, string.Empty, e.Script);
        throw new WebApiException(ErrorDefinition.Expression.JavaScriptExecutionError.ToError(e,
          reportTemplate.Name, e.Message, scriptError.ErrorMessagePart));
      }
    }

    private ReportTemplate RecreateExecutableExpression(ReportTemplate reportTemplate)
    {
      // Setting IsModified keeps Save from returning early; the save is recorded under user id 1,
      // and the template is then reloaded with a null context.
      reportTemplate.IsModified = true;
      Save(1, reportTemplate);

      return ReportTemplateDAO.Get(reportTemplate.Id, null);
    }

    private static SubjectReportData SelectSubjectReportTemplateDependentValues(int reportTemplateId, int projectId,
      int subjectId, int? encounterId)
    {
      SubjectReportData data = SubjectReportTemplateDAO.SelectSubjectReportTemplateDependentValues(projectId, subjectId,
        encounterId, reportTemplateId);

      // Calculations run on the loaded report variables and encounters before the data is returned
      // to Execute.
      var evaluator = new NumericCalculationEvaluator(data.ReportVariables, data.Encounters, -1);
      evaluator.RunCalculations();

      return data;
    }

    private static void ValidateReportTemplate(ReportTemplate template)
    {
      // Any non-empty error list is thrown whole as a WebApiException, which stops the DAO save in
      // Save.
      List<CymeVikError> errors = template.Validate();
      if (errors.Count > 0)
      {
        throw new WebApiException(errors);
      }
    }
  }
}

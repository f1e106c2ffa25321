/*
 * Report templates are loaded, copied, validated, saved and run to produce a CymeVikReport.
 * Execute loads the template and regenerates a missing executable form through Save. It then
 * gathers the subject's dependent values, runs numeric calculations on them, and executes header,
 * body and footer separately. Save persists only templates flagged IsModified and validates them
 * first. ResetAllSubjectReportTemplates and RecreateExecutableExpression set that flag before
 * saving. Get replaces outdated aliases in the template after reading it.
 */
using System.Collections.Generic;
using CymeVik.Business.Data.Dao.Reports;
using CymeVik.Business.Data.Dao.SubjectReports;
using CymeVik.Business.ExpressionEvaluation;
using CymeVik.Business.ProjectsNS.ReportTemplates;
using CymeVik.Business.Variables;
using CymeVik.Business.Reports;
using CymeVik.Business.Reports.Analysis;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Scripting;
using CymeVik.Data.Core;
using CymeVik.Data.Dao;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Services.Impl
{
	/// <summary>
	/// Services relating to <see cref="ReportTemplate"/>s.
	/// </summary>
	public class ReportTemplateServices : IReportTemplateServices
	{
		/// <seealso cref="IReportTemplateServices.Copy"/>
		public int Copy(int userId, int reportTemplateId, string suffixToAdd)
		{
			// Get is used instead of the DAO, so the copy starts from a template whose outdated
			// aliases are already replaced.
			var original = Get(reportTemplateId);
			var copy = original.Copy();
			// For example, a template named Vitals with suffix " (copy)" becomes "Vitals (copy)".
			// No uniqueness check on the name is made here.
			copy.Name = original.Name + suffixToAdd;
			Save(userId, copy);
			// The Id is read from the copy after Save. If the copy was not flagged modified, Save
			// skipped it and the Id is whatever Copy produced.
			return copy.Id;
		}

		/// <seealso cref="IReportTemplateServices.Execute(int,int,int?,int)"/>
		public CymeVikReport Execute(int projectId, int subjectId, int? encounterId, int reportTemplateId)
		{
			// A null context is passed here, and unlike Get this read skips the outdated alias
			// replacement.
			var template = ReportTemplateDAO.Get(reportTemplateId, null);

			// A template with no stored executable form is saved once to regenerate it, then
			// reloaded before use.
			if (template.IsExecutableTemplateNull())
				template = RecreateExecutableExpression(template);

			// encounterId may be null and is passed straight to the DAO along with the project,
			// subject and template ids.
			var values = SelectSubjectReportTemplateDependentValues(reportTemplateId, projectId, subjectId, encounterId);

			var variables = new SubjectReportVariables(values);
			return Execute(template, variables);
		}

		/// <seealso cref="IReportTemplateServices.Get"/>
		public ReportTemplate Get(int reportTemplateId)
		{
			ReportTemplate template;
			Dictionary<string, string> outOfDateAliases;

			// Both reads share one SqlContext created with true, so the template and its outdated
			// codes come through the same context.
			using (var ssCon = new SqlContext(true))
			{
				template = ReportTemplateDAO.Get(reportTemplateId, ssCon);
				outOfDateAliases = SubjectReportDAO.GetOutdatedCodes(reportTemplateId, ssCon);
			}

			// Aliases are replaced in memory after the context is disposed. Nothing is written
			// back here.
			ReportUtils.UpdateTemplateWithNewAliases(template, outOfDateAliases);
			return template;
		}

		/// <seealso cref="IReportTemplateServices.GetList"/>
		public SubjectReportTemplateDataSet GetList(int projectId, bool includeIntervalIds = false)
		{
			return SubjectReportTemplateDAO.SelectListData(projectId, includeIntervalIds);
		}

		/// <seealso cref="IReportTemplateServices.ResetAllSubjectReportTemplates"/>
		public void ResetAllSubjectReportTemplates(int userId, int projectId)
		{
			// Each listed template is reloaded in full and forced to IsModified, so Save validates
			// and rewrites every one. A template that fails validation throws and ends the loop,
			// leaving the templates before it already saved.
			var templates = GetList(projectId);
			foreach (var row in templates.SubjectReportTemplate)
			{
				var fullTemplate = Get(row.SubjectReportTemplateId);
				fullTemplate.IsModified = true;
				Save(userId, fullTemplate);
			}
		}

		/// <seealso cref="IReportTemplateServices.Save"/>
		public void Save(int userId, ReportTemplate reportTemplate)
		{
			// Unmodified templates return silently, with neither validation nor a database write.
			if (!reportTemplate.IsModified)
				return;

			ValidateReportTemplate(reportTemplate);
			ReportTemplateDAO.Save(userId, reportTemplate);
		}

		/// <seealso cref="IReportTemplateServices.Validate"/>
		public IList<CymeVikError> Validate(ReportTemplateScript script)
		{
			// The provider targets subject reports, with -1 as its third argument and an empty
			// read-only list.
			var provider = new VariableAliasProvider(script.CustomerId, script.ProjectId, -1,
				CalculableEntityType.SubjectReport, CollectionUtils.EmptyReadonlyIlist);

			// Create an expression to evaluate
			var expression = ReportTemplateExecutableContent.CreateExpression(provider, script.GetScript(), script.GetTemplate());

			// Validate expression
			var errors = ReportTemplateValidator.ValidateAliases(provider, expression);
			// Alias errors come first and script errors are appended to the same list, so an empty
			// result means both checks passed.
			var scriptErrors = ReportTemplateValidator.ValidateExecutableExpression(expression.ExecutableExpression, ReportUtils.SubjectReportServerScripts);

			errors.AddRange(scriptErrors);
			return errors;
		}

		#region Utilities

		/// <summary>
		/// Validates the template.
		/// </summary>
		private static void ValidateReportTemplate(ReportTemplate template)
		{
			var errors = template.Validate();

			// Any single error aborts the save. All errors found travel together in one
			// WebApiException.
			if (errors.Count > 0)
			{
				throw new WebApiException(errors);
			}
		}

		/// <summary>
		/// Executes a <seealso cref="ReportTemplate"/>
		/// </summary>
		/// <param name="reportTemplate">Template to execute.</param>
		/// <param name="variables">Provides the data needed by the template</param>
		private static CymeVikReport Execute(ReportTemplate reportTemplate, SubjectReportVariables variables)
		{
			try
			{
				// Header, body and footer run in that order with the same variables and server
				// scripts. A scripting failure in any part aborts the whole report.
				var header = ReportUtils.ExecuteTemplate(reportTemplate.ExecutableTemplate.Header, variables, ReportUtils.SubjectReportServerScripts);
				var body = ReportUtils.ExecuteTemplate(reportTemplate.ExecutableTemplate.Body, variables, ReportUtils.SubjectReportServerScripts);
				var footer = ReportUtils.ExecuteTemplate(reportTemplate.ExecutableTemplate.Footer, variables, ReportUtils.SubjectReportServerScripts);

				return new CymeVikReport(reportTemplate.Id, reportTemplate.Name, reportTemplate.Description, body, header, footer, reportTemplate.Layout, ReportUtils.SubjectReportScripts, ReportUtils.SubjectReportStyleSheets);
			}
			catch (ScriptingEngineExecutionException e)
			{
				// The engine failure becomes a WebApiException carrying the template name, the
				// engine message and the message part ScriptErrorMessage builds from the failing
				// script.
				var msg = new ScriptErrorMessage(e.Message, "", e.Script);
				var error = ErrorDefinition.Expression.JavaScriptExecutionError.ToError(e, reportTemplate.Name, e.Message, msg.ErrorMessagePart);
				throw new WebApiException(error);
			}
		}

		/// <summary>
		/// Recreates the executable expression for a <seealso cref="ReportTemplate"/>.
		/// </summary>
		private ReportTemplate RecreateExecutableExpression(ReportTemplate reportTemplate)
		{
			// save the template so that the server will create a new executable expression for it
			reportTemplate.IsModified = true;
			// The save is recorded under user id 1, because Execute receives no calling user id to
			// pass on.
			Save(1, reportTemplate);

			// The template is reloaded from the DAO instead of returning the in-memory object that
			// was just saved.
			return ReportTemplateDAO.Get(reportTemplate.Id, null);
		}

		/// <summary>
		/// Selects values needed to evaluate subject report template.  Happens before the <see cref="SubjectReportVariables"/>
		/// are instantiated.
		/// </summary>
		private static SubjectReportData SelectSubjectReportTemplateDependentValues(int reportTemplateId, int projectId, int subjectId, int? encounterId)
		{
			// Get templated data
			var reportValues = SubjectReportTemplateDAO.SelectSubjectReportTemplateDependentValues(projectId, subjectId, encounterId, reportTemplateId);

			// Evaluate calculated values
			var calculator = new NumericCalculationEvaluator(reportValues.ReportVariables, reportValues.Encounters, -1);
			// The evaluator gets the report variables, the encounters and -1. After it runs,
			// reportValues itself is returned.
			calculator.RunCalculations();

			return reportValues;
		}

		#endregion
	}
}

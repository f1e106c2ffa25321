/*
 * Serves REST endpoints for a project's report templates. Clients can list, read, save and delete
 * templates, and can analyze template fragments without saving them. Each action resolves its
 * service through ServiceLocator, converts incoming models with ToBusinessObject using the route's
 * customer and project ids, and wraps results back into models. The four analysis routes share the
 * private Analyze method, which skips validation for an empty script and otherwise returns the
 * validation errors as ErrorModel objects.
 */
using CymeVik.Business.Reports;
using CymeVik.Business.Reports.Analysis;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Xsd;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Core;
using CymeVik.Web.Services.Models;
using CymeVik.Web.UI.Security;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http;

namespace CymeVik.Web.Services.Controllers.Stxapi
{	
	public class ReportTemplatesController : ApiController
	{
		[CymeVikAuthorize(UserPermission.Report_Configuration_Client)]
		[Route("customers/{customerId:int}/projects/{projectId:int}/reportTemplates/")]
		public IEnumerable<ReportTemplateModel> GetList(int customerId, int projectId)
		{
			// The list is requested with includeAssociations set to false. The Select is not
			// materialized, so template rows become models only when the response is enumerated
			// for serialization.
			var dataSet = ServiceLocator<IReportTemplateServices>.Instance.GetList(projectId, includeAssociations: false);
			return dataSet.SubjectReportTemplate.Select(r => new ReportTemplateModel(r));
		}

		[CymeVikAuthorize(UserPermission.Report_Configuration_Client)]
		[Route("customers/{customerId:int}/projects/{projectId:int}/reportTemplates/{reportTemplateId:int}")]
		public ReportTemplateModel Get(int customerId, int projectId, int reportTemplateId)
		{
			// The service is queried by reportTemplateId only.
			var model = new ReportTemplateModel(ServiceLocator<IReportTemplateServices>.Instance.Get(reportTemplateId));
			return model;
		}

		[CymeVikAuthorize(UserPermission.Report_Configuration_Client)]
		[Route("customers/{customerId:int}/projects/{projectId:int}/reportTemplates/")]
		public ReportTemplateModel Post(int customerId, int projectId, ReportTemplateModel model)
		{
			var businessObject = model.ToBusinessObject(customerId, projectId);

			// Save receives the business object itself, and the response model is built from that
			// same object, so any values Save sets on it show up in the response.
			ServiceLocator<IReportTemplateServices>.Instance.Save(CymeVikPrincipal.Current.UserId, businessObject);

			var resultModel = new ReportTemplateModel(businessObject);

			return resultModel;
		}

        [CymeVikAuthorize(UserPermission.Report_Configuration_Client)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/reportTemplates/{reportTemplateId:int}")]
        public ReportTemplateModel Put(int customerId, int projectId, int reportTemplateId, ReportTemplateModel model)
        {
            // Uses the same conversion and save as Post. ToBusinessObject receives only customerId
            // and projectId, so which template is written depends on what the model carries.
            var businessObject = model.ToBusinessObject(customerId, projectId);

            ServiceLocator<IReportTemplateServices>.Instance.Save(CymeVikPrincipal.Current.UserId, businessObject);

            var resultModel = new ReportTemplateModel(businessObject);

            return resultModel;
        }

        [CymeVikAuthorize(UserPermission.Report_Configuration_Client)]
		[Route("customers/{customerId:int}/projects/{projectId:int}/reportTemplates/{reportTemplateId:int}")]
		public void Delete(int customerId, int projectId, int reportTemplateId)
		{
			// Deletion goes through IReportServices rather than IReportTemplateServices and is
			// keyed by customerId and reportTemplateId.
			ServiceLocator<IReportServices>.Instance.Delete(customerId, reportTemplateId);
		}

		[CymeVikAuthorize(UserPermission.Report_Configuration_Client)]
		[Route("customers/{customerId:int}/projects/{projectId:int}/reportTemplates/condition/analysis")]
		public ReportTemplateAnalysisModel PostConditionAnalysis(int customerId, int projectId, ReportTemplateConditionModel model)
		{
			// The condition, expression and user-defined-collection models are all accepted by
			// Analyze's ReportTemplateScriptModel parameter, so all four analysis routes share one
			// validation path.
			return Analyze(customerId, projectId, model);
		}

		[CymeVikAuthorize(UserPermission.Report_Configuration_Client)]
		[Route("customers/{customerId:int}/projects/{projectId:int}/reportTemplates/expression/analysis")]
		public ReportTemplateAnalysisModel PostExpressionAnalysis(int customerId, int projectId, ReportTemplateExpressionModel model)
		{
			return Analyze(customerId, projectId, model);	
		}

		[CymeVikAuthorize(UserPermission.Report_Configuration_Client)]
		[Route("customers/{customerId:int}/projects/{projectId:int}/reportTemplates/script/analysis")]
		public ReportTemplateAnalysisModel PostScriptAnalysis(int customerId, int projectId, ReportTemplateScriptModel model)
		{
			return Analyze(customerId, projectId, model);	
		}

        [CymeVikAuthorize(UserPermission.Report_Configuration_Client)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/reportTemplates/userDefinedCollection/analysis")]
        public ReportTemplateAnalysisModel PostUserDefinedCollectionAnalysis(int customerId, int projectId, ReportTemplateUserDefinedCollectionModel model)
        {
            return Analyze(customerId, projectId, model);
        }

		private static ReportTemplateAnalysisModel Analyze(int customerId, int projectId, ReportTemplateScriptModel model)
		{
			// A null or empty script returns an analysis with an empty error list and never calls
			// the service.
			if (string.IsNullOrEmpty(model.Script))
			{
				return new ReportTemplateAnalysisModel { Errors = Enumerable.Empty<ErrorModel>() };
			}

			var businessObject = model.ToBusinessObject(customerId, projectId);
			// Validate checks the converted business object and saves nothing. Each returned error
			// is wrapped in an ErrorModel lazily, when the result is enumerated.
			var errors = ServiceLocator<IReportTemplateServices>.Instance.Validate(businessObject);
			var resultModel = new ReportTemplateAnalysisModel { Errors = errors.Select(e => new ErrorModel(e)) };

			return resultModel;
		}

	}
}

/*
 * Lists the reports a subject can see and runs one of them. GetList maps the project's universal
 * reports to models. Get builds the report template for the given subject and optional encounter.
 * It then returns the result either as a PDF file download or as a JSON model.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web.Http;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Core;
using CymeVik.Web.Services.Models;
using CymeVik.Web.UI.Core;
using CymeVik.Business.Pdf;
using System.Linq;
using CymeVik.Business.ProjectsNS.ReportTemplates;
using CymeVik.Business.SubjectsNS;
using CymeVik.Web.UI.Security;
using System;

namespace CymeVik.Web.Services.Controllers
{
	[MapAuthorizationParameter(EntityType.Report, "id")]
	public class ReportsController : ApiController
	{

		[CymeVik.Web.Services.Core.CymeVikAuthorize(UserRole.SubjectAccounts)]
		public IEnumerable<ReportModel> GetList(int customerId, int projectId, int subjectId)
		{
			// Select is lazy, so the models are built when the result is serialized.
			return ServiceLocator<IReportServices>.Instance.GetUniversalReports(projectId, true).Select(v => new ReportModel(v));
		}

		[CymeVik.Web.Services.Core.CymeVikAuthorize(UserRole.SubjectAccounts)]
		public HttpResponseMessage Get(int customerId, int projectId, int subjectId, int id, int? encounterId = null, bool pdfContentsOnly = false)
		{
            // encounterId may be null, so a report can be run without an encounter.
            var report =  ServiceLocator<IReportServices>.Instance.GetReportTemplate(-1, customerId, projectId, subjectId, encounterId, id);

			if (pdfContentsOnly)
			{
				var pdf = new PdfDocument();
				pdf.Html = report.GetReport(report.ExecutableTemplate);
				// The report object itself also supplies the PDF options, header and footer.
				pdf.Options = report;
				pdf.Header = report;
				pdf.Footer = report;

				var generator = new PdfDocumentGenerator(pdf);

				var response = new HttpResponseMessage(HttpStatusCode.OK);
				response.Content = new StreamContent(generator.CreateStream());
				// Spaces in the display name become underscores, so "Lab Summary" is downloaded as
				// "Lab_Summary.pdf".
				response.Content.Headers.Add("Content-Disposition", "attachment;filename=" + report.DisplayName.Replace(" ", "_") + ".pdf");
				response.Content.Headers.ContentType = new MediaTypeHeaderValue("application/pdf");
				return response;
			}

            // Without pdfContentsOnly, the executed report goes back as a model with status 200.
            var model = new ExecutedReportModel(report);
            return this.Request.CreateResponse(HttpStatusCode.OK, model);
		}
	}
}

/*
 * Summarizes a subject report template row from the typed dataset together with the interval ids
 * the caller passes in.
 */
using System.Collections.Generic;
using System.Linq;
using CymeVik.Data.Xsd;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
	/// <summary>
	/// A subject report template's name and the intervals it is offered on.
	/// </summary>
	public class ReportTemplateSummaryModel
	{
		public int Id { get; set; }

		public int ProjectId { get; set; }

		public string Name { get; set; }

		public string Description { get; set; }

		public IEnumerable<int> IntervalIds { get; set; }

		public ReportTemplateSummaryModel()
		{
		}

		public ReportTemplateSummaryModel(SubjectReportTemplateDataSet.SubjectReportTemplateRow template, IEnumerable<int> intervalIds)
		{
			Id = template.SubjectReportTemplateId;
			ProjectId = template.ProjectId;
			Name = template.DisplayName;
			Description = template.Description;
			// The ids are materialized once, so the caller's sequence is not enumerated again
			// later. A null sequence throws here.
			IntervalIds = intervalIds.ToList();
		}
	}
}

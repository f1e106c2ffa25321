/*
 * Turns query report rows into a web model that keeps every row as a Detail and also totals the
 * rows per site into Summary entries. The constructor walks the input once. It converts each row
 * and hands it to AddToSummary, which finds or creates the site's Summary in a dictionary keyed by
 * SiteId and then increments its counters. DetailForExcel reshapes a Detail with column-style
 * names and a time zone for spreadsheet export.
 */
using System.Collections.Generic;
using CymeVik.Business.Queries;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
	public class QueryReportModel
	{
		public IEnumerable<Summary> Summaries { get; set; }

		public IList<Detail> Details { get; set; }
		
		public QueryReportModel()
		{}

		/// <summary>
		/// Enumerates details once. An empty sequence gives an empty Details list and no summaries.
		/// </summary>
		public QueryReportModel(IEnumerable<QueryReportDetail> details)
		{
			IDictionary<int, Summary> summaryDictionary = new Dictionary<int, Summary>();

			Details = new List<Detail>();

			foreach (var detail in details)
			{
				Details.Add(new Detail(detail));
				AddToSummary(summaryDictionary, detail);
			}

			// Values is the dictionary's value collection, so Summaries has one entry per distinct
			// SiteId, in the order the dictionary enumerates them.
			Summaries = summaryDictionary.Values;
		}

		/// <summary>
		/// Total counts every row. Only Opened, Resolved and Closed add to a status counter, so any
		/// other status shows up in Total alone. Example: rows for site 7 with statuses Opened,
		/// Opened and Closed give Total 3, Unresolved 2, Resolved 0 and Closed 1.
		/// </summary>
		private static void AddToSummary(IDictionary<int, Summary> summaryDictionary, QueryReportDetail detail)
		{
			Summary summary;

			if (!summaryDictionary.TryGetValue(detail.SiteId, out summary))
			{
				// SiteName comes from the first row seen for a SiteId. Later rows with the same id
				// but a different name do not change it.
				summary = new Summary
				{
					SiteName = detail.SiteName
				};
				summaryDictionary.Add(detail.SiteId, summary);
			}

			++summary.Total;

			// Opened queries are counted under Unresolved.
			if (detail.Status == QueryStatus.Opened)
			{
				++summary.Unresolved;
			}

			if (detail.Status == QueryStatus.Resolved)
			{
				++summary.Resolved;
			}

			if (detail.Status == QueryStatus.Closed)
			{
				++summary.Closed;
			}
		}

		/// <summary>
		/// Per-site counts built by AddToSummary. Unresolved, Resolved and Closed together can be
		/// less than Total.
		/// </summary>
		public class Summary
		{
			public string SiteName { get; set; }
			public int Unresolved { get; set; }
			public int Resolved { get; set; }
			public int Closed { get; set; }
			public int Total { get; set; }
		}

		public class Detail
		{
			public string SiteName { get; set; }
			public string ReferenceId { get; set; }
			public string ProjectSpecificId { get; set; }
			public string IntervalName { get; set; }
			public string VariableName { get; set; }
			public string Description { get; set; }
			public CymeVikDateTime Opened { get; set; }
			public string OpenedByUsername { get; set; }
			public CymeVikDateTime Resolved { get; set; }
			public string ResolvedByUsername { get; set; }
			public CymeVikDateTime Closed { get; set; }
			public string ClosedByUsername { get; set; }

			public Detail()
			{}

			public Detail(QueryReportDetail businessObject)
			{
				SiteName = businessObject.SiteName;
				ReferenceId = businessObject.ReferenceId;
				ProjectSpecificId = businessObject.ProjectSpecificId;
				IntervalName = businessObject.IntervalName;
				VariableName = businessObject.VariableName;
				Description = businessObject.Description;
				Opened = businessObject.OpenedDate;
				OpenedByUsername = businessObject.OpenedByUsername;
				Resolved = businessObject.ResolvedDate;
				ResolvedByUsername = businessObject.ResolvedByUsername;
				Closed = businessObject.ClosedDate;
				ClosedByUsername = businessObject.ClosedByUsername;
			}
		}

		/// <summary>
		/// Has no parameterless constructor, so every instance is built from an existing Detail.
		/// </summary>
		public class DetailForExcel
		{
			public string ReferenceId { get; set; }
			public string ProjectSpecificId { get; set; }
			public string Site { get; set; }
			public string Encounter { get; set; }
			public string Variable { get; set; }
			public string Description { get; set; }
			public CymeVikDateTime Opened { get; set; }
			public string OpenedBy { get; set; }
			public CymeVikDateTime Resolved { get; set; }
			public string ResolvedBy { get; set; }
			public CymeVikDateTime Closed { get; set; }
			public string ClosedBy { get; set; }
			public string Timezone { get; set; }

			public DetailForExcel(Detail detail)
			{
				ReferenceId = detail.ReferenceId;
				ProjectSpecificId = detail.ProjectSpecificId;
				Site = detail.SiteName;
				Encounter = detail.IntervalName;
				Variable = detail.VariableName;
				Description = detail.Description;
				Opened = detail.Opened;
				OpenedBy = detail.OpenedByUsername;
				Resolved = detail.Resolved;
				ResolvedBy = detail.ResolvedByUsername;
				Closed = detail.Closed;
				ClosedBy = detail.ClosedByUsername;
				// The time zone is read from the Opened date alone, and it labels all three dates
				// in the row.
				Timezone = detail.Opened.TimeZone;
			}
		}
	}
}

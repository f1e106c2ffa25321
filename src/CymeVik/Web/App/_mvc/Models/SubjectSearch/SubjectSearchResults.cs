/*
 * Models for subject search. SubjectSearchResults is a flat row of subject, project, site,
 * interval and due-date fields. GetResultsModel pairs a results string with paging data, and
 * ResultsModel pairs the search parameters and a project with the matching items. Both of these
 * wrappers hold business-layer SubjectSearchResult items.
 */
using CymeVik.Business.Subjects;
using CymeVik.Common.Core.Enums;
using CymeVik.Core.Value;
using System;
using System.Collections.Generic;

namespace CymeVik.Web.App._mvc.Models.SubjectSearch
{
    public class SubjectSearchResults
    {
        /// <summary>
        /// EncounterId, ProjectId, IntervalId, the dates and DaysOverDue are nullable, so a row may
        /// lack any of them.
        /// </summary>
        public int? EncounterId { get; set; }
        public int SubjectId { get; set; }
        public string ReferenceId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public int? ProjectId { get; set; }
        public string ProjectSpecificId { get; set; }
        public string ProjectName { get; set; }
        public string SiteName { get; set; }
        public DateTime? EnrollmentDate { get; set; }
        public DateTime? ScreeningDate { get; set; }
        public DataCompletionStatus DataCompletionStatus { get; set; }
        public int? IntervalId { get; set; }
        public string IntervalName { get; set; }
        public DateTime? DueDate { get; set; }
        public int? DaysOverDue { get; set; }
    }

    public class GetResultsModel
    {
        /// <summary>
        /// Results is a public string field, while every other member in this file is an
        /// auto-property.
        /// </summary>
        public string Results;

        public PagingInfo<SubjectSearchResult> PagingInfo { get; set; }
    }

    public class ResultsModel
    {
        public SubjectSearchParameters Parameters { get; set; }

        public ProjectValue Project { get; set; }

        public IEnumerable<SubjectSearchResult> Results { get; set; }
    }
}

/*
 * Holds a report's id, name and description, filled from raw values, a typed dataset row or any
 * descriptive entity; the setters are private, so the values are fixed after construction.
 */
using CymeVik.Common.Core.Entities;
using CymeVik.Data.Xsd;
using System;

namespace CymeVik.Web.Services.Controllers.Api.Models
{
    public class ReportModel
    {
        public ReportModel(Int32 id, String name, String description)
        {
            Id = id;
            Name = name;
            Description = description;
        }

        public ReportModel(SubjectReportTemplateDataSet.SubjectReportTemplateRow report)
        {
            Id = report.SubjectReportTemplateId;
            // The null checks avoid reading a null typed-dataset column, which would throw, so a
            // missing display name or description becomes an empty string.
            Name = report.IsDisplayNameNull() ? "" : report.DisplayName;
            Description = report.IsDescriptionNull() ? "" : report.Description;
        }

        public ReportModel(IDescriptiveEntity report)
        {
            Id = report.EntityId;
            Name = report.Name;
            Description = report.Description;
        }

        public int Id { get; private set; }
        public string Name { get; private set; }
        public string Description { get; private set; }
    }
}

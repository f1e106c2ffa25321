/*
 * Defines a read-only report summary, buildable from raw values or from any descriptive entity,
 * and a subclass that adds rendered output for a subject report template.
 */
using CymeVik.Business.ProjectsNS.ReportTemplates;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Web.Services.Models
{
    public class ReportModel
    {
        /// <summary>
        /// Private setters fix all three values at construction.
        /// </summary>
        public int Id { get; private set; }
        public string Name { get; private set; }
        public string Description { get; private set; }

        public ReportModel(int id, string name, string description)
        {
            Id = id;
            Name = name;
            Description = description;
        }

        public ReportModel(IDescriptiveEntity report)
        {
            Id = report.EntityId;
            Name = report.Name;
            Description = report.Description;
        }
    }

    public class ExecutedReportModel : ReportModel
    {
        public string Html { get; set; }
        public string Pdf { get; set; }

        /// <summary>
        /// Html is rendered during construction; Pdf is never set here and stays null unless
        /// assigned.
        /// </summary>
        public ExecutedReportModel(SubjectReportTemplate report)
            : base(report.SubjectReportTemplateId, report.DisplayName, report.Description)
        {
            // We always return the executable template, not the template for editing.
            Html = report.GetReport(report.ExecutableTemplate);
        }
    }
}

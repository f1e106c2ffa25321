/*
 * Gives clients a project's identity and display settings from either of two project types, the
 * ProjectValue aliased above or a business Project. Both constructors map the same ten fields the
 * same way, so a field added to one has to be added to the other, or the two sources will give
 * clients different models.
 */
using System;
using CymeVik.Business.Projects;
using ProjectValue = CymeVik.Core.Value.ProjectValue;

namespace CymeVik.Web.Services.Models
{
    /// <summary>
    /// A project's identity and the settings a client needs to show it.
    /// </summary>
    public class ProjectModel
    {
        public int Id { get; set; }
        public int CustomerId { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string NameForSubjectDataEntry { get; set; }
        public bool ShowSubjectName { get; set; }
        public bool AnonymousDataEntry { get; set; }
        public bool Registration { get; set; }
        /// <summary>
        /// Null start or end dates stay null.
        /// </summary>
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }

        public ProjectModel()
        {
        }

        public ProjectModel(ProjectValue project)
        {
            Id = project.ProjectId;
            CustomerId = project.CustomerId;
            Code = project.Code;
            // The source's ProjectName becomes Name and IsSubjectNameShown becomes
            // ShowSubjectName; clients see the shorter names.
            Name = project.ProjectName;
            NameForSubjectDataEntry = project.NameForSubjectDataEntry;
            ShowSubjectName = project.IsSubjectNameShown;
            AnonymousDataEntry = project.AnonymousDataEntry;
            Registration = project.Registration;
            StartDate = project.StartDate;
            EndDate = project.EndDate;
        }

        public ProjectModel(Project project)
        {
            Id = project.ProjectId;
            CustomerId = project.CustomerId;
            Code = project.Code;
            Name = project.ProjectName;
            NameForSubjectDataEntry = project.NameForSubjectDataEntry;
            ShowSubjectName = project.IsSubjectNameShown;
            AnonymousDataEntry = project.AnonymousDataEntry;
            Registration = project.Registration;
            StartDate = project.StartDate;
            EndDate = project.EndDate;
        }
    }
}

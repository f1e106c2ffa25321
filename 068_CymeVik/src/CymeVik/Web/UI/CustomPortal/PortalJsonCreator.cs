/*
 * Turns portal data into JSON strings for client pages. It maps business objects onto flat
 * transfer classes and passes them to JsonUtilsOld.CreateJsonNew. One overload serializes an
 * encounter schedule as a list of JsonEncounter, each carrying its reports and variable groups.
 * The other returns a JsonUser or, when a subject is given, a JsonSubject that extends it with the
 * subject's reference, project reports and project variable groups. The classes are copied from
 * their sources in their constructors; JsonEncounter additionally calls the report service itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Portals;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Business.Security;
using CymeVik.Business.Studies;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.UserNS;
using CymeVik.Web.UI.Controllers;
using CymeVik.Web.UI.Core.StateContracts;
using CymeVik.Web.UI.CustomReports;
using CymeVik.Web.UI.SubjectVariables;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.UI.CustomPortal
{
    public class PortalJsonCreator
    {

        public static string Serialize(EncounterSchedule encounterSchedule)
        {
            // Only the schedule's follow-up encounters are serialized. Other encounters in the
            // collection are left out.
            var intervalEncounters = encounterSchedule.IntervalEncounterCollection.FollowUpEncounters;
            var jsonEncounters = intervalEncounters.Select(encounter => new JsonEncounter(encounter)).ToList();
            return JsonUtilsOld.CreateJsonNew(jsonEncounters);
        }

        /// <summary>
        /// When subject is null, projectVariableGroups and projectReports are ignored and only the
        /// user's own fields are written.
        /// </summary>
        public static string Serialize(User user, Subject subject, List<SubjectVariableGroupSummary> projectVariableGroups, List<IDescriptiveEntity> projectReports)
        {
            if (subject == null)
            {
                return JsonUtilsOld.CreateJsonNew(new JsonUser(user));
            }
            return JsonUtilsOld.CreateJsonNew(new JsonSubject(user, subject, projectVariableGroups, projectReports));
        }

        public class JsonEncounter
        {
            public int IntervalId { get; set; }
            public int? EncounterId { get; set; }
            public string Name { get; set; }
            public DataCompletionStatus DataCompletionStatus { get; set; }
            public DateTime? EncounterDate { get; set; }
            /// <summary>
            /// Unlike EncounterDate, this is never null; it comes from the encounter's expected
            /// date range.
            /// </summary>
            public DateTime DueDate { get; set; }
            public DateTime? LastEditTime { get; set; }
            public bool Creatable { get; set; }
            public bool Editable { get; set; }
            public bool Viewable { get; set; }
            public List<JsonReport> Reports { get; set; }

            public List<JsonVariableGroup> VariableGroups { get; set; }

            /// <summary>
            /// Builds one encounter record. Because the reports are fetched here, serializing a
            /// schedule with 10 follow-ups makes 10 calls to the report service.
            /// </summary>
            public JsonEncounter(IntervalEncounter encounter)
            {
                IntervalId = encounter.IntervalId;
                EncounterId = encounter.EncounterId;
                Name = encounter.IntervalName;
                EncounterDate = encounter.EncounterDate;
                DueDate = encounter.ExpectedDateRange.DueDate;
                LastEditTime = encounter.LastAllowableSubjectEditTime;
                DataCompletionStatus = encounter.DataCompletionStatus;
                Creatable = encounter.Creatable;
                Editable = encounter.Editable;
                Viewable = encounter.Viewable;
                // Reports are looked up by the encounter's project and interval, so encounters in
                // the same interval get the same report list.
                var reports = ServiceLocator<IReportServices>.Instance.GetIntervalReports(encounter.ProjectId, encounter.IntervalId, true);
                Reports = new List<JsonReport>();
                foreach (var report in reports)
                {
                    Reports.Add(new JsonReport(report));
                }

                VariableGroups = new List<JsonVariableGroup>();
                foreach (var g in encounter.IntervalVariableGroups)
                {
                    VariableGroups.Add(new JsonVariableGroup(g));
                }
            }
        }

        public class JsonReport
        {
            public int ReportId { get; set; }
            public string Name { get; set; }
            public JsonReport(IDescriptiveEntity report)
            {
                ReportId = report.EntityId;
                Name = report.Name;
            }
        }

        public class JsonSubject : JsonUser
        {
            public string ReferenceId { get; set; }
            public string ProjectId { get; set; }
            public string RandomizationId { get; set; }
            public int? SubjectId { get; set; }
            /// <summary>
            /// Hides JsonUser.Reports with a second property of the same name. The base constructor
            /// sets the hidden one to an empty list, and this one holds the project reports.
            /// </summary>
            public new List<JsonReport> Reports { get; set; }
            public List<JsonVariableGroup> ProjectVariableGroups { get; set; }
            public JsonSubject(User user, Subject subject, List<SubjectVariableGroupSummary> projectVariableGroups, List<IDescriptiveEntity> projectReports)
                : base(user)
            {
                // SubjectId and ReferenceId are copied from the subject, while the user fields
                // come from the base constructor.
                SubjectId = subject.SubjectId;
                ReferenceId = subject.ReferenceId;
                Reports = new List<JsonReport>();
                foreach (var report in projectReports)
                {
                    Reports.Add(new JsonReport(report));
                }
                ProjectVariableGroups = new List<JsonVariableGroup>();
                foreach (var g in projectVariableGroups)
                {
                    ProjectVariableGroups.Add(new JsonVariableGroup(g));
                }
            }
        }

        public class JsonUser
        {
            public int UserId { get; set; }
            public string Username { get; set; }
            public string EmailAddress { get; set; }
            public string FirstName { get; set; }
            public string MiddleInitial { get; set; }
            public string LastName { get; set; }
            /// <summary>
            /// Always an empty list for a plain user. Reports are only filled in by JsonSubject
            /// through its own hiding property.
            /// </summary>
            public List<JsonReport> Reports { get; set; }
            public JsonUser(User user)
            {
                UserId = user.UserId;
                Username = user.Username;
                EmailAddress = user.EmailAddress;
                FirstName = user.FirstName;
                MiddleInitial = user.MiddleInitial;
                LastName = user.LastName;
                Reports = new List<JsonReport>();
            }
        }

        public class JsonVariableGroup
        {
            public int VariableGroupId { get; set; }
            /// <summary>
            /// Set to the same number as VariableGroupId, so clients can read the id under either
            /// name.
            /// </summary>
            public int VariableGroupIdNumber { get; set; }
            public string Name { get; set; }
            /// <summary>
            /// Passed through from the summary's completion percentage and may be null.
            /// </summary>
            public double? PercentComplete { get; set; }
            public JsonVariableGroup(SubjectVariableGroupSummary variableGroup)
            {
                VariableGroupId = variableGroup.VariableGroupId;
                VariableGroupIdNumber = VariableGroupId;
                Name = variableGroup.VariableGroupName;
                PercentComplete = variableGroup.CompletionPercentage;
            }
        }
    }
}

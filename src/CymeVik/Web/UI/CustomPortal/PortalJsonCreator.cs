/*
 * Turns portal users, subjects and encounter schedules into plain nested DTO classes and passes
 * them to Utils.JsonUtilsOld.CreateJsonNew to produce JSON strings. The two static Serialize
 * overloads are the entry points: one maps a schedule's follow-up encounters to JsonEncounter
 * objects, and the other emits either a bare JsonUser or a JsonSubject depending on whether a
 * subject is supplied. Each DTO copies its values in its constructor, and JsonReport and
 * JsonVariableGroup are the leaf shapes reused by the subject and encounter objects. JsonEncounter
 * is the only DTO that calls a service, fetching interval reports through the service locator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime;
using System.Web;
using CymeVik.Business.Security;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Business.Portals;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Services;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.Variables;
using CymeVik.Business.Services.Locator;

namespace CymeVik.Web.UI.CustomPortal
{
    /// <summary>
    /// Creates and serializes properties for Json through the JsonUtilsOld.CreateJsonNew method.
    /// 
    /// All functions assume that the subject has access to the project/portal and does not do extra data qualification.
    /// </summary>
    public class PortalJsonCreator
    {
        /// <summary>
        /// Account fields copied from a User; Reports starts as an empty list and is not filled
        /// here.
        /// </summary>
        public class JsonUser
        {
            public int UserId { get; set; }
            public string Username { get; set; }
            public string EmailAddress { get; set; }
            public string FirstName { get; set; }
            public string MiddleInitial { get; set; }
            public string LastName { get; set; }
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

        /// <summary>
        /// Adds subject identifiers to the user shape, plus the project-level reports and variable
        /// groups passed in.
        /// </summary>
        public class JsonSubject : JsonUser
        {
            public string ReferenceId { get; set; }
            public string ProjectId { get; set; }
            public string RandomizationId { get; set; }
            public int? SubjectId { get; set; }
            public List<JsonReport> Reports { get; set; }
            public List<JsonVariableGroup> ProjectVariableGroups { get; set; }

            /// <summary>
            /// Both list arguments are enumerated, so they must be non-null; empty lists give empty
            /// collections.
            /// </summary>
            public JsonSubject(User user, Subject subject, List<SubjectVariableGroupSummary> projectVariableGroups, List<IDescriptiveEntity> projectReports)
                : base(user)
            {
                SubjectId = subject.SubjectId;
                ReferenceId = subject.ReferenceId;
                
                // This Reports is the one declared on JsonSubject, not the base list created by
                // JsonUser's constructor.
                Reports = new List<JsonReport>();
                foreach (var projectReport in projectReports)
                    Reports.Add(new JsonReport(projectReport));

                ProjectVariableGroups = new List<JsonVariableGroup>();
                foreach (var projectVariableGroup in projectVariableGroups)
                    ProjectVariableGroups.Add(new JsonVariableGroup(projectVariableGroup));
            }
        }

        /// <summary>
        /// One interval entry of a subject's schedule; EncounterId and EncounterDate are nullable,
        /// and DueDate comes from the expected date range.
        /// </summary>
        public class JsonEncounter
        {
            public int IntervalId { get; set; }
            public int? EncounterId { get; set; }
            public string Name { get; set; }
            public DataCompletionStatus DataCompletionStatus { get; set; }
            public DateTime? EncounterDate { get; set; }
            public DateTime DueDate { get; set; }
            public DateTime? LastEditTime { get; set; }
            public bool Creatable { get; set; }
            public bool Editable { get; set; }
            public bool Viewable { get; set; }
            public List<JsonReport> Reports { get; set; }
            public List<JsonVariableGroup> VariableGroups { get; set; }

            /// <summary>
            /// Copies the schedule data and the subject's create, edit and view flags, then builds
            /// the report and variable group lists.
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
                Creatable = encounter.SubjectCreatable;
                Editable = encounter.SubjectEditable;
                Viewable = encounter.SubjectViewable;
                // One service call is made per encounter, so serializing a schedule with N
                // follow-up encounters makes N report lookups.
                var encounterReports = ServiceLocator<IReportServices>.Instance.GetIntervalReports(encounter.ProjectId, encounter.IntervalId, true);
                this.Reports = new List<JsonReport>();
                foreach (var encounterReport in encounterReports)
                {
                    this.Reports.Add(new JsonReport(encounterReport));
                }
                VariableGroups = new List<JsonVariableGroup>();
                foreach (var encounterVariableGroup in encounter.IntervalVariableGroups)
                {
                    VariableGroups.Add(new JsonVariableGroup(encounterVariableGroup));
                }
            }
        }

        /// <summary>
        /// Minimal report shape: the entity id and its display name.
        /// </summary>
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

        public class JsonVariableGroup
        {
            public int VariableGroupId { get; set; }
            public int VariableGroupIdNumber { get; set; }
            public string Name { get; set; }
            /// <summary>
            /// Nullable, copied straight from CompletionPercentage.
            /// </summary>
            public double? PercentComplete { get; set; }

            public JsonVariableGroup(SubjectVariableGroupSummary variableGroup)
            {
                VariableGroupId = variableGroup.VariableGroupId;
                // Holds the same value as VariableGroupId.
                VariableGroupIdNumber = VariableGroupId;
                Name = variableGroup.VariableGroupName;
                PercentComplete = variableGroup.CompletionPercentage;
            }
        }

        /// <summary>
        /// Only FollowUpEncounters are serialized; the list is materialized with ToList before it
        /// is passed to the JSON helper.
        /// </summary>
        public static string Serialize(EncounterSchedule encounterSchedule)     
        {
            return Utils.JsonUtilsOld.CreateJsonNew(encounterSchedule.IntervalEncounterCollection.FollowUpEncounters.Select(encounter => new JsonEncounter(encounter)).ToList());
        }
        
        public static string Serialize(User user, Subject subject, List<SubjectVariableGroupSummary> projectVariableGroups, List<IDescriptiveEntity> projectReports)
        {
            // Without a subject only the user's account fields are emitted, and the variable group
            // and report arguments are ignored.
            if(subject == null)
            {
                return Utils.JsonUtilsOld.CreateJsonNew(new JsonUser(user));
            }
            return Utils.JsonUtilsOld.CreateJsonNew(new JsonSubject(user, subject, projectVariableGroups, projectReports));
        }
    }
}

/*
 * Reads and writes the built-in system variables of a subject and, when given, of an encounter.
 * Each variable id is matched against SystemVariableEnum values and mapped to a subject,
 * enrollment or encounter field. The constructor picks the mode. With a subject only, the provider
 * is read-only; with sites, subject fields can be edited, including the site by name; with an
 * encounter, only the encounter date can be edited. Reads return strings, with empty strings for
 * missing treatment groups or dates, and unknown ids or fields the mode cannot edit throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Xsd;
using CymeVik.Business.Variables.ValueProcessor;

namespace App_Code
{
    public class SystemVariablePanelValueProvider : IVariablePanelValueProvider
    {
        public SystemVariablePanelValueProvider(Subject subject)
        {
            Subject = subject;
            // With neither sites nor an encounter nothing may be written, so SetVariableValue
            // ignores every call.
            CanSetValues = false;
        }

        /// <summary>
        /// Sites is the list that site names are resolved against when SiteName is set; Encounter
        /// stays null, so writes take the subject branch.
        /// </summary>
        public SystemVariablePanelValueProvider(Subject subject, IList<UserRoleProjectSiteDataSet.UserRoleProjectSiteRow> sites)
        {
            Subject = subject;
            Sites = sites;
            CanSetValues = true;
        }

        /// <summary>
        /// With an encounter, writes go to the encounter branch, where only the encounter date can
        /// change; Sites stays null.
        /// </summary>
        public SystemVariablePanelValueProvider(Subject subject, Encounter encounter)
        {
            Subject = subject;
            Encounter = encounter;
            CanSetValues = true;
        }

        private Subject Subject { get; set; }

        private Encounter Encounter { get; set; }

        private IList<UserRoleProjectSiteDataSet.UserRoleProjectSiteRow> Sites { get; set; }

        private bool CanSetValues { get; set; }

        #region IVariablePanelValueProvider Members

        /// <summary>
        /// Returns each value as display text; dates use ToShortDateString, so their format follows
        /// the current culture. Encounter date and interval name read Encounter, which only the
        /// encounter constructor sets.
        /// </summary>
        public string GetVariableValue(int variableId, VariableType variableType)
        {
            if (variableId == SystemVariableEnum.ReferenceId.IntValue)
            {
                return Subject.ReferenceId;
            }
            if (variableId == SystemVariableEnum.ProjectSpecificId.IntValue)
            {
                return Subject.Enrollment.ProjectSubject.ProjectSpecificId;
            }
            if (variableId == SystemVariableEnum.SiteName.IntValue)
            {
                return Subject.Enrollment.ProjectSubject.SiteName;
            }
            if (variableId == SystemVariableEnum.FirstName.IntValue)
            {
                return Subject.FirstName;
            }
            if (variableId == SystemVariableEnum.MiddleInitial.IntValue)
            {
                return Subject.MiddleInitial;
            }
            if (variableId == SystemVariableEnum.LastName.IntValue)
            {
                return Subject.LastName;
            }
            if (variableId == SystemVariableEnum.TreatmentCode.IntValue)
            {
                // A subject without a treatment group yields an empty string rather than a code.
                if (Subject.Enrollment.ProjectSubject.TreatmentGroup != null)
                {
                    return Subject.Enrollment.ProjectSubject.TreatmentGroup.TreatmentCode;
                }
                else
                {
                    return "";
                }
            }
            if (variableId == SystemVariableEnum.ScreeningDate.IntValue)
            {
                if (Subject.Enrollment.ProjectSubject.ScreeningDate.HasValue)
                {
                    return Subject.Enrollment.ProjectSubject.ScreeningDate.Value.ToShortDateString();
                }
                else
                {
                    return "";
                }
            }
            if (variableId == SystemVariableEnum.EnrollmentDate.IntValue)
            {
                if (Subject.Enrollment.ProjectSubject.EnrollmentDate.HasValue)
                {
                    return Subject.Enrollment.ProjectSubject.EnrollmentDate.Value.ToShortDateString();
                }
                else
                {
                    return "";
                }
            }
            if (variableId == SystemVariableEnum.EncounterDate.IntValue)
            {
                return Encounter.EncounterDate.ToShortDateString();
            }

            if (variableId == SystemVariableEnum.IntervalName.IntValue)
            {
                return Encounter.IntervalName;
            }

            // Reached for any id not matched above.
            throw new Exception("Invalid variable id: " + variableId);
        }

        /// <summary>
        /// Calls on a read-only provider, or for the enrollment date, return without effect.
        /// Otherwise, whether Encounter is set decides between subject editing and encounter
        /// editing.
        /// </summary>
        public void SetVariableValue(int variableId, string variableValue)
        {
            if (!CanSetValues || variableId == SystemVariableEnum.EnrollmentDate.IntValue)
            {
                return;
            }
            // Subject editing: the reference id, project-specific id, site and name parts may be
            // set.
            if (Encounter == null)
            {
                if (variableId == SystemVariableEnum.ReferenceId.IntValue)
                {
                    Subject.ReferenceId = variableValue;
                    return;
                }
                if (variableId == SystemVariableEnum.ProjectSpecificId.IntValue)
                {
                    Subject.Enrollment.ProjectSubject.ProjectSpecificId = variableValue;
                    return;
                }
                if (variableId == SystemVariableEnum.SiteName.IntValue)
                {
                    // Finds the site by exact name. SingleOrDefault throws if two sites share the
                    // name, and a missing name throws below. The site is then set by its id
                    // together with the enrollment's project roles.
                    UserRoleProjectSiteDataSet.UserRoleProjectSiteRow siteRow = Sites.Where(s => s.SiteName == variableValue).SingleOrDefault();
                    if (siteRow == null)
                    {
                        throw new Exception("SiteName was not found: " + variableValue);
                    }
                    int siteId = siteRow.SiteId;
                    Subject.Enrollment.ProjectSubject.SetSiteId(siteId, Subject.Enrollment.ProjectRoles);
                    return;
                }
                if (variableId == SystemVariableEnum.FirstName.IntValue)
                {
                    Subject.FirstName = variableValue;
                    return;
                }
                if (variableId == SystemVariableEnum.MiddleInitial.IntValue)
                {
                    Subject.MiddleInitial = variableValue;
                    return;
                }
                if (variableId == SystemVariableEnum.LastName.IntValue)
                {
                    Subject.LastName = variableValue;
                    return;
                }
                // Looks the variable up only to put its export name in the error message.
                Variable variable = SystemVariableManager.GetVariable(variableId);
                throw new Exception("You cannot set values on variable: " + variable.DataExportName);
            }
            else
            {
                if (variableId == SystemVariableEnum.EncounterDate.IntValue)
                {
                    // Parses the text into the encounter date through DateUtils.Parse; other
                    // encounter fields, such as the interval name, can only be read.
                    Encounter.EncounterDate = DateUtils.Parse(variableValue);
                    return;
                }
                Variable variable = SystemVariableManager.GetVariable(variableId);
                throw new Exception("You cannot set values on variable: " + variable.DataExportName);
            }
        }

        #endregion
    }
}

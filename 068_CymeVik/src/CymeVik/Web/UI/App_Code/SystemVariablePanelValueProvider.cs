/*
 * Reads and writes a fixed set of system variables as strings, mapping each variable id to a field
 * on the subject, its enrollment or the encounter. The constructor used sets the mode. With only a
 * subject the provider is read-only. With a site list it can edit the subject's identity fields
 * and site. With an encounter it can edit only the encounter date. Reads turn missing optional
 * values into empty strings. Writes that are not allowed are either ignored silently or rejected
 * with an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Web.UI.Variables;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Variables;
using CymeVik.Data.Xsd;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.UI.App_Code
{
    public class SystemVariablePanelValueProvider : IVariablePanelValueProvider
    {
        #region Properties

        /// <summary>
        /// False only when the subject-only constructor was used; in that case every
        /// SetVariableValue call returns without a change.
        /// </summary>
        private bool CanSetValues { get; set; }
        /// <summary>
        /// Null unless the encounter constructor was used; SetVariableValue branches on it, and
        /// reading EncounterDate or IntervalName requires it.
        /// </summary>
        private Encounter Encounter { get; set; }
        /// <summary>
        /// Set only by the site-list constructor; used to turn a written site name into a site id.
        /// </summary>
        private IList<UserRoleProjectSiteDataSet.UserRoleProjectSiteRow> Sites { get; set; }
        private Subject Subject { get; set; }

        #endregion

        #region Constructors

        public SystemVariablePanelValueProvider(Subject subject)
        {
            this.Subject = subject;
            this.CanSetValues = false;
        }

        /// <summary>
        /// Editing mode for subject fields; Encounter stays null, which sends writes to the subject
        /// branch.
        /// </summary>
        public SystemVariablePanelValueProvider(Subject subject, IList<UserRoleProjectSiteDataSet.UserRoleProjectSiteRow> sites)
        {
            this.Subject = subject;
            this.Sites = sites;
            this.CanSetValues = true;
        }

        /// <summary>
        /// Editing mode for the encounter; every write except EncounterDate or EnrollmentDate
        /// throws.
        /// </summary>
        public SystemVariablePanelValueProvider(Subject subject, Encounter encounter)
        {
            this.Subject = subject;
            this.Encounter = encounter;
            this.CanSetValues = true;
        }

        #endregion

        #region Methods

        #region IVariablePanelValueProvider implementation (GetVariableValue, SetVariableValue)

        /// <summary>
        /// Walks an if-chain over the known system variable ids; any id not in the chain throws.
        /// </summary>
        public string GetVariableValue(int variableId, VariableType variableType)
        {
            if (variableId == SystemVariableEnum.ReferenceId.IntValue)
            {
                return this.Subject.ReferenceId;
            }
            else if (variableId == SystemVariableEnum.ProjectSpecificId.IntValue)
            {
                return this.Subject.Enrollment.ProjectSubject.ProjectSpecificId;
            }
            else if (variableId == SystemVariableEnum.SiteName.IntValue)
            {
                return this.Subject.Enrollment.ProjectSubject.SiteName;
            }
            else if (variableId == SystemVariableEnum.FirstName.IntValue)
            {
                return this.Subject.FirstName;
            }
            else if (variableId == SystemVariableEnum.MiddleInitial.IntValue)
            {
                return this.Subject.MiddleInitial;
            }
            else if (variableId == SystemVariableEnum.LastName.IntValue)
            {
                return this.Subject.LastName;
            }
            else if (variableId == SystemVariableEnum.TreatmentCode.IntValue)
            {
                // A subject without a treatment group yields an empty string rather than a null.
                return (
                            this.Subject.Enrollment.ProjectSubject.TreatmentGroup != null
                            ? this.Subject.Enrollment.ProjectSubject.TreatmentGroup.TreatmentCode
                            : ""
                       );
            }
            else if (variableId == SystemVariableEnum.ScreeningDate.IntValue)
            {
                // Dates are formatted with ToShortDateString, so the text follows the current
                // thread culture.
                return (
                            this.Subject.Enrollment.ProjectSubject.ScreeningDate.HasValue
                            ? this.Subject.Enrollment.ProjectSubject.ScreeningDate.Value.ToShortDateString()
                            : ""
                       );
            }
            else if (variableId == SystemVariableEnum.EnrollmentDate.IntValue)
            {
                return (
                            this.Subject.Enrollment.ProjectSubject.EnrollmentDate.HasValue
                            ? this.Subject.Enrollment.ProjectSubject.EnrollmentDate.Value.ToShortDateString()
                            : ""
                       );
            }
            else if (variableId == SystemVariableEnum.EncounterDate.IntValue)
            {
                // Requires the encounter constructor; the other modes leave Encounter null.
                return this.Encounter.EncounterDate.ToShortDateString();
            }
            else if (variableId == SystemVariableEnum.IntervalName.IntValue)
            {
                return this.Encounter.IntervalName;
            }
            else
            {
                throw new Exception("Invalid variable id: " + variableId);
            }
        }

        public void SetVariableValue(int variableId, string variableValue)
        {
            // A read-only provider ignores writes instead of throwing.
            if (!this.CanSetValues)
            {
                return;
            }

            // EnrollmentDate writes are dropped in both editing modes, ahead of the mode check, so
            // they never throw.
            if (variableId == SystemVariableEnum.EnrollmentDate.IntValue)
            {
                return;
            }

            // A null Encounter at this point means the site-list constructor was used.
            if (this.Encounter == null)
            {
                if (variableId == SystemVariableEnum.ReferenceId.IntValue)
                {
                    this.Subject.ReferenceId = variableValue;
                }
                else if (variableId == SystemVariableEnum.ProjectSpecificId.IntValue)
                {
                    this.Subject.Enrollment.ProjectSubject.ProjectSpecificId = variableValue;
                }
                else if (variableId == SystemVariableEnum.SiteName.IntValue)
                {
                    // SingleOrDefault gives null when no site has this name and throws when two or
                    // more do.
                    UserRoleProjectSiteDataSet.UserRoleProjectSiteRow site = this.Sites.Where((UserRoleProjectSiteDataSet.UserRoleProjectSiteRow s) => s.SiteName == variableValue).SingleOrDefault();
                    if (site == null)
                    {
                        throw new Exception("SiteName was not found: " + variableValue);
                    }

                    int siteId = site.SiteId;
                    // The subject's site is changed by id, together with the enrollment's project
                    // roles, rather than by storing the name.
                    this.Subject.Enrollment.ProjectSubject.SetSiteId(siteId, this.Subject.Enrollment.ProjectRoles);
                }
                else if (variableId == SystemVariableEnum.FirstName.IntValue)
                {
                    this.Subject.FirstName = variableValue;
                }
                else if (variableId == SystemVariableEnum.MiddleInitial.IntValue)
                {
                    this.Subject.MiddleInitial = variableValue;
                }
                else if (variableId == SystemVariableEnum.LastName.IntValue)
                {
                    this.Subject.LastName = variableValue;
                }
                else
                {
                    // Readable-only ids, such as TreatmentCode, ScreeningDate or IntervalName, end
                    // up here and fail with the variable's export name.
                    Variable v = SystemVariableManager.GetVariable(variableId);
                    throw new Exception("You cannot set values on variable: " + v.DataExportName);
                }
            }
            else
            {
                // In encounter mode the subject's fields cannot be written, even ReferenceId or
                // names.
                if (variableId == SystemVariableEnum.EncounterDate.IntValue)
                {
                    this.Encounter.EncounterDate = DateUtils.Parse(variableValue);
                }
                else
                {
                    Variable v = SystemVariableManager.GetVariable(variableId);
                    throw new Exception("You cannot set values on variable: " + v.DataExportName);
                }
            }
        }

        #endregion

        #endregion
    }
}

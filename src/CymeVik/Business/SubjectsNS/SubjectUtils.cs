using CymeVik.Common.Core.Enums;
using CymeVik.Data.Xsd;
using System.Collections.Generic;
using System.Data;

namespace CymeVik.Business.SubjectsNS
{
    /// <summary>
    /// Convenience methods for working with subject-level objects.
    /// </summary>
    public static class SubjectUtils
    {
        /// <summary>
        /// The maximum enrollment is the minimum value of all.
        /// </summary>
        /// <param name="licenseMax">Max enrollment determined by license key.</param>
        /// <param name="projectMaxEnrollment">Max enrollment determined by project.</param>
        /// <param name="siteMaxEnrollment">Max enrollment determined by site.</param>
        /// <returns>The determined max enrollment and what determined it.</returns>
        public static MaxEnrollment DetermineMaxEnrollment(int licenseMax, int? projectMaxEnrollment, int? siteMaxEnrollment)
        {
            // No values from the other sources.  License key determines everything.
            if (!projectMaxEnrollment.HasValue && !siteMaxEnrollment.HasValue)
            {
                // With neither limit set, the license value is returned even if it is zero or
                // negative.
                return new MaxEnrollment(MaxEnrollment.MaxEnrollmentSource.LicenseKey, licenseMax);
            }

            // Second check to pass the resharper "possible nulls" analysis.
            var siteMax = siteMaxEnrollment ?? int.MaxValue;
            // Missing limits become int.MaxValue so they never win the comparisons below.
            var projectMax = projectMaxEnrollment ?? int.MaxValue;

            // Site max enrollment determines everything.
            if (siteMax <= licenseMax && siteMax <= projectMax)
            {
                // Site wins ties. Example: license 100, project 50, site 50 gives Site with 50.
                return new MaxEnrollment(MaxEnrollment.MaxEnrollmentSource.Site, siteMax);
            }

            // Project max enrollment determines everything.
            if (projectMax <= licenseMax && projectMax <= siteMax)
            {
                // Reached only when site is above project or license. Example: license 100,
                // project 40, site 60 gives Project with 40.
                return new MaxEnrollment(MaxEnrollment.MaxEnrollmentSource.Project, projectMax);
            }

            // Everything else is greater or equal to the license key max.
            return new MaxEnrollment(MaxEnrollment.MaxEnrollmentSource.LicenseKey, licenseMax);

        }

        /// <summary>
        /// Returns the ids of values in the given category that were added, changed or deleted
        /// since the last AcceptChanges.
        /// </summary>
        public static IList<int> GetModifiedVariableValues(VariableDataEntryDataSet dataSet,
            VariableGroupCategory category)
        {
            IList<int> ret = new List<int>();

            foreach (VariableDataEntryDataSet.VariableValueRow variableValue in dataSet.VariableValue)
            {
                // Added and modified rows are filtered on their current CategoryId.
                if (variableValue.RowState == DataRowState.Modified || variableValue.RowState == DataRowState.Added )
                {
                    if (variableValue.CategoryId != (int)category) continue;
                    ret.Add(variableValue.VariableId);
                }
                else if (variableValue.RowState == DataRowState.Deleted)
                {
                    // A deleted row throws if its current values are read, so its id and category
                    // come from the original version.
                    var variableId = (int) variableValue["VariableId", DataRowVersion.Original];
                    var origCatId = (int) variableValue["CategoryId", DataRowVersion.Original];
                    if (origCatId != (int)category)  continue;
                    ret.Add(variableId);
                }
            }

            // An id can appear more than once if the dataset holds several rows for the same
            // variable.
            return ret;
        }

    }

}

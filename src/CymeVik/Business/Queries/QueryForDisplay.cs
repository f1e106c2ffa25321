/*
 * Carries the values of one query for display, each taken from the matching constructor argument
 * and open to later change through public setters.
 */
using System;

namespace CymeVik.Business.Queries
{
    public sealed class QueryForDisplay
    {
        public int QueryId { get; set; }
        public string IntervalName { get; set; }
        public DateTime? EncounterDate { get; set; }
        public string Name { get; set; }
        public string MedicationName { get; set; }
        public string ProjectName { get; set; }
        public string ReferenceId { get; set; }
        public string VariableName { get; set; }

        /// <summary>
        /// Assigns each argument unchanged to the property of the same name, with no trimming, null
        /// check or change notification, unlike the persisted report rows.
        /// </summary>
        public QueryForDisplay(int queryId, string intervalName, DateTime? encounterDate, string name, string medicationName, string projectName, string referenceId, string variableName)
        {
            QueryId = queryId;
            IntervalName = intervalName;
            EncounterDate = encounterDate;
            Name = name;
            MedicationName = medicationName;
            ProjectName = projectName;
            ReferenceId = referenceId;
            VariableName = variableName;
        }
    }
}

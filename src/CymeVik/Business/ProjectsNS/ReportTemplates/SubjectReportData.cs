/*
 * Holds one subject's encounters, medications and subject-level report variables together as a
 * single unit. There are no setters, but the objects are kept exactly as passed in, so callers can
 * still change their contents.
 */
using System.Collections.Generic;

namespace CymeVik.Business.ProjectsNS.ReportTemplates
{
    public sealed class SubjectReportData
    {
        private readonly EncounterCollection _encounters;
        private readonly MedicationCollection _medications;
        private readonly IDictionary<int, ReportVariable> _reportVariables;

        public EncounterCollection Encounters
        {
            get { return _encounters; }
        }

        public MedicationCollection Medications
        {
            get { return _medications; }
        }

        public IDictionary<int, ReportVariable> ReportVariables
        {
            get { return _reportVariables; }
        }

        /// <summary>
        /// No argument is checked for null, and none is copied.
        /// </summary>
        public SubjectReportData(EncounterCollection encounters, MedicationCollection medications, IDictionary<int, ReportVariable> reportVariables)
        {
            _encounters = encounters;
            _medications = medications;
            _reportVariables = reportVariables;
        }
    }
}

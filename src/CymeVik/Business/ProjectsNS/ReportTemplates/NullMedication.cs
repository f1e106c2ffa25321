/*
 * Empty placeholder Medication that MedicationCollection returns for an index past the end. The
 * base constructor receives empty strings and MinValue markers, which Dose and DoseNTZ render as
 * "".
 */
using System;

namespace CymeVik.Business.ProjectsNS.ReportTemplates
{
    public class NullMedication : Medication
    {
        public NullMedication() : base
            (
            "",
            "",
            "",
            "",
            DateTime.MinValue,
            null,
            double.MinValue,
            "",
            int.MinValue,
            null,
            ""
            )
        {
        }

        /// <summary>
        /// Gets the times per day of these medications.
        /// <summary />
        public override object TimesPerDay
        {
            // int.MinValue widened to double is not double.MinValue, so the base check would not
            // blank this value.
            get { return ""; }
        }

        public override bool IsNull
        {
            get { return true; }
        }
    }
}

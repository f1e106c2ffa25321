/*
 * A Medication built from empty strings, SQL null dates and minimum numeric values, whose IsNull
 * is always true and whose TimesPerDay is an empty string.
 */
using System.Data.SqlTypes;

namespace CymeVik.Business.Projects.ReportTemplates
{
    public class NullMedication : Medication
    {
        public NullMedication() : base("", "", "", SqlDateTime.Null, 
            SqlDateTime.Null, decimal.MinValue, "", int.MinValue, SqlInt32.Null)
        {
            // intentionally empty
        }

        public override object TimesPerDay
        {
            get { return "";  }
        }

        public override bool IsNull
        {
            get
            {
                return true;
            }
        }
    }
}

/*
 * Orders two Medication objects by the property named in the constructor, for use with
 * ArrayList.Sort in MedicationCollection.Sort. Descending order is handled once, by swapping the
 * two operands before the switch, so each case only needs ascending logic. A field name that
 * matches no case makes every pair compare as equal, so the sort is left with no ordering to
 * apply.
 */
using System;
using System.Collections;

namespace CymeVik.Business.ProjectsNS.ReportTemplates
{
    public class MedicationCollectionComparer : IComparer
    {
        private readonly string _compareField;
        private readonly bool _isAscending;

        public MedicationCollectionComparer(string compareField, bool isAscending)
        {
            this._compareField = compareField;
            this._isAscending = isAscending;
        }

        public int Compare(object x, object y)
        {
            Medication m1 = (Medication) x;
            Medication m2 = (Medication) y;

            // Swapping x and y reverses the sign of every case below, so descending order needs no
            // separate comparisons.
            if (!this._isAscending)
            {
                var temp = m1;
                m1 = m2;
                m2 = temp;
            }

            switch (this._compareField)
            {
                // Field names are matched case-sensitively and exactly, so "tradename" falls
                // through to the default case.
                case "TradeName":
                {
                    return m1.TradeName.CompareTo(m2.TradeName);
                }

                case "GenericName":
                {
                    return m1.GenericName.CompareTo(m2.GenericName);
                }

                case "StartDate":
                {
                    return m1.StartDateDate.CompareTo(m2.StartDateDate);
                }

                case "EndDate":
                {
                    // A missing end date is treated as DateTime.MinValue, so in ascending order
                    // medications with no end date come before any dated ones.
                    var d1 = m1.EndDateDate == null ? DateTime.MinValue : m1.EndDateDate.Value;
                    var d2 = m2.EndDateDate == null ? DateTime.MinValue : m2.EndDateDate.Value;
                    return d1.CompareTo(d2);
                }

                case "Description":
                {
                    return m1.Description.CompareTo(m2.Description);
                }

                case "Dose":
                {
                    return m1.DoseValue.CompareTo(m2.DoseValue);
                }

                case "UnitOfMeasure":
                {
                    return m1.UnitOfMeasure.CompareTo(m2.UnitOfMeasure);
                }

                case "TimesPerDay":
                {
                    return m1.TimesPerDayValue.CompareTo(m2.TimesPerDayValue);
                }

                case "AdministrationRoute":
                {
                    // AdministrationRoute resolves the stored route id to its display name through
                    // the lazily loaded route list.
                    return m1.AdministrationRoute.CompareTo(m2.AdministrationRoute);
                }

                default:
                {
                    return 0;
                }
            }
        }
    }
}

using System;
using System.Collections;

namespace CymeVik.Business.ProjectsNS.ReportTemplates
{
    /// <summary>
    /// Orders encounters by one variable's value; the Sort of EncounterCollection uses it.
    /// </summary>
    public sealed class EncounterCollectionComparer : IComparer
    {
        private readonly bool _isAscending;
        private readonly int _variableId;

        public EncounterCollectionComparer(int variableId, bool isAscending)
        {
            this._isAscending = isAscending;
            this._variableId = variableId;
        }

        public int Compare(object x, object y)
        {
            var encounter1 = (Encounter) x;
            var encounter2 = (Encounter) y;

            ReportVariable v1;
            ReportVariable v2;

            // Get variables of encounters. Note this dictionary either
            // contains the variable, or it doesn't.  There is no in-between
            // situation, i.e. where the variable exists in a dictionary but
            // has been defined.

            encounter1.Variables.TryGetValue(this._variableId, out v1);
            encounter2.Variables.TryGetValue(this._variableId, out v2);

            // Two encounters that both lack the variable count as equal, so their relative order
            // is not defined.
            if (v1 == null && v2 == null)
            {
                // encounters differ only by date
                return 0;
            }

            if (this._isAscending)
            {
                // An encounter lacking the variable gives -1 whichever side it is on, so it is not
                // a consistent ordering. CompareTo receives null for the other side.
                return v1 != null ? v1.value.CompareTo(v2 == null ? null : v2.value) : -1;
            }
            else
            {
                return v2 != null ? v2.value.CompareTo(v1 == null ? null : v1.value) : -1;
            }
        }
    }
}

/*
 * Serves as a value key that identifies one exported data point by subject, variable and encounter
 * sequence. It supports dictionary and set lookups because equality and the hash both use all
 * three fields.
 */
using System;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.ImportExport.SubjectData.Export
{
    public class SubjectExportDataKey : IEquatable<SubjectExportDataKey>
    {
        public int SubjectId { get; private set; }
        public int VariableId { get; private set; }
        public int EncounterSequence { get; private set; }

        public SubjectExportDataKey(int subjectId, int variableId, int encounterSequence)
        {
            SubjectId = subjectId;
            VariableId = variableId;
            EncounterSequence = encounterSequence;
        }

        #region Equality and HashCode
        public bool Equals(SubjectExportDataKey other)
        {
            return other.SubjectId == SubjectId && other.VariableId == VariableId && other.EncounterSequence == EncounterSequence;
        }

        public override bool Equals(object obj)
        {
            return Equals((SubjectExportDataKey)obj);
        }

        /// <summary>
        /// Mixes in the fields with multiplier 37 and scales SubjectId by 523. For (1, 2, 3), the
        /// steps are 17*37+523=1152, then 1152*37+2=42626, then 42626*37+3=1577165.
        /// </summary>
        public override int GetHashCode()
        {
            int result = 17; // prime number
            result = 37 * result + SubjectId * 523;
            result = 37 * result + VariableId;
            result = 37 * result + EncounterSequence;

            return result;
        }

        public override string ToString()
        {
            return "SubjectId: " + SubjectId + "; VariableId: " + VariableId + "; EncounterSequence: " + EncounterSequence;
        }
        #endregion
    }

}

/*
 * Immutable key for one subject data value, identified by subject, variable and encounter.
 * Equality and hashing cover all three ids, so the key can look up values in the export
 * dictionary.
 */
using System;

namespace CymeVik.Business.ImportExport.SubjectData.Export
{
    public class SubjectExportDataKey : IEquatable<SubjectExportDataKey>
    {
        public int SubjectId { get; }
        public int VariableId { get; }
        public int EncounterSequence { get; }

        public SubjectExportDataKey(int subjectId, int variableId, int encounterSequence)
        {
            SubjectId = subjectId;
            VariableId = variableId;
            EncounterSequence = encounterSequence;
        }

        /// <summary>
        /// Two keys are equal only when all three ids match.
        /// </summary>
        public bool Equals(SubjectExportDataKey other)
        {
            return
                other.SubjectId == SubjectId &&
                other.VariableId == VariableId &&
                other.EncounterSequence == EncounterSequence;
        }

        public override bool Equals(object obj)
        {
            return Equals((SubjectExportDataKey)obj);
        }

        /// <summary>
        /// Uses unchecked int arithmetic, so large ids wrap around silently. For SubjectId 2,
        /// VariableId 3 and EncounterSequence 1: 37*17 + 1046 = 1675, then 37*1675 + 3 = 61978,
        /// then 37*61978 + 1 = 2293187.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 17;
            hash = 37 * hash + ((SubjectId) * 523);     //add extra dimention to subject id, as it will be greatest
            hash = 37 * hash + VariableId;
            hash = 37 * hash + EncounterSequence;
            return hash;
        }

        public override string ToString()
        {
            return $"SubjectId: {SubjectId}; VariableId: {VariableId}; EncounterSequence: {EncounterSequence}";
        }
    }
}

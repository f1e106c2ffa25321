/*
 * Maps GUIDs found in an imported file to the GUIDs to use on the target. A GUID not yet mapped
 * gets a fresh one on first lookup, which is then remembered, so repeated lookups of the same
 * source GUID give the same result.
 */
using System;
using System.Collections.Generic;

namespace CymeVik.Business.ImportExport.Raw
{
    public class GlobalIdMap
    {
        private readonly Dictionary<Guid, Guid> _guidReplacementMap = new Dictionary<Guid, Guid>();

        public void Add(Guid guidBeingImported, Guid guidOnTarget)
        {
            // Throws if guidBeingImported is already mapped, including when it was mapped by
            // GetReplacement.
            _guidReplacementMap.Add(guidBeingImported, guidOnTarget);
        }

        public void ChangeReplacementBasedOnCodeMatch(Guid key, Guid newReplacement)
        {
            // Overwrites an existing mapping, or adds one if the key is new.
            _guidReplacementMap[key] = newReplacement;
        }



        public Guid GetReplacement(Guid originalGuid)
        {
            Guid newReplacement;
            if (!_guidReplacementMap.TryGetValue(originalGuid, out newReplacement))
            {
                newReplacement = Guid.NewGuid();
                _guidReplacementMap.Add(originalGuid, newReplacement);               
            }

            return newReplacement;
        }

        /// <summary>
        /// This is a case-sensitive suffix test on the column name.
        /// </summary>
        public static bool IsGlobalIdColumn(string columnName)
        {
            return columnName.EndsWith("GlobalId");
        }
    }
}

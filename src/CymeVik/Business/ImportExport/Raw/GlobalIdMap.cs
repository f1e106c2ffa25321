/*
 * Translates GUIDs from imported data into GUIDs for the target database. An unknown GUID gets a
 * new GUID on its first lookup, and that same GUID is reused afterwards.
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
            // Throws if the imported GUID is already mapped, unlike the indexer used for
            // code-match overrides.
            _guidReplacementMap.Add(guidBeingImported, guidOnTarget);
        }

        public void ChangeReplacementBasedOnCodeMatch(Guid key, Guid newReplacement)
        {
            _guidReplacementMap[key] = newReplacement;
        }

        public Guid GetReplacement(Guid originalGuid)
        {
            Guid retVal;
            if (!_guidReplacementMap.TryGetValue(originalGuid, out retVal))
            {
                retVal = Guid.NewGuid();
                // Storing the new GUID makes every later reference to the same source id resolve
                // to the same target id.
                _guidReplacementMap.Add(originalGuid, retVal);
            }
            return retVal;
        }

        public static bool IsGlobalIdColumn(string columnName)
        {
            return columnName.EndsWith("GlobalId");
        }
    }
}

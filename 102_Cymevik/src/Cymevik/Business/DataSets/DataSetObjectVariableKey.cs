/*
 * Makes a data-set variable that serves only as a key: construction passes everything to the base
 * class, interval changes throw, and interval queries report none.
 */
using CymeVik.Common.Core.Enums;
using CymeVik.Business.DataSet;

namespace CymeVik.Business.DataSets
{
    internal sealed class DataSetObjectVariableKey : DataSetObjectVariable
    {
        public DataSetObjectVariableKey(int entityId, EntityType entityType, VariableGroupCategory category)
          : base(entityId, entityType, category)
        {
        }

        // A key holds no intervals: it only takes part in lookups and comparisons.
        public override void AddInterval(int intervalId, string intervalName)
        {
            throw new System.NotSupportedException();
        }

        public override void RemoveInterval(System.Data.SqlTypes.SqlInt32 intervalId)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Reads answer as for an empty variable rather than throwing, so read-only callers need no
        /// special case.
        /// </summary>
        public override bool DoesIntervalExist(int intervalId)
        {
            return false;
        }

        public override int IntervalCount()
        {
            return 0;
        }
    }
}

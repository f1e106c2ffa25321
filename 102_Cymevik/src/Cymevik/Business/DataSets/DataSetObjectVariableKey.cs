using CymeVik.Common.Core.Enums;
using CymeVik.Business.DataSet;

namespace CymeVik.Business.DataSets
{
    /// <summary>
    /// Marks a data set variable as a key variable; it adds nothing to the base behaviour.
    /// </summary>
    internal sealed class DataSetObjectVariableKey : DataSetObjectVariable
    {
        public DataSetObjectVariableKey(int entityId, EntityType entityType, VariableGroupCategory category)
          : base(entityId, entityType, category)
        {
        }
    }
}

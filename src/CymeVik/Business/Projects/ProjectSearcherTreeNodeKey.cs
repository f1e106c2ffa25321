/*
 * Identifies a searcher tree node by entity ID, entity type, variable group category and an
 * optional interval ID, and converts it to and from a semicolon-separated string. CreateDataKey
 * and ToString write the string and FromString parses it back. Equals and GetHashCode compare all
 * four fields, so keys work in hashed collections. Example: entity 12, type 3, category 1 and
 * interval 40 give "12;3;1;40", and without the interval the result is "12;3;1".
 */
using System;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Projects
{
    public class ProjectSearcherTreeNodeKey
    {
        private readonly VariableGroupCategory _category;
        private readonly int _entityId;
        private readonly DataSetExportableEntityType _entityType;
        private readonly int? _intervalId;

        public VariableGroupCategory Category
        {
            get
            {
                return this._category;
            }
        }

        public int EntityId
        {
            get
            {
                return this._entityId;
            }
        }

        public DataSetExportableEntityType EntityType
        {
            get
            {
                return this._entityType;
            }
        }

        public int? IntervalId
        {
            get
            {
                return this._intervalId;
            }
        }

        /// <summary>
        /// The interval segment is added only when present, so a key with three parts means there
        /// is no interval.
        /// </summary>
        public static string CreateDataKey(int entityId, DataSetExportableEntityType entitType, VariableGroupCategory category, int? intervalId)
        {
            string dataKey = entityId + ";" + (int)entitType + ";" + (int)category;
            if (intervalId.HasValue)
            {
                dataKey += ";" + intervalId;
            }
            return dataKey;
        }

        /// <summary>
        /// Fewer than three parts throws, a non-numeric part throws from int.Parse, and any parts
        /// after the fourth are ignored.
        /// </summary>
        public static ProjectSearcherTreeNodeKey FromString(string stringId)
        {
            var split = stringId.Split(';');

            if (split.Length < 3)
            {
                throw new Exception("Invalid ExportEntityNodeId: " + stringId);
            }

            var entityId = int.Parse(split[0]);
            var exportEntityType = (DataSetExportableEntityType)int.Parse(split[1]);
            var variableGroupType = (VariableGroupCategory)int.Parse(split[2]);
            int? intervalId = null;

            if (split.Length >= 4)
            {
                // The fourth part, when present, is converted through TypeConvert.ChangeType
                // instead of int.Parse.
                intervalId = TypeConvert.ChangeType<int>(split[3]);
            }

            return new ProjectSearcherTreeNodeKey(entityId, exportEntityType, variableGroupType, intervalId);
        }

        public ProjectSearcherTreeNodeKey(int entityId, DataSetExportableEntityType entityType, VariableGroupCategory category, int? intervalId)
        {
            this._entityId = entityId;
            this._entityType = entityType;
            this._category = category;
            this._intervalId = intervalId;
        }

        public override string ToString()
        {
            return CreateDataKey(this.EntityId, this.EntityType, this.Category, this._intervalId);
        }

        /// <summary>
        /// Two keys are equal when all four fields match, and two null interval IDs count as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var obj2 = (ProjectSearcherTreeNodeKey)obj;
            return this.EntityId == obj2.EntityId &&
                   this.EntityType == obj2.EntityType &&
                   this.Category == obj2.Category &&
                   this.IntervalId == obj2.IntervalId;
        }

        /// <summary>
        /// XORs the four field hashes, and a null IntervalId contributes 0.
        /// </summary>
        public override int GetHashCode()
        {
            return this.EntityId.GetHashCode() ^ this.EntityType.GetHashCode() ^ this.Category.GetHashCode() ^ this.IntervalId.GetHashCode();
        }
    }
}

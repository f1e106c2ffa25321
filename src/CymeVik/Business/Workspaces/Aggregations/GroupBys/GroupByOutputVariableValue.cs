/*
 * One output variable's value within a grouping. Its identity is the output variable's
 * DataSetOutputVariableId plus the numeric Value, which both equality and hashing use. Display
 * text, display order and the optional pick-list element, recoded value and site ids serve
 * presentation and sorting.
 */
using System;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Workspaces.Aggregations.GroupBys
{
    public sealed class GroupByOutputVariableValue : IEquatable<GroupByOutputVariableValue>
    {
        /// <summary>
        /// Builds a key-only value: display value, display order and the optional ids stay null, so
        /// ToString returns null.
        /// </summary>
        public static GroupByOutputVariableValue CreateForKey(ExecutableGroupByOutputVariable outputVariable, double? value)
        {
            return new GroupByOutputVariableValue(outputVariable, value);
        }

        public GroupByOutputVariableValue(ExecutableGroupByOutputVariable outputVariable, int? pickListElementId,
            int? recodedVariableValueId, int? siteId, double? value, string displayValue, long? displayOrder = null)
        {
            _outputVariable = outputVariable;
            _displayValue = displayValue;
            _pickListElementId = pickListElementId;
            _recodedVariableValueId = recodedVariableValueId;
            _siteId = siteId;
            _value = value;
            _displayOrder = displayOrder;
        }

        private GroupByOutputVariableValue(ExecutableGroupByOutputVariable outputVariable, double? value)
        {
            _outputVariable = outputVariable;
            _value = value;
        }

        public string DisplayValue
        {
            get { return _displayValue; }
        }

        public long? DisplayOrder
        {
            get { return _displayOrder; }
        }

        public ExecutableGroupByOutputVariable OutputVariable
        {
            get { return _outputVariable; }
        }

        public int? PickListElementId
        {
            get { return _pickListElementId; }
        }

        public int? RecodedVariableValueId
        {
            get { return _recodedVariableValueId; }
        }

        public int? SiteId
        {
            get { return _siteId; }
        }

        public double? Value
        {
            get { return _value; }
        }

        public override bool Equals(object obj)
        {
            // The argument is cast directly and must be a GroupByOutputVariableValue.
            return Equals((GroupByOutputVariableValue)obj);
        }

        public override int GetHashCode()
        {
            // Multiplies the output variable id by 100003 and adds the value's hash, or -1000 for
            // null: id 2 with a null value gives 200006 - 1000 = 199006. Both parts are the ones
            // Equals compares, so equal values hash alike.
            return 100003 * _outputVariable.DataSetOutputVariableId + (Value == null ? -1000 : Value.GetHashCode());
        }

        public override string ToString()
        {
            return DisplayValue;
        }

        #region IEquatable<GroupByOutputVariableValue> Members

        public bool Equals(GroupByOutputVariableValue other)
        {
            // Two null Values count as equal; display value, display order and the optional ids
            // are ignored.
            return OutputVariable.DataSetOutputVariableId == other.OutputVariable.DataSetOutputVariableId && Value == other.Value;
        }

        #endregion

        private readonly ExecutableGroupByOutputVariable _outputVariable;
        private readonly string _displayValue;
        private readonly long? _displayOrder;
        private readonly int? _pickListElementId;
        private readonly int? _recodedVariableValueId;
        private readonly int? _siteId;
        private readonly double? _value;
    }
}

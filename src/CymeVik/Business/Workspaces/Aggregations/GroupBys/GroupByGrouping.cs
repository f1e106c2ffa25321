/*
 * Key for one group of aggregated rows: an ordered list of group-by output variable values, at
 * most one per output variable, mirrored in a dictionary by DataSetOutputVariableId. Equality
 * compares values position by position. The hash starts at 17 and, for each value added, is
 * multiplied by 37 before that value's hash is added, so groupings with the same values in the
 * same order agree. A value of the Interval system variable also records its interval id, and any
 * null value sets HasNullValue.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Workspaces.Aggregations.GroupBys
{
    public sealed class GroupByGrouping : IEquatable<GroupByGrouping>
    {
        public GroupByGrouping()
        {
            _valueDictionary = new Dictionary<int, GroupByOutputVariableValue>();
            _valueList = new List<GroupByOutputVariableValue>();
            _subjectIds = new List<int>();
        }

        public int IntervalId
        {
            get { return _intervalId; }
        }

        /// <summary>
        /// Only ever set to true; groupings built from a subset of values recompute it through
        /// AddValue.
        /// </summary>
        public bool HasNullValue { get; private set; }

        public bool HasValues
        {
            get { return _valueList.Count > 0; }
        }

        public IDictionary<int, GroupByOutputVariableValue> ValueDictionary
        {
            get { return _valueDictionary; }
        }

        /// <summary>
        /// The setter replaces the list reference, while CreateCopy copies the list, so a copy's
        /// subject ids are independent.
        /// </summary>
        public List<int> SubjectIds
        {
            get { return _subjectIds; }
            set { _subjectIds = value; }
        }

        public IList<GroupByOutputVariableValue> Values
        {
            get { return _valueList; }
        }

        /// <summary>
        /// Each output variable may appear once: a second value with the same
        /// DataSetOutputVariableId makes the dictionary Add throw. Hash example: from 17, a value
        /// hashing to 5 gives 37*17+5 = 634, and one hashing to 2 then gives 37*634+2 = 23460;
        /// large results wrap in C#'s default unchecked arithmetic.
        /// </summary>
        public void AddValue(GroupByOutputVariableValue value)
        {
            if (value.Value == null)
            {
                HasNullValue = true;
            }
            _valueList.Add(value);
            _valueDictionary.Add(value.OutputVariable.DataSetOutputVariableId, value);
            _hashCode = 37*_hashCode + value.GetHashCode();
            SetIntervalIdIfOutputVariableIsInterval(value);
        }

        public void AddValues(IList<GroupByOutputVariableValue> values)
        {
            if (values.Count == 0)
            {
                return;
            }
            foreach (var v in values)
            {
                AddValue(v);
            }
        }

        /// <summary>
        /// Copies the dictionary, value list and subject id list into new containers, so later adds
        /// on either grouping do not affect the other; the value objects themselves are shared.
        /// </summary>
        public GroupByGrouping CreateCopy()
        {
            return new GroupByGrouping(_valueDictionary, _valueList, _subjectIds, _intervalId, _hashCode, HasNullValue);
        }

        /// <summary>
        /// Rebuilds through AddValue, so the hash, null flag and interval id come only from the
        /// kept values. The interval id goes back to -1 if the interval value is the one removed,
        /// and subject ids start empty.
        /// </summary>
        public GroupByGrouping GetGroupingWithoutOutputVariable(int outputVariableId)
        {
            var newGrouping = new GroupByGrouping();
            foreach (var value in Values)
            {
                if (value.OutputVariable.DataSetOutputVariableId != outputVariableId)
                {
                    newGrouping.AddValue(value);
                }
            }
            return newGrouping;
        }

        /// <summary>
        /// Inserts a value into the grouping at the specified index.
        /// </summary>
        public void InsertValue(int index, GroupByOutputVariableValue value)
        {
            if (value.Value == null)
            {
                HasNullValue = true;
            }
            // The hash is rebuilt over the list in position order, so it matches a grouping built
            // by appending the same values.
            _valueList.Insert(index, value);
            // The same one-value-per-output-variable rule as in AddValue applies here.
            _valueDictionary.Add(value.OutputVariable.DataSetOutputVariableId, value);
            _hashCode = 17;
            foreach (var listValue in _valueList)
            {
                _hashCode = 37*_hashCode + listValue.GetHashCode();
            }
            SetIntervalIdIfOutputVariableIsInterval(value);
        }

        public override bool Equals(object obj)
        {
            return Equals((GroupByGrouping)obj);
        }

        /// <summary>
        /// Returns a new grouping without the last value, e.g. [a, b, c] gives [a, b]. An empty
        /// grouping gives an empty one, and subject ids are not carried over.
        /// </summary>
        public GroupByGrouping Pop()
        {
            var newKey = new GroupByGrouping();
            for (int i = 0; i < Values.Count - 1; i++)
            {
                newKey.AddValue(Values[i]);
            }
            return newKey;
        }

        /// <summary>
        /// Prefix test by value equality: [a, b, c] starts with [a, b] but not with [b], and an
        /// empty grouping is a prefix of every grouping.
        /// </summary>
        public bool StartsWith(GroupByGrouping other)
        {
            if (_valueList.Count < other._valueList.Count)
            {
                return false;
            }

            for (int i = 0; i < other._valueList.Count; i++)
            {
                var myValue = _valueList[i];
                var otherValue = other._valueList[i];
                if (!myValue.Equals(otherValue))
                {
                    return false;
                }
            }

            return true;
        }

        #region IEquatable<GroupByGrouping> Members

        /// <summary>
        /// Order matters, so [a, b] and [b, a] differ; value equality looks only at the output
        /// variable id and the numeric Value.
        /// </summary>
        public bool Equals(GroupByGrouping other)
        {
            if (_valueList.Count != other._valueList.Count)
            {
                return false;
            }

            for (int i = 0; i < _valueList.Count; i++)
            {
                var myValue = _valueList[i];
                var otherValue = other._valueList[i];
                if (!myValue.Equals(otherValue))
                {
                    return false;
                }
            }

            return true;
        }

        public override int GetHashCode()
        {
            return _hashCode;
        }

        #endregion

        /// <summary>
        /// Prints each value as [display order]name=value, joined by " || ", e.g. "[1]Age=30 ||
        /// [2]Site=5"; a null value prints nothing after the equals sign.
        /// </summary>
        public override string ToString()
        {
            var builder = new StringBuilder();
            for (int i = 0; i < _valueList.Count; i++)
            {
                var key = _valueList[i];
                if (i != 0)
                {
                    builder.Append(" || ");
                }
                builder.Append("[").Append(key.OutputVariable.DisplayOrder).Append("]").Append(key.OutputVariable.DisplayName).Append("=").Append(key.Value);
            }
            return builder.ToString();
        }

        private GroupByGrouping(IDictionary<int, GroupByOutputVariableValue> valueDictionary, IList<GroupByOutputVariableValue> valueList, List<int> subjectIds,
            int? intervalId, int hashCode, bool hasNullValue)
        {
            _valueDictionary = new Dictionary<int, GroupByOutputVariableValue>(valueDictionary);
            _valueList = new List<GroupByOutputVariableValue>(valueList);
            _subjectIds = new List<int>(subjectIds);
            if (intervalId != null)
            {
                _intervalId = intervalId.Value;
            }
            _hashCode = hashCode;
            HasNullValue = hasNullValue;
        }

        /// <summary>
        /// Casts the numeric value to an int interval id, dropping any fraction. An Interval value
        /// must not be null, since reading Value.Value on a null throws InvalidOperationException.
        /// </summary>
        private void SetIntervalIdIfOutputVariableIsInterval(GroupByOutputVariableValue outputVariableValue)
        {
            var outputVariable = outputVariableValue.OutputVariable;
            if (outputVariable.EntityType == DataSetExportableEntityType.SystemVariable && outputVariable.EntityId == SystemVariableEnum.Interval.IntValue)
            {
                _intervalId = (int)outputVariableValue.Value.Value;
            }
        }

        private readonly IDictionary<int, GroupByOutputVariableValue> _valueDictionary;
        private readonly IList<GroupByOutputVariableValue> _valueList;
        /// <summary>
        /// Stays -1 until a value of the Interval system variable is added.
        /// </summary>
        private int _intervalId = -1;
        private int _hashCode = 17;
        private List<int> _subjectIds;
    }
}

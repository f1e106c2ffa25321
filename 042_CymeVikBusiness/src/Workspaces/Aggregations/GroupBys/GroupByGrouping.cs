/*
 * Represents one aggregation group as an ordered set of output-variable values, with the subject
 * ids that fall into it. Each value is stored both in a list, which keeps its position, and in a
 * dictionary keyed by DataSetOutputVariableId. The hash code is updated as values are added so a
 * grouping can be used as a dictionary key, and Equals compares the lists position by position.
 * CompareTo orders groupings numerically with null values last. A system Interval variable among
 * the values also sets IntervalId.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Workspaces.Aggregations.GroupBys
{
    public sealed class GroupByGrouping : IComparable<GroupByGrouping>, IEquatable<GroupByGrouping>
    {
        #region Class Level Variables

        /// <summary>
        /// The keys must be unique: adding a second value for the same output variable makes
        /// Dictionary.Add throw, after the list has already received that value.
        /// </summary>
        private readonly IDictionary<int, GroupByOutputVariableValue> _valueDictionary;
        private readonly IList<GroupByOutputVariableValue> _valueList;
        private List<int> _subjectIds;
        /// <summary>
        /// -1 means no interval value has been added yet.
        /// </summary>
        private int _intervalId = -1;
        /// <summary>
        /// Seed for the 17/37 polynomial hash. With one value of hash h the result is 37*17 + h =
        /// 629 + h. The arithmetic wraps on overflow in the default unchecked context.
        /// </summary>
        private int _hashCode = 17;

        #endregion

        public int IntervalId
        {
            get { return _intervalId; }
        }

        /// <summary>
        /// Becomes true once any value without a number is added and is never cleared afterwards.
        /// </summary>
        public bool HasNullValue { get; private set; }

        #region Builders

        public GroupByGrouping()
        {
            _valueDictionary = new Dictionary<int, GroupByOutputVariableValue>();
            _valueList = new List<GroupByOutputVariableValue>();
            _subjectIds = new List<int>();
        }

        public bool HasValues
        {
            get { return _valueList.Count > 0; }
        }

        /// <summary>
        /// SubjectIds do not take part in the hash, Equals or CompareTo.
        /// </summary>
        public List<int> SubjectIds
        {
            get { return _subjectIds; }
            set { _subjectIds = value; }
        }

        /// <summary>
        /// Modifying this dictionary, or the Values list, directly skips the hash, HasNullValue and
        /// IntervalId upkeep that AddValue does.
        /// </summary>
        public IDictionary<int, GroupByOutputVariableValue> ValueDictionary
        {
            get { return _valueDictionary; }
        }

        public IList<GroupByOutputVariableValue> Values
        {
            get { return _valueList; }
        }

        #endregion

        #region Methods

        public void AddValue(GroupByOutputVariableValue value)
        {
            if (!value.Value.HasValue)
            {
                HasNullValue = true;
            }

            _valueList.Add(value);
            _valueDictionary.Add(value.OutputVariable.DataSetOutputVariableId, value);
            // The hash depends on order, in line with the positional Equals; the same values added
            // in a different order usually hash differently.
            _hashCode = (37*_hashCode) + value.GetHashCode();

            SetIntervalIdIfOutputVariableIsInterval(value);
        }

        public void AddValues(IList<GroupByOutputVariableValue> values)
        {
            if (values.Count == 0)
            {
                return;
            }

            foreach (var groupByOutputVariableValue in values)
            {
                AddValue(groupByOutputVariableValue);
            }
        }

        public GroupByGrouping CreateCopy()
        {
            // The new grouping gets its own list, dictionary and subject-id list, but the value
            // objects in them are shared with this one. The hash and null flag are carried over
            // rather than recomputed.
            var newGroupByGrouping = new GroupByGrouping(_valueDictionary, _valueList, _subjectIds, _intervalId,
                                                         _hashCode, HasNullValue);
            return newGroupByGrouping;
        }

        /// <summary>
        /// Rebuilds through AddValue, so the hash, HasNullValue and IntervalId are recomputed.
        /// IntervalId goes back to -1 if the removed variable was the interval. SubjectIds are not
        /// carried over.
        /// </summary>
        public GroupByGrouping GetGroupingWithoutOutputVariable(int outputVariableId)
        {
            var groupByGrouping = new GroupByGrouping();

            foreach (var value in Values)
            {
                if (value.OutputVariable.DataSetOutputVariableId != outputVariableId)
                {
                    groupByGrouping.AddValue(value);
                }
            }

            return groupByGrouping;
        }

        public void InsertValue(int index, GroupByOutputVariableValue value)
        {
            if (!value.Value.HasValue)
            {
                HasNullValue = true;
            }

            _valueList.Insert(index, value);
            _valueDictionary.Add(value.OutputVariable.DataSetOutputVariableId, value);
            // The hash is rebuilt over the list in position order, so it matches a grouping built
            // by appending the same values.
            _hashCode = 17;
            foreach (var listValue in _valueList)
            {
                _hashCode = (37*_hashCode) + listValue.GetHashCode();
            }

            SetIntervalIdIfOutputVariableIsInterval(value);
        }

        /// <summary>
        /// Forwards to the typed overload, so both paths use the same positional comparison.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals((GroupByGrouping) obj);
        }

        /// <summary>
        /// Two groupings are equal when they hold the same number of values and each position
        /// matches; subject ids and interval id are ignored.
        /// </summary>
        public bool Equals(GroupByGrouping other)
        {
            var valueCount = _valueList.Count;

            if (valueCount != other._valueList.Count)
            {
                return false;
            }

            for (int i = 0; i < valueCount; i++)
            {
                var value1 = _valueList[i];
                var value2 = other._valueList[i];

                //This uses the overridden Equals in the GroupByOutputVariableValue to make sure it is the same OutputVariable and same Value
                if (!value1.Equals(value2))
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

        /// <summary>
        /// Compares value by value and stops at the first difference. For example, (1, 2) against
        /// (1, null) compares 2 with Double.MaxValue and returns -1. If one grouping is a prefix of
        /// the other, the shorter one sorts first: (1, 2, 3) against (1, 2) returns 1.
        /// </summary>
        public int CompareTo(GroupByGrouping otherGrouping)
        {
            for (int i = 0; i < Values.Count; i++)
            {
                if (i == otherGrouping.Values.Count)
                {
                    return 1; //Means that this grouping has more values, so it is "greater".
                }

                double thisValue, otherValue;

                thisValue = Values[i].Value != null ? Values[i].Value.Value : Double.MaxValue; //nulls are at the end
                otherValue = otherGrouping.Values[i].Value != null
                                 ? otherGrouping.Values[i].Value.Value
                                 : Double.MaxValue;

                //Returns early cause for the first set of values that have a difference it can quit.
                if (thisValue != otherValue)
                {
                    return thisValue.CompareTo(otherValue);
                }
            }

            if (Values.Count == otherGrouping.Values.Count)
            {
                return 0;
            }

            return -1; //meaning, otherGrouping was larger
        }

        public override string ToString()
        {
            // Output looks like "[order]Name=value || [order]Name=value"; a null value adds
            // nothing after the "=".
            var groupingString = new StringBuilder();

            for (int i = 0; i < _valueList.Count; i++)
            {
                var value = _valueList[i];
                if (i != 0)
                {
                    groupingString.Append(" || ");
                }

                groupingString.Append("[").Append(value.OutputVariable.DisplayOrder).Append("]");
                groupingString.Append(value.OutputVariable.DisplayName).Append("=");
                groupingString.Append(value.Value);
            }

            return groupingString.ToString();
        }

        #endregion

        /// <summary>
        /// Copies the collections and takes the hash and null flag as given rather than recomputing
        /// them.
        /// </summary>
        private GroupByGrouping(IDictionary<int, GroupByOutputVariableValue> valueDictionary,
                                IList<GroupByOutputVariableValue> valueList,
                                List<int> subjectIds, int? intervalId, int hashCode, bool hasNullValue)
        {
            _valueDictionary = new Dictionary<int, GroupByOutputVariableValue>(valueDictionary);
            _valueList = new List<GroupByOutputVariableValue>(valueList);
            _subjectIds = new List<int>(subjectIds);

            if (intervalId.HasValue)
            {
                // Callers pass _intervalId, which is always set, so -1 is copied over as well.
                _intervalId = intervalId.Value;
            }
            
            _hashCode = hashCode;
            HasNullValue = hasNullValue;
        }

        private void SetIntervalIdIfOutputVariableIsInterval(GroupByOutputVariableValue outputVariableValue)
        {
            var outputVariable = outputVariableValue.OutputVariable;
            // Only a system-calculated variable whose EntityId is the Interval system id sets the
            // interval. Its value must not be null, because Value.Value throws on null, and the
            // cast to int drops any fraction.
            if (outputVariable.EntityType == DataSetExportableEntityType.SystemCalculatedVariable &&
                outputVariable.EntityId == SystemVariableEnum.Interval.IntValue)
            {
                _intervalId = (int)outputVariableValue.Value.Value;
            }
        }
    }
}

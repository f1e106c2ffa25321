/*
 * Identifies an interval and variable group pair by value, so that instances work as keys in the
 * HashSet held by ExportMetaDataInitializationData.IntervalVariableGroups: two instances with
 * equal ids compare equal and hash alike.
 */
using System;

namespace CymeVik.Business.DataSets.Export
{
    public sealed class IntervalVariableGroupMetaData : IEquatable<IntervalVariableGroupMetaData>
    {
        private readonly int _intervalId;
        private readonly int _variableGroupId;

        public IntervalVariableGroupMetaData(int intervalId, int variableGroupId)
        {
            _intervalId = intervalId;
            _variableGroupId = variableGroupId;
        }

        public bool Equals(IntervalVariableGroupMetaData other)
        {
            return _intervalId == other._intervalId && _variableGroupId == other._variableGroupId;
        }

        public override bool Equals(Object otherObject)
        {
            return Equals((IntervalVariableGroupMetaData)otherObject);
        }

        public override int GetHashCode()
        {
            // Combines both ids: interval id 3 with variable group id 2 gives 3 + 37 * 2 = 77.
            return _intervalId + 37 * _variableGroupId;
        }
    }
}

/*
 * Value key made of an interval id and a variable group id. Equals and GetHashCode are both based
 * on the two ids, so hashed collections treat instances with the same pair as one entry.
 */
using System;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Entities;
using CymeVik.Business.Subjects;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.DataSets.Export
{
    public sealed class IntervalVariableGroupMetaData : IEquatable<IntervalVariableGroupMetaData>
    {
        private readonly int _intervalId;
        private readonly int _variableGroupId;

        public IntervalVariableGroupMetaData( int intervalId, int variableGroupId )
        {
            _intervalId = intervalId;
            _variableGroupId = variableGroupId;
        }

        public bool Equals( IntervalVariableGroupMetaData other )
        {
            // A null argument compares unequal, and the object overload reuses this check through
            // the as cast.
            return other != null && _intervalId == other._intervalId && _variableGroupId == other._variableGroupId;
        }

        public override bool Equals( object otherObject )
        {
            return Equals(otherObject as IntervalVariableGroupMetaData);
        }

        public override Int32 GetHashCode()
        {
            // Hash is intervalId + 37 * variableGroupId, so (2, 1) gives 39. Distinct pairs can
            // collide, such as (37, 0) and (0, 1), which both give 37; Equals still separates
            // them.
            return ( _intervalId + 37 * _variableGroupId );
        }
    }
}

/*
 * Records one change to a variable's value: when and by which user, the action text and index, a
 * pick-list value as text, and the new value as an untyped object.
 */
using CymeVik.Common.Core.Utils;
using System;

namespace CymeVik.Business.VariableGroups
{
    public class VariableValueRevision
    {
        public DateTime ActionDate { get; set; }
        public Int32 ActionIndex { get; set; }
        public String ActionTaken { get; set; }
        public Int32 UserId { get; set; }
        public String Username { get; set; }
        public String NewPickListValue { get; set; }
        public Int32 VariableId { get; set; }
        public Object NewValue { get; set; }
    }
}

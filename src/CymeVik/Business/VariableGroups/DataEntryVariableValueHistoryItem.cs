/*
 * Holds two plain data carriers that turn stored strings into typed values through
 * VariableType.ConvertToDataType. DataEntryVariableValueHistoryItem records one change to a
 * variable's value: who made it and when, the kind of change, and its prior and new values.
 * DisplayVariableValue holds one value of a variable or system variable for an encounter. Both
 * catch a conversion failure and rethrow it with the raw string, the variable id and the type in
 * the message, keeping the original error as the inner exception.
 */
using System;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.VariableGroups
{
    public class DataEntryVariableValueHistoryItem
    {
        public int ProjectId { get; set; }
        public int SubjectId { get; set; }
        public int? IntervalId { get; set; }
        public int? EncounterId { get; set; }
        public int UserId { get; set; }
        public string Username { get; set; }
        public int VariableId { get; set; }
        public ChangeAction Action { get; set; }
        public DateTime ActionDate { get; set; }
        public DateTime? EffectiveDateTime { get; set; }
        public string ChangeReason { get; set; }
        /// <summary>
        /// PriorValue and Value have private setters, so they can only be assigned through the two
        /// conversion methods below.
        /// </summary>
        public object PriorValue { get; private set; }
        public object Value { get; private set; }

        internal void SetValueFromString(string value, VariableType variableType)
        {
            try
            {
                // A null or empty string becomes a null Value without calling the conversion. Any
                // other string is converted by variableType. VariableId should be set before this
                // call, because the error message reads it.
                var dbValue = string.IsNullOrEmpty(value) ? null : variableType.ConvertToDataType(value);
                Value = dbValue;
            }
            catch (Exception ex)
            {
                // Wraps the failure in a general Exception and keeps the original as
                // InnerException. The message includes the raw text, for example "Could not
                // convert value (abc) for VariableId 12 to a ...".
                throw new Exception(string.Format("Could not convert value ({0}) for VariableId {1} to a {2}", value,
                    VariableId, variableType), ex);
            }
        }

        internal void SetPriorValueFromString(string value, VariableType variableType)
        {
            try
            {
                var dbValue = string.IsNullOrEmpty(value) ? null : variableType.ConvertToDataType(value);
                PriorValue = dbValue;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Could not convert value ({0}) for VariableId {1} to a {2}", value,
                    VariableId, variableType), ex);
            }
        }

        public override string ToString()
        {
            return string.Format("EncounterId: {0}, VariableId: {1}, Change: {2}, Value: {3}.", EncounterId, VariableId,
                Action, Value);
        }
    }


    public class DisplayVariableValue
    {
        /// <summary>
        /// The encounter, variable ids and type are fixed here. Value stays null until
        /// SetValueFromString is called.
        /// </summary>
        public DisplayVariableValue(int encounter, int? variableId, int? systemVariableId, VariableType variableType)
        {
            EncounterId = encounter;
            VariableId = variableId;
            SystemVariableId = systemVariableId;
            VariableType = variableType;
        }

        public int EncounterId { get; private set; }
        public object Value { get; private set; }
        public int? VariableId { get; private set; }
        public int? SystemVariableId { get; private set; }
        public VariableType VariableType { get; private set; }

        internal void SetValueFromString(string value, VariableType variableType)
        {
            try
            {
                // Unlike the history item, this passes null or empty strings to ConvertToDataType
                // instead of mapping them to null. The variableType argument is used for the
                // conversion, not the VariableType property.
                Value = variableType.ConvertToDataType(value);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Could not convert value ({0}) for VariableId {1} to a {2}", value,
                    VariableId ?? SystemVariableId, variableType), ex);
            }
        }

        public string ToStringValue()
        {
            // Casting Value to dynamic makes the ToStringValue overload be chosen at run time from
            // the actual type of the stored value.
            return VariableType.ToStringValue((dynamic)Value);
        }

        public override string ToString()
        {
            // The id shown is VariableId when present, otherwise SystemVariableId. For example,
            // VariableId null and SystemVariableId 7 gives "V: 7, ...".
            return string.Format("V: {0}, VariableType: {1}, Value: {2}", VariableId ?? SystemVariableId, VariableType,
                Value);
        }
    }

}

/*
 * Holds one entered value of a variable, as trimmed text plus an optional document, and tracks
 * whether it changed. Insert holds for a modified value that has no LastUpdateDate yet. Delete
 * holds for a modified value that already has one but is now empty. SetValueAndPersistenceAction
 * copies a new value in according to its type. Numbers within 0.0001 and equal parsed dates count
 * as unchanged, so they do not mark the value modified. Reset clears the flag.
 */
using CymeVik.Business.Documents;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using System;
using System.Globalization;

namespace CymeVik.Business.VariableGroups
{
    public class DataEntryVariableValue
    {
        #region Public Instance Constructors
        public DataEntryVariableValue()
        {
        }

        public DataEntryVariableValue(Int32 variableId, VariableType variableType)
        {
            VariableId = variableId;
            VariableType = variableType;
        }
	    #endregion

        #region Public Properties
        public Int32 CategoryId { get; set; }
        
        /// <summary>
        /// Assigning null over null is ignored. Any other assignment sets Modified, even when the
        /// same instance is assigned again. It also copies this value's VariableId onto the
        /// document; later changes to VariableId are not copied.
        /// </summary>
        public DataEntryDocument Document
        {
            get
            {
                return _document;
            }
            set
            {
                if (_document == null && value == null)
                {
                    return;
                }
                Modified = true;
                _document = value;
                if (_document != null)
                {
                    _document.VariableId = VariableId;
                }
            }
        }

        /// <summary>
        /// Null or empty input becomes null, and other text is trimmed before comparing. So ' 5 '
        /// is stored as '5', and whitespace-only text ends up as an empty string rather than null.
        /// </summary>
        public String Value
        {
            get
            {
                return _value;
            }
            set
            {
                value = String.IsNullOrEmpty(value) ? null : value.Trim();
                if (_value != value)
                {
                    Modified = true;
                    _value = value;
                }
            }
        }
        
        public VariableType VariableType { get; set; }

        public Int32 VariableId { get; set; }
        public Int32 VariableGroupId { get; set; }
        public DateTime LastUpdateDate { get; set; }

        /// <summary>
        /// Defaults to true for every new value.
        /// </summary>
        public Boolean Collected { get; set; } = true;
        #endregion

        #region Public Methods
        public DataEntryVariableValue Reset()
        {
            Modified = false;
            return this;
        }
        #endregion

        #region Internal Properties
        /// <summary>
        /// Example: a stored value, with LastUpdateDate set, is cleared to empty and becomes
        /// Modified. Delete is then true and Insert false.
        /// </summary>
        internal Boolean Delete
        {
            get
            {
                return ((Modified && LastUpdateDate != default(DateTime)) && (String.IsNullOrEmpty(Value)));
            }
        }

        /// <summary>
        /// Insert and Delete never hold together: Insert needs the default LastUpdateDate and
        /// Delete a non-default one.
        /// </summary>
        internal Boolean Insert
        {
            get
            {
                return Modified && LastUpdateDate == default(DateTime);
            }
        }

        /// <summary>
        /// Only this class sets the flag, through the setters, SetValueAndPersistenceAction and
        /// Reset.
        /// </summary>
        internal Boolean Modified { get; private set; }
        #endregion

        #region Internal Methods
        /// <summary>
        /// Writes _value directly, skipping the trimming in the Value setter. An empty or missing
        /// new value clears a non-empty current value and is ignored otherwise.
        /// </summary>
        internal void SetValueAndPersistenceAction(DataEntryVariableValue newVariableValue)
        {
            if (newVariableValue == null || string.IsNullOrEmpty(newVariableValue.Value))
            {
                if (string.IsNullOrEmpty(Value))
                {
                    return;
                }

                Modified = true;
                _value = null;
            }
            else
            {
                if (VariableType == null)
                {
                    throw new Exception("Variable Type is null in variable value object with VariableId: " + VariableId);
                }

                // Value does not need updating if new values are the same as existing values.

                if (VariableType.HasNumericValue())
                {
                    // Both sides parse with the invariant culture, and Double.Parse throws
                    // FormatException on text that is not a number. Example: current '1.5' and new
                    // '1.50004' differ by 0.00004, so nothing changes. A new '1.6' is stored as
                    // '1.6'.
                    var currentNumericValue = String.IsNullOrEmpty(Value) ? (Double?)null : Double.Parse(Value, NumberStyles.Float, CultureInfo.InvariantCulture);
                    var newNumericValue = Double.Parse(newVariableValue.Value, NumberStyles.Float, CultureInfo.InvariantCulture);

                    if (currentNumericValue == null || Math.Abs(currentNumericValue.Value - newNumericValue) > 0.0001)
                    {
                        Modified = true;
                        _value = newNumericValue.ToString(CultureInfo.InvariantCulture);
                    }
                }
                else if (VariableType == VariableType.Date)
                {
                    // Compares the results of DateUtils.ParseNeutralDate rather than the raw text.
                    // On a difference, the parsed new date is stored as its invariant-culture
                    // string.
                    var currentDateValue = DateUtils.ParseNeutralDate(Value);
                    var newDateValue = DateUtils.ParseNeutralDate(newVariableValue.Value);
                    if (currentDateValue != newDateValue)
                    {
                        Modified = true;
                        _value = newDateValue.ToString(CultureInfo.InvariantCulture);
                    }
                }
                else if (_value != newVariableValue.Value)
                {
                    // Reached for types other than numeric and date, when the raw strings differ
                    // exactly, case and whitespace included.
                    Modified = true;
                    _value = newVariableValue.Value;
                }
            }
        }
	    #endregion

        #region private
        private DataEntryDocument _document;
        private String _value;
        #endregion
    }
}

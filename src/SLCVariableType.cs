/*
 * Declares a serializable variable-type enum in the global namespace; no member uses 8, and none
 * is zero.
 */
using System;

[Serializable]
public enum SLCVariableType
{
    RadioButtonHorizontal = 1,
    RadioButtonVertical = 2,
    PickList = 3,
    Numeric = 4,
    Date = 5,
    Text = 6,
    Document = 7,
    NumericCalculation = 9,
    Memo = 10,
    Checkbox = 11
}

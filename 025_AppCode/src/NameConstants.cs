/*
 * Declares the medication entity groups, the input kinds for SLC variables, and a predicate
 * delegate that tests an entity by id, search type, group and an optional interval.
 */
using System;
using CymeVik.Common.Core.Enums;
using CymeVik.Business.Tasks;
using CymeVik.Business.Workspaces;
using CymeVik.Business.Workspaces.Details;

/// <summary>
/// default(MedicationEntityGroup) is 0, which matches no member here; None is -1.
/// </summary>
public enum MedicationEntityGroup
{
    None = -1,
    Dosage = 1,
    Exposure = 2,
}

[Serializable]
public enum SLCVariableType
{
    RadioButtonHorizontal = 1,
    RadioButtonVertical = 2,
    DropDownList = 3,
    Numeric = 4,
    Date = 5,
    Text = 6,
    Document = 7,
    NumericCalculation = 9,
    Memo = 10,
    Checkbox = 11
}

public delegate bool VariableFinderBoolDelegate(int entityId, VariableFinderSearchType searchType, MedicationEntityGroup entityGroup, int? intervalId);

public enum VariableFinderSearchType
{
    Medication = 1,
    MedicationGroup = 2,
    Variable = 3
}

namespace CymeVik.Common.Core.Enums
{
    public enum OutputVariableType
    {
        /// <summary>
        /// Calculated is 1 even though it is listed last; the numbering goes by value, not by the
        /// order written.
        /// </summary>
        Normal = 0,
        Recoded = 2,
        CalculatedVariableWithPickList = 3,
        NumericCalculationBased = 4,

        /// <summary>
        /// This maps to the Calculated Ordinal Output variable.
        /// </summary>
        Calculated = 1
    }
}

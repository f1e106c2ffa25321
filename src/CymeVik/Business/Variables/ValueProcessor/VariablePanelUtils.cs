
namespace CymeVik.Business.Variables.ValueProcessor
{
    public static class VariablePanelUtils
    {
        /// <summary>
        /// Insertion point for a variable's sequence number in user defined layout templates.
        /// </summary>
        public const string VariableSequenceNumberTag = "<VariableSequenceNumber>"; // Can't use "{}" because we're getting encoded.

        /// <summary>
        /// Returns the next running number: the input plus one when this variable shows a number,
        /// otherwise unchanged. For example 4 becomes 5 for a numbered variable and stays 4 for an
        /// unnumbered one.
        /// </summary>
        public static int GetSequenceNumber(IVariableGroupExt variableGroup, IVariableExt variable, int sequenceNumber)
        {
            if (variable.LayoutTemplateType == LayoutTemplateType.UserDefined)
            {
                // A user-defined template consumes a number only if it contains the tag; the group
                // and NotNumbered settings are ignored in this branch.
                if (variable.LayoutTemplate.IndexOf(VariableSequenceNumberTag) != -1)
                {
                    sequenceNumber++;  // Increment if the user defined layout template uses the tag.
                }
            }
            else
            {
                if (!variable.NotNumbered && variableGroup.DisplayVariableNumbers)
                {
                    sequenceNumber++;  // Increment it always, for the normal layout template types.
                }
            }
            return sequenceNumber;
        }
    }
}

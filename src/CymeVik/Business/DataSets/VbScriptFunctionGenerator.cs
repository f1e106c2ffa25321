/*
 * Builds the source of a VBScript function that recodes an input V1 into new values. Each element
 * of each recoded value becomes an If or ElseIf branch that assigns the value's member to the
 * function name. Numeric variables get inclusive range tests against begin and end values, and
 * other variables get an equality test against the pick-list element value. The chain ends with an
 * Else that returns V1 unchanged, and when no branch is produced the body is just that assignment.
 */
namespace CymeVik.Business.DataSets
{
    public class VbScriptFunctionGenerator
    {
        #region Entry point for generating VBScript functions

        /// <summary>
        /// For the name F and one numeric value with member 2 and range 1 to 5, the result reads
        /// Function F(), then If V1 &gt;= 1 AND V1 &lt;=5 Then F = 2, Else F = V1, End If, End
        /// Function, with CRLF line breaks and tab indentation.
        /// </summary>
        public static string GenerateRecodedVariableScript( string functionName, DataSetOutputVariableRecoded recodedVariable )
        {
            string functionScript = "Function " + functionName + "()\r\n";
            functionScript += CreateConditionalBlock( recodedVariable, functionName );
            functionScript += "\r\nEnd Function\r\n";
            return functionScript;
        }

        #endregion

        #region Functions returning if/elseif/else conditional blocks for different variable types

        private static string CreateConditionalBlock( DataSetOutputVariableRecoded recodedVariable, string functionName )
        {
            if ( recodedVariable.OutputVariable.RecodedVariableValueList.Count == 0 )
            {
                return functionName + " = V1";
            }

            string conditionalBlock = "";
            bool isFirstIf = true;
            foreach ( var recodedVariableValue in recodedVariable.OutputVariable.RecodedVariableValueList )
            {
                if ( recodedVariable.VariableType == CymeVik.Common.Core.Enums.VariableType.Numeric )
                {
                    conditionalBlock += CreateIdConditionalBlockForNumber( functionName, recodedVariableValue, isFirstIf );
                }
                else
                {
                    conditionalBlock += CreateIdConditionalBlockForPickList( functionName, recodedVariable, recodedVariableValue, isFirstIf );
                }
                // Stays true only while nothing has been emitted, so a value with no elements does
                // not use up the opening If, and the next branch still starts the chain.
                isFirstIf = isFirstIf && conditionalBlock.Length == 0;
            }

            // Every value had an empty element list, so no If exists and appending Else would
            // leave an unmatched block. The plain assignment is returned instead.
            if ( isFirstIf )
            {
                return functionName + " = V1";
            }

            conditionalBlock += "\r\n\tElse\r\n\t\t" + functionName + " = V1\r\n\tEnd If";

            return conditionalBlock;
        }

        private static string CreateIdConditionalBlockForPickList( string functionName, DataSetOutputVariableRecoded recodedVariable, RecodedVariableValue recodedVariableValue, bool isFirstIf )
        {
            string conditionalBlock = "";
            foreach ( var value in recodedVariableValue.RecodedVariableValueElementList )
            {
                var pickListElement = recodedVariable.GetPickListElement( value.VariablePickListElementId.Value );
                if ( isFirstIf )
                {
                    // The pick-list element value is inserted into the script text as is, and
                    // every element of the same recoded value maps to the same member.
                    conditionalBlock += "\r\n\tIf V1 = " + pickListElement.PickListElementValue + " Then" + "\r\n\t\t" + functionName + " = " + recodedVariableValue.RecodedVariableValueMember;
                }
                else
                {
                    conditionalBlock += "\r\n\tElseIf V1 = " + pickListElement.PickListElementValue + " Then" + "\r\n\t\t" + functionName + " = " + recodedVariableValue.RecodedVariableValueMember;
                }
                isFirstIf = false;
            }
            return conditionalBlock;
        }

        private static string CreateIdConditionalBlockForNumber( string functionName, RecodedVariableValue recodedVariableValue, bool isFirstIf )
        {
            string conditionalBlock = "";
            foreach ( var value in recodedVariableValue.RecodedVariableValueElementList )
            {
                if ( isFirstIf )
                {
                    // InvariantCulture keeps the decimal point fixed, so 2.5 is written as 2.5
                    // whatever the current culture. Both bounds are inclusive.
                    conditionalBlock += "\r\n\tIf V1 >= " + System.Convert.ToString( value.BeginValue, System.Globalization.CultureInfo.InvariantCulture ) + " AND V1 <=" + System.Convert.ToString( value.EndValue, System.Globalization.CultureInfo.InvariantCulture ) + " Then" + "\r\n\t\t" + functionName + " = " + recodedVariableValue.RecodedVariableValueMember;
                }
                else
                {
                    conditionalBlock += "\r\n\tElseIf V1 >= " + System.Convert.ToString( value.BeginValue, System.Globalization.CultureInfo.InvariantCulture ) + " AND V1 <=" + System.Convert.ToString( value.EndValue, System.Globalization.CultureInfo.InvariantCulture ) + " Then" + "\r\n\t\t" + functionName + " = " + recodedVariableValue.RecodedVariableValueMember;
                }
                isFirstIf = false;
            }
            return conditionalBlock;
        }

        /// <summary>
        /// Private, so the class is used only through its static method.
        /// </summary>
        private VbScriptFunctionGenerator()
        {
        }

        #endregion
    }
}

/*
 * Minimal contract for reading a variable's value as a string by ID and type, and for writing one.
 */
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.UI.Variables
{
    public interface IVariablePanelValueProvider
    {
        string GetVariableValue(int variableId, VariableType variableType);
        void SetVariableValue(int variableId, string variableValue);
    }
}

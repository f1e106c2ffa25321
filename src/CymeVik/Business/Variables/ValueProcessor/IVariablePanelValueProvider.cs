using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Variables.ValueProcessor
{
    /// <summary>
    /// Provides access to code protected by <see cref="CymeVik.Business.Variables.ValueProcessor.VariablePanelValueProvider"/>.
    /// </summary>
    public interface IVariablePanelValueProvider
    {
        /// <summary>
        /// Gets the value of a variable regardless of variable group hierarchy.
        /// </summary>
        string GetVariableValue(int variableId, VariableType variableType);

        /// <summary>
        /// Sets the value of a variable.
        /// </summary>
        void SetVariableValue(int variableId, string variableValue);
    }
}

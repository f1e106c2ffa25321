/// <summary>
/// VariableGroups_VariableExpressionTool class.
/// </summary>
/// <remarks>
/// Auto-generated class.
/// </remarks>
public partial class VariableGroups_VariableExpressionTool {
}

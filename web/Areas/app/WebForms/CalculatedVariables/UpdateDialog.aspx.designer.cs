public partial class CalculatedVariables_UpdateDialog
{
    protected global::RecodedVariables_Controls_Attributes Attributes;

    protected global::CalculatedVariables_Controls_PickLists PickListElements;

    protected global::Variables_Controls_Finder VariableFinder;

    protected global::CalculatedVariables_Controls_Expression Expression;
}

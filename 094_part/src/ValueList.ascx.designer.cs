public partial class RecodedVariables_Controls_ValueList {
    protected App_Code.RecodedVariableValueListView ValueListView;
}

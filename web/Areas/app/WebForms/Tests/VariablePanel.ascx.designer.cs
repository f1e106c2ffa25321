public partial class Tests_VariablePanel {
}

// Control fields of Tests_CustomRangeValidator, as the page designer declares them (the .designer.cs file is not in the first commit); types from their use in the code-behind.

public partial class Tests_CustomRangeValidator
{
    protected global::CymeVik.Web.UI.Controls.Validators.RangeValidator RangeValidator;
}

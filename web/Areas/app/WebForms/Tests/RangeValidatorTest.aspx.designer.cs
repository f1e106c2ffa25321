// Control fields of Tests_RangeValidatorTest, as the page designer declares them (the .designer.cs file is not in the first commit); types from their use in the code-behind.

public partial class Tests_RangeValidatorTest
{
    protected global::CymeVik.Web.UI.Controls.Validators.RangeValidator RangeValidator;
}

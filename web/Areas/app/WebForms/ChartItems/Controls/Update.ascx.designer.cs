// Control fields of ChartItems_Controls_Update, as the page designer declares them (the .designer.cs file is not in the first commit); types from their use in the code-behind.

public partial class ChartItems_Controls_Update
{
    protected global::ChartItems_Controls_Attributes Attributes;
}

// Control fields of Tasks_Update, as the page designer declares them (the .designer.cs file is not in the first commit); types from their use in the code-behind.

public partial class Tasks_Update
{
    protected global::Tasks_Controls_Attributes Attributes;
}

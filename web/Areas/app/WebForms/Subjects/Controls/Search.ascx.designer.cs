// Control fields of Subjects_Controls_Search, as the page designer declares them (the .designer.cs file is not in the first commit); types from their use in the code-behind.

public partial class Subjects_Controls_Search
{
    protected global::Subjects_Controls_List List;
    protected global::Subjects_Controls_Filter Filter;
}

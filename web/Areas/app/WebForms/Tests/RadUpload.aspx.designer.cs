// Control fields of Tests_RadUpload, as the page designer declares them (the .designer.cs file is not in the first commit); types from their use in the code-behind.

public partial class Tests_RadUpload
{
    protected global::Telerik.Web.UI.RadUpload Upload;
}

namespace CymeVik.Web.App.Variables.Controls
{
    public partial class CopyVariables
    {
        protected global::Variables_Controls_Finder VariableFinder;
    }
}

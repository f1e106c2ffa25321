public partial class Variables_Controls_InformationAttributes
{
    protected global::CymeVik.Web.UI.Controls.Standard.YesNoLabel YesNoLabel1;

    protected global::CymeVik.Web.UI.Controls.Standard.YesNoLabel YesNoLabel2;
}

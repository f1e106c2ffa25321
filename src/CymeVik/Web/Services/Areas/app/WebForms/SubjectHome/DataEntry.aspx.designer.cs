namespace CymeVik.Web.Services.Areas.app.WebForms.SubjectHome
{
    public partial class DataEntry
    {
        protected global::CymeVik.Web.Services.Areas.app.WebForms.SubjectHome.Controls.DataEntry Form;
    }
}

using CymeVik.Business.Messaging.Providers;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Subjects;
using CymeVik.Web.UI.Core.UserControls;

public partial class Projects_Controls_FeaturesView : EntityUserControl<Project>
{
}

using CymeVik.Business.ProjectsNS;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Pages.ProjectsNS;

public partial class Projects_Controls_FeaturesView : EntityUserControl<Project>
{}

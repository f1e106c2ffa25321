#region

using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.Imports.SubjectData;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Pages;

#endregion

public partial class Projects_Controls_ImportDataActionPlan : DataBindableControl<ImportActionPlan>
{
}

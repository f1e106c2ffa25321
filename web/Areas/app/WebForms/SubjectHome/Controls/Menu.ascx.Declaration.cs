using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Business.SubjectsNS;

public partial class SubjectHome_Controls_Menu : BaseUserControl
{
}

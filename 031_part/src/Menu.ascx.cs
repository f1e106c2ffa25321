/*
 * Gives the menu markup the current project id from the context manager; reading it requires a
 * current project, since its Value is read.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using CymeVik.Business.SubjectsSettings;
using CymeVik.Common.Core.Enums;
using CymeVik.Core.Value;
using CymeVik.Services.Databases;
using CymeVik.Services.Databases.Query;
using CymeVik.Web.UI.Core.UserControls;

public class SubjectHome_Controls_Menu : BaseUserControl
{
	public int ProjectId
	{
		get { return CymeVik.Web.UI.Core.ContextManager.Current.CurrentProjectId.Value; }
	}
}

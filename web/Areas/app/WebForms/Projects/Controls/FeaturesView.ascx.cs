/*
 * Exposes display values for a project entity. Three message texts are capped at 80 characters, a
 * URL is built from the project code, and the name of the site flagged for anonymous data entry is
 * looked up.
 */
using System.Data;
using System.Linq;
using CymeVik.Web.UI.Core.UserControls;

public class Projects_Controls_FeaturesView : EntityUserControl<CymeVik.Business.ProjectsNS.Project>
{
	protected CymeVik.Web.UI.Controls.Input.Generic.ValidationSummary ValidationSummary;
	protected CymeVik.Web.UI.Controls.Standard.Image Image1;
	protected CymeVik.Web.UI.Controls.Standard.Label Label1;

	protected string AdePassMessageText
	{
		get
		{
			var text = Entity.AdePassMessage;
			// Null stays null. Text over 80 characters keeps its first 80 plus " ...", so 100
			// characters become 84, and exactly 80 passes through unchanged.
			return text?.Length > 80 ? text.Substring(0, 80) + " ..." : text;
		}
	}

	protected string AdeFailMessageText
	{
		get
		{
			var text = Entity.AdeFailMessage;
			return text?.Length > 80 ? text.Substring(0, 80) + " ..." : text;
		}
	}

	protected string Code
	{
		get
		{
			var code = Entity.Code;
			return CymeVik.Common.Core.Applications.ResourceContext.UrlProvider.GetProjectCodeUrl(code);
		}
	}

	protected string ProjectVariablesHeadingForSubjectsText
	{
		get
		{
			var text = Entity.ProjectVariablesHeadingForSubjects;
			return text?.Length > 80 ? text.Substring(0, 80) + " ..." : text;
		}
	}

	public string AnonymousDataEntrySiteName
	{
		get
		{
			// The RowState checks run first through && short-circuiting, because reading fields of
			// a deleted row throws. The first remaining row flagged for anonymous entry wins.
			var site = Entity.AssignedSitesTable.FirstOrDefault(s => s.RowState != DataRowState.Deleted && s.RowState != DataRowState.Detached && s.ForAnonymousDataEntry);
			// Returns an empty string, not null, when no site matches.
			return site != null ? site.SiteName : "";
		}
	}
}

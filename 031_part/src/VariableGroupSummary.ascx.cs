/*
 * Shows a list of subject variable group summaries and lets the host supply each group's link
 * through the CreateUrl event.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.UI.WebControls;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.Variables;
using CymeVik.Web.UI.Controls.Label;
using CymeVik.Web.UI.Controls.Panel;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Navigation;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Utils;

public delegate UrlCreator CreateUrlDelegate(int variableGroupId);

public class SubjectHome_Controls_VariableGroupSummary : EntityUserControl<List<SubjectVariableGroupSummary>>
{
	public event CreateUrlDelegate CreateUrl;

	protected UrlCreator OnCreateUrl(int variableGroupId)
	{
		// A handler must be attached first: with none, the event is null and this throws
		// NullReferenceException; with several, the last handler's result is returned.
		return CreateUrl(variableGroupId);
	}
}

/*
 * Lists email templates: GetListView gives the base list control the declared email-template list
 * view, which is the decorator it works through.
 */
using System.Web.UI.WebControls;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;

public class Projects_Controls_EmailTemplateList: ListUserControl<CymeVik.Business.Batch.EmailTemplate>
{
	protected CymeVik.Web.UI.App_Code.EmailTemplateListView ListView;
	protected CymeVik.Web.UI.Controls.Buttons.DeleteButton DeleteButton;

	public override ListViewDecorator GetListView() { return this.ListView; }
}

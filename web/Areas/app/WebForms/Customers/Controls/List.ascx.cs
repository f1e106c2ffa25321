/*
 * Lists customers. Its only override gives the base ListUserControl the CustomerListView to work
 * with.
 */
using CymeVik.Business.Customers;
using CymeVik.Web.UI.Core;

public partial class Customers_Controls_List : ListUserControl<Customer>
{
	#region Page Controls
	protected CymeVik.Web.UI.Controls.EntityDescriptionPanel EntityDescriptionPanel1;
	protected CymeVik.Web.UI.App_Code.CustomerListView ListView;
	protected CymeVik.Web.UI.Controls.Buttons.DeleteButton DeleteButton;
	#endregion

	#region Overriden Methods
	public override CymeVik.Web.UI.Controls.ListViews.ListViewDecorator GetListView()
	{
		return ListView;
	}

	#endregion
}

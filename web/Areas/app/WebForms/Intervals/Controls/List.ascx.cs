/*
 * Lists intervals through the ListUserControl base over interval rows. Beyond handing back its
 * list view, the control adds no logic. Its other members are controls bound from the markup and
 * two settable auto-properties.
 */
using Telerik.Web.UI;
using CymeVik.Business.Managers;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Core;
using CymeVik.Core.Caches;
using CymeVik.Core.Value;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;

public partial class Intervals_Controls_List : ListUserControl<IntervalDataSet.IntervalRow>
{
	#region Controls

	protected NewButton NewIntervalButton;
	protected IntervalListView ListView;
	protected DeleteButton DeleteButton;
	#endregion

	/// <summary>
	/// This is a plain auto-property, not stored in ViewState, so its value is lost on postback
	/// unless it is set again on every request.
	/// </summary>
	public bool AllowNew { get; set; }

	public EntityIdAutoProjectIdPageLink SelectLink { get; set; }

	/// <summary>
	/// This gives the ListUserControl base the interval list view it works on. Its rows are
	/// IntervalRow items.
	/// </summary>
	public override ListViewDecorator GetListView()
	{
		return ListView;
	}
}

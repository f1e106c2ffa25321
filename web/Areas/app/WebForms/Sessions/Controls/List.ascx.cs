/*
 * Lists sessions, binding the inherited List to its list view when activated and formatting each
 * session's remaining time.
 */
using System;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.ListViews;
using System.Collections.Generic;
using CymeVik.Web.UI.Core;
using CymeVik.Business.Sessions;

public partial class Sessions_Controls_List : ListUserControl<Session>
{
	protected App_Code.SessionListView ListView;

	public override void Activate()
	{
		base.Activate();
		// Binding happens on each activation, so the view reflects List as it stands at that
		// moment.
		ListView.DataSource = List;
		ListView.DataBind();
	}

	public override ListViewDecorator GetListView()
	{
		return ListView;
	}

	protected string GetSessionTimeLeft(ListViewDataItem<Session> Container)
	{
		var timeLeft = Container.Item.ExpirationDate - DateTime.Now;
		// Only the Minutes and Seconds components are used, unpadded. For example, 5 min 7 s left
		// gives "5:7", while 65 min left gives "5:0" because the hour is dropped. Expired sessions
		// show negative parts.
		return string.Format("{0}:{1}", timeLeft.Minutes, timeLeft.Seconds);
	}

}

/*
 * Searches notification log results by reference id and date range. On the first request the range
 * defaults to the past seven days, and each postback rebinds the list in pre-render. The data
 * method stores the filters as DataCache parameters before reading the cached result, which the
 * search button evicts first.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using CymeVik.Business.Subjects;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Utils.Cache;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using WebFramework.Core.Caching;
using global::CymeVik.Web.UI.Core.Routing;

// ReSharper disable CheckNamespace
public partial class SubjectNotifications_Controls_Search : BaseUserControl
{
	protected override void OnLoad(EventArgs e)
	{
		base.OnLoad(e);

		if (!IsPostBack)
		{
			FromDate.SelectedDate = DateTime.Now.AddDays(-7);
			ToDate.SelectedDate = DateTime.Now;

			NotificationList.ReDataBind();
		}
	}

	protected override void OnPreRender(EventArgs e)
	{
		base.OnPreRender(e);

		if (IsPostBack)
		{
			NotificationList.ReDataBind();
		}
	}

	protected List<NotificationLogResult> NotificationList_GetData()
	{
		DataCache.Parameters["referenceId"] = ReferenceId.Text;
		if (FromDate.SelectedDate != null)
		{
			// The range is widened to whole days, so a date picked at noon still covers that
			// morning.
			DataCache.Parameters["fromDate"] = DateUtils.MakeBeginningOfDay(FromDate.SelectedDate.Value);
		}
		if (ToDate.SelectedDate != null)
		{
			DataCache.Parameters["toDate"] = DateUtils.MakeEndOfDay(ToDate.SelectedDate.Value);
		}
		// Without both bounds no lookup is made and an empty list is returned.
		if (DataCache.Parameters["fromDate"] == null || DataCache.Parameters["toDate"] == null)
		{
			return new List<NotificationLogResult>();
		}
		return DataCache.GetCachedObject<string, DateTime, DateTime, List<NotificationLogResult>>(SubjectNotificationLogDataLoaders.GetNotificationLogResultList);
	}

	protected void SearchButton_Click(object sender, EventArgs e)
	{
		// Evicting first makes the rebind fetch fresh results rather than the cached list.
		DataCache.Remove(SubjectNotificationLogDataLoaders.GetNotificationLogResultList);
		NotificationList.ReDataBind();
	}
}

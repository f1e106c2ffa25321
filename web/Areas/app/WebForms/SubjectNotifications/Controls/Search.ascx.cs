/*
 * Search panel for the subject notification log. The first load defaults the range to the last
 * seven days. GetData writes the reference id and whole-day bounds into the data cache parameters,
 * then reads the loader's cached result. Searching evicts that cached result so the new inputs
 * reach the database. On postbacks the list is rebound in OnPreRender, after click handlers have
 * run.
 */
using System;
using System.Collections.Generic;
using Telerik.Web.UI;
using CymeVik.Business.Batch;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;

public class SubjectNotifications_Controls_Search : BaseUserControl
{
    #region Controls

    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox ReferenceId;
    protected CymeVik.Web.UI.Controls.Input.Generic.DatePicker FromDate;
    protected CymeVik.Web.UI.Controls.Input.Generic.DatePicker ToDate;
    protected SubjectNotifications_Controls_List NotificationList;

    #endregion

    #region Events

    protected override void OnLoad(EventArgs e) //Page_Load
    {
        base.OnLoad(e);
        if (!IsPostBack)
        {
            // Default range runs from seven days ago to now. GetData later widens it to the start
            // of the first day and the end of today.
            FromDate.SelectedDate = DateTime.Now.AddDays(-7);
            ToDate.SelectedDate = DateTime.Now;
            NotificationList.ReDataBind(); // automatic data bind would have happened too early.  Now it's post load, so re-bind.
        }  
    }

    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);
        if (IsPostBack)
        {
            // Rebinding after event handlers lets the list reflect inputs changed during this
            // postback.
            NotificationList.ReDataBind();
        }
    }

    protected List<NotificationLogResult> NotificationList_GetData()
    {
        this.DataCache.Parameters["referenceId"] = ReferenceId.Text;
        // Only a picker that has a value overwrites its parameter. For example, a from-value at
        // 14:20 becomes the start of that day.
        if (FromDate.SelectedDate != null) DataCache.Parameters["fromDate"] = ((DateTime)FromDate.SelectedDate).MakeBeginningOfDay();
        if (ToDate.SelectedDate != null) DataCache.Parameters["toDate"] = ((DateTime)ToDate.SelectedDate).MakeEndOfDay();
        // If either bound is missing from the parameters, an empty list is returned and the loader
        // is never called.
        if (DataCache.Parameters["fromDate"] == null || DataCache.Parameters["toDate"] == null)
            return new List<NotificationLogResult>();

        return this.DataCache.GetCachedObject<string, DateTime, DateTime, List<NotificationLogResult>>(SubjectNotificationLogDataLoaders.GetNotificationLogResultList);
    }

    protected void SearchButton_Click(object sender, EventArgs e)
    {
        // remove the cached object so it goes to the database for the parameters that were just set.
        DataCache.Remove(SubjectNotificationLogDataLoaders.GetNotificationLogResultList);
        NotificationList.ReDataBind();
    }

    #endregion
}

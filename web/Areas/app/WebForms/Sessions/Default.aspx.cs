using System;
using System.Collections;
using System.Collections.Generic;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Sessions;

public partial class Sessions_Default : BasePage
{
	protected NavigationPanel NavigationPanel;
	protected ActivatableControlPanel ActivatableControlPanel;
	protected Sessions_Controls_List SessionList;

	protected void Page_Load(object sender, EventArgs e)
	{

	}

	/// <summary>
	/// Reads the live sessions from the session store (the database), as the system summary lists them.
	/// </summary>
	protected List<Session> SessionList_GetData()
	{
		return ServiceLocator<ISessionServices>.Instance.GetList();
	}

	protected override IDictionary GetDataCacheParameters()
	{
		return CymeVik.Web.UI.Core.ContextManager.Current.GetGlobalParameters();
	}
}

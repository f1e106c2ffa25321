using System;
using System.Collections;
using System.Collections.Generic;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Core.SessionManagement;

public partial class Sessions_Default : BasePage
{
	protected NavigationPanel NavigationPanel;
	protected ActivatableControlPanel ActivatableControlPanel;
	protected Sessions_Controls_List SessionList;

	protected void Page_Load(object sender, EventArgs e)
	{

	}

	/// <summary>
	/// Reads live sessions from the module registered as "Session"; the cast throws if that module
	/// is of another type.
	/// </summary>
	protected List<SessionStateDetails> SessionList_GetData()
	{
		var module = Context.ApplicationInstance.Modules["Session"];
		var sessionModule = (CymeVikSessionStateModule)module;

		// Copied into a new list so the list control works on its own copy.
		return new List<SessionStateDetails>(sessionModule.GetSessionDetailsList());
	}

	protected override IDictionary GetDataCacheParameters()
	{
		return CymeVik.Web.UI.Core.ContextManager.Current.GetGlobalParameters();
	}
}

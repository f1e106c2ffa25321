/*
 * Page code-behind with a debug flag fixed at false and data cache parameters taken from global
 * context.
 */
using System.Collections;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;

public partial class Home_About : BasePage
{
	public bool IsDebug {
		get { return false; }
	}

	protected override IDictionary GetDataCacheParameters()
	{
		return ContextManager.Current.GetGlobalParameters();
	}
}

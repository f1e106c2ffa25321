using System.Collections.Generic;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Common.Core.Exceptions.Core;
using CymeVik.Common.Core.Helpers;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Core.UserControls;

public partial class Home_About : BasePage
{
	/// <summary>
	/// Returns the data cache parameters belonging to this page
	/// Used for caching
	/// </summary>
	/// <returns>IDictionary</returns>
	protected override IDictionary GetDataCacheParameters()
	{
		// This page adds no keys of its own, so it shares the global cache scope.
		return ContextManager.Current.GetGlobalParameters();
	}
}

/*
 * A page that turns off history reset, history tracking and cache reset, implements
 * IDoNotEnforcePageId, and scopes its data cache only by the global context parameters.
 */
#region

using System.Collections;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Navigation.Pages.PageLinks.VariableGroups;

#endregion

	public class VariableGroups_VariableExpressionTool : BasePage, IDoNotEnforcePageId
	{
		public VariableGroups_VariableExpressionTool()
		{
			ResetPageHistory = false;
			AddToHistory = false;
			ResetCache = false;
		}

		protected override IDictionary GetDataCacheParameters()
		{
			return ContextManager.Current.GetGlobalParameters();
		}
	}

/*
 * Base for popup dialog pages, which stay out of page history and leave the cache alone. During
 * PreRender it checks the postback event source. PopupCancel runs OnCancel. PopupContinue runs
 * page validation, OnValidate and then OnSubmit, and any of these steps returning false stops the
 * matching PopupSubmit call.
 */
using System.Collections;
using System.Web.UI;

namespace CymeVik.Web.UI.Core.Pages
{
	public abstract class PopupDialogBasePage : BasePage, IDoNotEnforcePageId
	{
		protected PopupDialogBasePage()
		{
			ResetPageHistory = false;
			AddToHistory = false;
			ResetCache = false;
		}

		protected abstract bool OnSubmit();

		protected virtual bool OnCancel()
		{
			return true;
		}

		protected virtual bool OnValidate()
		{
			return true;
		}

		protected override IDictionary GetDataCacheParameters()
		{
			return ContextManager.Current.GetGlobalParameters();
		}

		protected override void OnPreRender(System.EventArgs e)
		{
			base.OnPreRender(e);
			if (Request[postEventSourceID] == "PopupCancel")
			{
				if (OnCancel())
				{
					PopupSubmitCancel();
				}
			}

			if (Request[postEventSourceID] == "PopupContinue")
			{
				if (PerformValidate())
				{
					if (OnSubmit())
					{
						PopupSubmitContinue();
					}
				}
			}
		}

		private bool PerformValidate()
		{
			Page.Validate();
			// Page.Validate runs first so IsValid reflects this request's validators.
			return OnValidate() && Page.IsValid;
		}
	}
}

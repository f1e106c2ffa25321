/*
 * Base for popup dialogs that handles the Cancel and Continue postbacks during PreRender and
 * reports the outcome to the client popup script.
 */
using System;
using System.Collections;

namespace CymeVik.Web.UI.Core.Pages
{
	public abstract class PopupDialogBasePage : BasePage, IDoNotEnforcePageId
	{
		protected PopupDialogBasePage()
		{
			// Popups leave page history and cache alone, and through IDoNotEnforcePageId they skip
			// the page-id check.
			ResetPageHistory = false;
			AddToHistory = false;
			ResetCache = false;
		}

		protected abstract bool OnSubmit();
		
		protected virtual bool OnCancel()
		{
			return true;  // If you do not override, OnCancel is valid no matter what
		}

		protected virtual bool OnValidate()
		{
			return true;
		}

		protected override IDictionary GetDataCacheParameters()
		{
			return ContextManager.Current.GetGlobalParameters();
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			
			// The cancel script is sent only if OnCancel returns true.
			if (Request["__EVENTTARGET"] == "PopupCancel" && OnCancel())
			{
				PopupSubmitCancel();
			}
			
			// Validation runs before OnSubmit, and OnSubmit is skipped when it fails.
			if (Request["__EVENTTARGET"] == "PopupContinue" && PerformValidate() && OnSubmit())
			{
				PopupSubmitContinue();
			}
		}

		private bool PerformValidate()
		{
			// Page.Validate must run first, because IsValid is only meaningful after validators
			// have run.
			Page.Validate();
			return OnValidate() && Page.IsValid;
		}
	}
}

/*
 * Save button that, after saving, leaves the page only if it is valid.
 */
using System;
using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.Controls.Toolbar
{
	public class SaveAndReturnButton : SaveAndContinueButton
	{
		public event EventHandler<EventArgs> Navigate;

		public SaveAndReturnButton()
		{
			ResourceKey = "SaveAndReturn";
			ID = "SaveAndReturnButton";
		}

		protected override void SaveButton_Click(object sender, EventArgs e)
		{
			base.SaveButton_Click(sender, e);
			if (Page.IsValid)
			{
				// With Navigate handlers, the current history entry is dropped before they run;
				// without them the user goes back to the previous page.
				if (Navigate!=null)
				{
					ContextManager.Current.SessionManager.PageHistory.RemoveCurrent();
					Navigate(this, EventArgs.Empty);
				}
				else
				{
					ContextManager.Current.SessionManager.PageHistory.ToPreviousPage();
				}
			}
		}
	}
}

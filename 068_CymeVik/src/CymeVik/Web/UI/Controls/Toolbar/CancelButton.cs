/*
 * Toolbar button that cancels an edit. It skips validation and marks itself with a clearsDirty
 * attribute. On click it calls Cancel on the hosting UpdateEntityBasePage, then moves back through
 * the session's page history.
 */
using System;
using System.Web.UI;
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.Controls.Toolbar
{
	public class CancelButton : ToolbarImageButton
	{
		public CancelButton()
		{
			ResourceKey = "Cancel";

			ID = "CancelButton";
			Click += CancelButton_Click;
			CausesValidation = false;
		}

		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			writer.AddAttribute("clearsDirty", "true");
			base.AddAttributesToRender(writer);
		}

		protected void CancelButton_Click(object sender, EventArgs e)
		{
			var pageAsSaveCancel = Page as UpdateEntityBasePage;

			// On any other page type this throws, so the history navigation below never runs.
			if (pageAsSaveCancel != null)
				pageAsSaveCancel.Cancel();
			else
				throw new Exception("Save buttons should only be placed on pages derived from UpdateEntityBasePage.");

			ContextManager.Current.SessionManager.PageHistory.ToPreviousPage();
		}
	}
}

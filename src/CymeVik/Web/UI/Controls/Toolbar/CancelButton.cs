/*
 * Toolbar Cancel button that lets the hosting update page cancel its edit and then returns to the
 * previous page in history.
 */
using System;
using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.Core;
using System.Web.UI;

namespace CymeVik.Web.UI.Controls.Toolbar
{
	public class CancelButton : ToolbarImageButton
	{
		public bool IgnoreDefaultClickHandler { get; set; }

		public CancelButton()
		{
		    ResourceKey = "Cancel";
		    ID = "CancelButton";
			Click += CancelButton_Click;
		    // Skipping validation lets the user cancel while inputs are still invalid.
		    CausesValidation = false;
		}

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute("clearsDirty", "true");
            base.AddAttributesToRender(writer);
        }

        protected void CancelButton_Click(object sender, EventArgs e)
		{
			// When set, neither the page cancel nor the navigation happens, leaving the click to
			// other handlers.
			if (IgnoreDefaultClickHandler) return;

			UpdateEntityBasePage page = Page as UpdateEntityBasePage;
			if (page != null)
			{
                page.Cancel();
			}
			else
			{
				throw new Exception("Save buttons should only be placed on pages derived from UpdateEntityBasePage.");
			}
            ContextManager.Current.SessionManager.PageHistory.ToPreviousPage();
        }
	}
}

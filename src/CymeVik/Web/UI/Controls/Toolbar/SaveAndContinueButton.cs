/*
 * Toolbar button that, when clicked, asks the hosting update page to save and stays on the page;
 * on any other page type the click throws.
 */
using System;
using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.Controls.Toolbar
{
	public class SaveAndContinueButton : ToolbarImageButton
	{
		public SaveAndContinueButton()
		{
			ResourceKey = "SaveAndContinue";
			ID = "SaveAndContinueButton";
		}

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			Click += SaveButton_Click;
		}

		/// <summary>
		/// SaveAndReturnButton overrides this to navigate after saving.
		/// </summary>
		protected virtual void SaveButton_Click(object sender, EventArgs e)
		{
			if (Page is UpdateEntityBasePage page)
			{
				page.Save();
			}
			else
			{
				throw new Exception("Save buttons should only be placed on pages derived from UpdateEntityBasePage.");
			}
		}
	}
}

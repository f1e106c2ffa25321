/*
 * Toolbar button with the Back resource that, once initialized, sends the user to the previous
 * page in the session's page history when clicked.
 */
using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.Controls.Toolbar
{
	public class BackButton : ToolbarImageButton
	{
		public BackButton()
		{
			ResourceKey = "Back";
			ID = "BackButton";
		}

		#region Overrides of LinkButton

		protected override void OnInit(System.EventArgs e)
		{
			base.OnInit(e);
			Click += BackButton_Click;
		}

		private void BackButton_Click(object sender, System.EventArgs e)
		{
			ContextManager.Current.SessionManager.PageHistory.ToPreviousPage();
		}

		#endregion
	}
}

/*
 * User control base for error displays: it holds the exception, and its Back button returns to the
 * previous page in history.
 */
using System;
using System.Web.UI;

namespace CymeVik.Web.UI.Core.UserControls
{
	public class BaseErrorHandler : UserControl
	{
		public Exception Exception { get; set; }

		protected void BackButton_Click(object sender, EventArgs e)
		{
			ContextManager.Current.SessionManager.PageHistory.ToPreviousPage();
		}
	}
}

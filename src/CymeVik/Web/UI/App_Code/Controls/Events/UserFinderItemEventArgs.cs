/*
 * Event data carrying one DisplayUser, set in the constructor and read-only afterwards.
 */
using System;
using CymeVik.Business.Security;

namespace CymeVik.Web.UI.App_Code.Controls.Events
{
	public class UserFinderItemEventArgs : EventArgs
	{
		public DisplayUser User { get; private set; }

		public UserFinderItemEventArgs(DisplayUser user)
		{
			User = user;
		}
	}
}

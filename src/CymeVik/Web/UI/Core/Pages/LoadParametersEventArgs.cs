/*
 * Event data holding the data cache's own parameter dictionary, so handlers can add entries to it.
 */
using System;
using System.Collections;

namespace CymeVik.Web.UI.Core.Pages
{
	public class LoadParametersEventArgs : EventArgs
	{
		public IDictionary Parameters { get; private set; }

		public LoadParametersEventArgs(IDictionary parameters)
		{
			Parameters = parameters;
		}
	}
}

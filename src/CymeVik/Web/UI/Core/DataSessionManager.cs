/*
 * Stores one typed page cache object per session under the "PageCache" key.
 */
using System.Web;

namespace CymeVik.Web.UI.Core
{
	public class DataSessionManager<TCacheType> : SessionManager
	{
		public TCacheType PageCache
		{
			get
			{
                return (TCacheType) Session["PageCache"];
			}
			set { Session["PageCache"] = value; }
		}
	}
}

/*
 * Razor view engine whose view and partial-view lookup goes only to the app area's Views folder,
 * checking the controller folder before Shared.
 */
using System.Web.Mvc;

namespace CymeVik.Web.UI.Core.Mvc
{
	public class CymeVikCustomViewEngine : RazorViewEngine
	{
		public CymeVikCustomViewEngine()
		{
			string[] viewPaths = 
			{
				"~/Areas/app/Views/{1}/{0}.cshtml",
				"~/Areas/app/Views/{1}/{0}.aspx",
				"~/Areas/app/Views/{1}/{0}.ascx",
				"~/Areas/app/Views/Shared/{0}.cshtml",
				"~/Areas/app/Views/Shared/{0}.aspx",
				"~/Areas/app/Views/Shared/{0}.ascx"
			};

			// {1} is the controller name and {0} the view name; both lookups share one list.
			PartialViewLocationFormats = viewPaths;
			ViewLocationFormats = viewPaths;
		}
	}
}

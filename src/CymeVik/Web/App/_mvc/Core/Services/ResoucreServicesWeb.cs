/*
 * Web implementation of IResourceServices. It looks up text by key name in the global "Page"
 * resources and fills its placeholders with string.Format.
 */
using CymeVik.Business.Services;
using CymeVik.Business.Services.Impl;
using System.Web;

namespace CymeVik.Web.App._mvc.Core.Services
{
	public class ResoucreServicesWeb : IResourceServices
	{
		public string GetResourceText(ResourceKey key, params object[] textParams)
		{
			string message = (string) HttpContext.GetGlobalResourceObject("Page", key.ToString());
			// A key missing from the resources gives a null format, which string.Format rejects
			// with an exception.
			return string.Format(message, textParams);
		}
	}
}

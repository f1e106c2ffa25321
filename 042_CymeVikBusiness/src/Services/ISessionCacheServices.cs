/*
 * Declares one method that returns a string-keyed dictionary of objects.
 */
using System.Collections.Generic;

namespace CymeVik.Business.Services
{
	public interface ISessionCacheServices
	{
		IDictionary<string, object> GetCacheDictionary();
	}
}

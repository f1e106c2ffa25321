/*
 * Declares one method that returns a string-keyed dictionary of cached objects.
 */
using System.Collections.Generic;

namespace CymeVik.Business.Services
{
  public interface ISessionCacheServices
  {
    IDictionary<string, object> GetCacheDictionary();
  }
}

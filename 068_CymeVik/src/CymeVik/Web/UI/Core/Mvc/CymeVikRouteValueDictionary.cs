/*
 * Route value dictionary with string helpers for appending, defaulting and overwriting entries,
 * used to merge caller-supplied options with defaults.
 */
using System.Collections.Generic;
using System.Web.Routing;

namespace CymeVik.Web.UI.Core.Mvc {
  public class CymeVikRouteValueDictionary : RouteValueDictionary {
    public CymeVikRouteValueDictionary() {

    }

    public CymeVikRouteValueDictionary(object values)
      : base(values) {

    }
    public CymeVikRouteValueDictionary(IDictionary<string, object> dictionary)
      : base(dictionary) {

    }

    /// <summary>
    /// An existing value is concatenated as a string with the new text, e.g. "a b" appended with "
    /// c" gives "a b c"; a missing key is simply added.
    /// </summary>
    public void AppendValue(string key, string value) {
      if (ContainsKey(key)) {
        this[key] = this[key] + value;
      } else {
        Add(key, value);
      }
    }

    public void AddIfMissing(string key, string value) {
      if (!ContainsKey(key)) {
        Add(key, value);
      }
    }

    public void SetValue(string key, string value) {
      if (ContainsKey(key)) {
        this[key] = value;
      } else {
        Add(key, value);
      }
    }
  }
}

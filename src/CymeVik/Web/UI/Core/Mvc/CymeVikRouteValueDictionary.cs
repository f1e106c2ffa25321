/*
 * Extends RouteValueDictionary with string helpers that add, append to or overwrite entries by
 * key. AjaxExtensions and EncryptionExtensions use them to merge defaults with caller-supplied
 * options and attributes.
 */
using System.Collections.Generic;
using System.Web.Routing;

namespace CymeVik.Web.UI.Core.Mvc
{
    /// <summary>
    /// IDictionary which adds a few helper methods to RouteValueDictionary. 
    /// </summary>
    public class CymeVikRouteValueDictionary : RouteValueDictionary
    {
        public CymeVikRouteValueDictionary()
            : base()
        {
        }

        public CymeVikRouteValueDictionary(object values)
            : base(values)
        {
        }

        public CymeVikRouteValueDictionary(IDictionary<string, object> dictionary)
            : base(dictionary)
        {
        }

        /// <summary>
        /// Concatenates onto the existing entry as text, so "btn" then " wide" gives "btn wide"; an
        /// existing null entry yields just the new value.
        /// </summary>
        public void AppendValue(string key, string value)
        {
            if (ContainsKey(key))
            {
                this[key] = this[key] + value;
            }
            else
            {
                Add(key, value);
            }
        }

        /// <summary>
        /// Caller-supplied entries win; the default is added only when the key is absent.
        /// </summary>
        public void AddIfMissing(string key, string value)
        {
            if (!ContainsKey(key))
            {
                Add(key, value);
            }
        }

        public void SetValue(string key, string value)
        {
            if (ContainsKey(key))
            {
                this[key] = value;
            }
            else
            {
                Add(key, value);
            }
        }
    }
}

/*
 * Supplies MVC model binding with values from a single request parameter named p, which is wrapped
 * in a ParameterCollection. The factory creates one provider per controller context. All providers
 * in a request share the collection cached in HttpContext.Items, so the parameter is parsed only
 * once per request.
 */
using System.Globalization;
using System.Linq;
using System.Web.Mvc;
using CymeVik.Common.Core;

namespace CymeVik.Web.UI.Core.Mvc
{
    /// <summary>
    /// Provides values from the encrypted request parameter
    /// </summary>
    public class EncryptedParameterValueProvider : IValueProvider
    {
        private const string EncryptedParameterName = "p";
        private const string ParameterCollectionCacheKey = "parameterCollection";

        private ControllerContext Context { get; set; }

        public EncryptedParameterValueProvider(ControllerContext context)
        {
            Context = context;
        }

        public bool ContainsPrefix(string prefix)
        {
            var collection = GetParameterCollection();
            // Only keys present verbatim count as prefixes, so dotted or indexed names used for
            // complex model binding match only if stored exactly that way.
            return collection.ContainsKey(prefix);
        }

        public ValueProviderResult GetValue(string key)
        {
            var collection = GetParameterCollection();

            if (!collection.ContainsKey(key))
            {
                // A missing key still returns a result object, with a null raw value and an empty
                // attempted value.
                return new ValueProviderResult(null, "", CultureInfo.CurrentUICulture);
            }

            var value = collection.Get<string>(key);
            return new ValueProviderResult(value, value, CultureInfo.CurrentUICulture);
        }

        private ParameterCollection GetParameterCollection()
        {
            var context = Context.RequestContext.HttpContext;
            // HttpContext.Items is scoped to the current request, so the cached collection is
            // rebuilt for each new request.
            var collection = (ParameterCollection)context.Items[ParameterCollectionCacheKey];
            if (collection == null)
            {
                var requestCollection = context.Request.Params["p"];
                collection = new ParameterCollection(requestCollection);
                context.Items[ParameterCollectionCacheKey] = collection;
            }

            return collection;
        }
    }

    public class EncryptedParameterValueProviderFactory : ValueProviderFactory
    {
        public override IValueProvider GetValueProvider(ControllerContext controllerContext)
        {
            return new EncryptedParameterValueProvider(controllerContext);
        }
    }
}

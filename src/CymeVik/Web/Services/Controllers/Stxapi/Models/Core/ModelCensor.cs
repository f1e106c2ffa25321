using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.Core
{
    /// <summary>
    /// Turns a model into a name-to-value dictionary holding only the properties the caller may
    /// see, by the model's [Unrestricted] marks.
    /// </summary>
    public static class ModelCensor
    {
        public enum CensorStrategy
        {
            /// <summary>Every property is kept.</summary>
            None,
            /// <summary>For subjects: only [Unrestricted] properties without AllowForUsers.</summary>
            Public,
            /// <summary>For users: every [Unrestricted] property.</summary>
            Private,
            /// <summary>For subjects shown customer lists: as Public.</summary>
            CensorCustomers
        }

        public static IDictionary<string, object> Create(object model, CensorStrategy strategy)
        {
            var result = new Dictionary<string, object>();
            foreach (PropertyInfo property in model.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.GetIndexParameters().Length > 0 || !IsKept(property, strategy))
                    continue;

                result.Add(property.Name, property.GetValue(model));
            }

            return result;
        }

        public static IEnumerable<IDictionary<string, object>> Create<T>(IEnumerable<T> models, CensorStrategy strategy)
        {
            return models.Select(m => Create((object)m, strategy)).ToList();
        }

        private static bool IsKept(PropertyInfo property, CensorStrategy strategy)
        {
            if (strategy == CensorStrategy.None)
                return true;

            var unrestricted = property.GetCustomAttribute<UnrestrictedAttribute>();
            if (unrestricted == null)
                return false;

            return strategy == CensorStrategy.Private || !unrestricted.AllowForUsers;
        }
    }
}

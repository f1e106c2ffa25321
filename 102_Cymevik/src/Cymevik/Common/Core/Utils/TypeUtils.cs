using System;
using System.Collections.Generic;
using System.Linq;

namespace CymeVik.Common.Core.Utils
{
    public static class TypeUtils
    {
        /// <summary>
        /// Finds the types that contain the specified attribute. Checks the type itself, its properties, and its members.
        /// </summary>
        /// <typeparam name="TAttribute">The attribute type to look for.</typeparam>
        /// <param name="inherit">indicates if inherited attribtes should be checked.</param>
        /// <param name="searchProperties">indicates if properties contained in the type should be checked for attributes.</param>
        /// <param name="searchMembers">indicates if members contained in the type should be checked for attributes.</param>
        /// <returns>An enumerable of Types that contained the specified attribute type.</returns>
        public static IEnumerable<Type> GetTypesWith<TAttribute>(bool inherit, bool searchProperties = true, bool searchMembers = true) where TAttribute : Attribute
        {
            // GetMembers already returns public properties, so when searchMembers is true the
            // separate property check finds nothing extra. It is kept only for the branch where
            // members are not searched.
            if (searchProperties)
            {
                if (searchMembers)
                {
                    // The assembly list is read when the query is built, but each GetTypes runs
                    // only during enumeration. A type that fails to load throws
                    // ReflectionTypeLoadException at that point, not at this call.
                    return from a in AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes(), (a, t) => new { a, t })
                           where a.t.IsDefined(typeof(TAttribute), inherit) || a.t.GetProperties().Any(p => p.IsDefined(typeof(TAttribute), inherit)) || a.t.GetMembers().Any(m => m.IsDefined(typeof(TAttribute), inherit))
                           select a.t;
                }
                return from a in AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes(), (a, t) => new { a, t })
                       where a.t.IsDefined(typeof(TAttribute), inherit) || a.t.GetProperties().Any(p => p.IsDefined(typeof(TAttribute), inherit))
                       select a.t;
            }
            if (searchMembers)
            {
                return from a in AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes(), (a, t) => new { a, t })
                       where a.t.IsDefined(typeof(TAttribute), inherit) || a.t.GetMembers().Any(m => m.IsDefined(typeof(TAttribute), inherit))
                       select a.t;
            }
            return from a in AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes(), (a, t) => new { a, t })
                   where a.t.IsDefined(typeof(TAttribute), inherit)
                   select a.t;
        }


        /// <summary>
        /// True for every reference type and for Nullable&lt;T&gt;. For example, string and int?
        /// give true, and int gives false.
        /// </summary>
        public static bool IsNullable<T>()
        {
            Type type = typeof(T);
            if (!type.IsValueType)
            {
                return true;
            }
            if (Nullable.GetUnderlyingType(type) != null)
            {
                return true;
            }
            return false;
        }

    }
}

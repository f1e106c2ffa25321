/*
 * Reflection helpers that find loaded types carrying an attribute on the type or its properties or
 * members, and that tell whether a type parameter can hold null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CymeVik.Common.Core.Utils
{
    public static class TypeUtils
    {
        /// <summary>
        /// Scans every assembly in the current AppDomain lazily, so each enumeration repeats the
        /// scan. A type is yielded once per property/member row of its join, so results repeat.
        /// Example: a marked type with three properties is yielded three times when only properties
        /// are searched.
        /// </summary>
        public static IEnumerable<Type> GetTypesWith<TAttribute>(bool inherit, bool searchProperties = true, bool searchMembers = true)
            where TAttribute : System.Attribute
        {
            if (searchProperties && searchMembers)
            {
                return from a in AppDomain.CurrentDomain.GetAssemblies()
                       from t in a.GetTypes()
                       from p in t.GetProperties().DefaultIfEmpty()
                       from m in t.GetMembers().DefaultIfEmpty()
                       where t.IsDefined(typeof(TAttribute), inherit) || (p != null && p.IsDefined(typeof(TAttribute), inherit)) || (m != null && m.IsDefined(typeof(TAttribute), inherit))
                       select t;
            }
            else if (searchProperties)
            {
                return from a in AppDomain.CurrentDomain.GetAssemblies()
                       from t in a.GetTypes()
                       from p in t.GetProperties().DefaultIfEmpty()
                       where t.IsDefined(typeof(TAttribute), inherit) || (p != null && p.IsDefined(typeof(TAttribute), inherit))
                       select t;

            }
            else if (searchMembers)
            {
                return from a in AppDomain.CurrentDomain.GetAssemblies()
                       from t in a.GetTypes()
                       from m in t.GetMembers()
                       where t.IsDefined(typeof(TAttribute), inherit) || m.IsDefined(typeof(TAttribute), inherit)
                       select t;

            }
            else
            {
                return from a in AppDomain.CurrentDomain.GetAssemblies()
                       from t in a.GetTypes()
                       where t.IsDefined(typeof(TAttribute), inherit)
                       select t;

            }
        }

        /// <summary>
        /// Reference types and Nullable&lt;T&gt; give true, and other value types give false.
        /// Example: string and int? give true, and int gives false.
        /// </summary>
        public static bool IsNullable<T>()
        {
            Type typeOfT = typeof(T);

            if (!typeOfT.IsValueType)
                return true; // ref-type

            if (Nullable.GetUnderlyingType(typeOfT) != null)
                return true; // Nullable<T>

            return false; // value-type
        }
    }
}

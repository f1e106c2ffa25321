/*
 * Turns a user filter using * and ? wildcards into a SQL LIKE pattern that ends in a wildcard,
 * with ~ escaping literal % and _.
 */
namespace CymeVik.Common.Core.Utils
{
    using System;

    public static class DbUtils
    {
        public static string PrepareWildcardFilter(string value)
        {
            String filter = value;

            filter = StringUtils.EnsureEndsWith(filter, "*");

            filter = PrepareFilter(filter);

            return filter;
        }

        private static string PrepareFilter(string value)
        {
            // Literal % and _ are escaped before * and ? become % and _, so the new wildcards stay
            // unescaped: "a_b*" becomes "a~_b%". The LIKE clause must name ~ as its escape
            // character.
            string filter = value.Replace("%", "~%");

            filter = filter.Replace("_", "~_");

            filter = filter.Replace("*", "%");

            filter = filter.Replace("?", "_");

            return filter;
        }
    }
}

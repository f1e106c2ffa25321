/*
 * Cuts entity names and descriptions down for display by passing a limit of 40, 60 or 120 to
 * StringUtils.GetShortString.
 */
using CymeVik.Common.Core.Utils;

namespace CymeVik.Web.UI.Utils
{
    public static class EntityUtils
    {
        public static string ShortenedName(string value)
        {
            return StringUtils.GetShortString(40, value);
        }

        public static string ShortenedDescription(string value)
        {
            return StringUtils.GetShortString(60, value);
        }

        public static string ShortenedDescriptionLong(string value)
        {
            return StringUtils.GetShortString(120, value);
        }
    }
}

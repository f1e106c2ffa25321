/*
 * Shortens names and descriptions to lengths taken from the current user's page resolution
 * preference; the three methods differ only in which maximum they read.
 */
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Core;
using CymeVik.Common.Core.TypeComparers;

namespace CymeVik.Web.UI.Utils
{
    public static class EntityUtils
    {
        public static string ShortenedName(string value)
        {
            // The limit is read on every call, so a changed preference applies from the next call
            // on.
            var max = ContextManager.Current.SessionManager.UserPreference
                .PageResolution.ShortStringNameMaxLength;

            return StringUtils.GetShortString(max, value);
        }

        public static string ShortenedDescription(string value)
        {
            var max = ContextManager.Current.SessionManager.UserPreference
                .PageResolution.ShortStringDescriptionShortMaxLength;

            return StringUtils.GetShortString(max, value);
        }

        public static string ShortenedDescriptionLong(string value)
        {
            var max = ContextManager.Current.SessionManager.UserPreference
                .PageResolution.ShortStringDescriptionLongMaxLength;

            return StringUtils.GetShortString(max, value);
        }
    }
}

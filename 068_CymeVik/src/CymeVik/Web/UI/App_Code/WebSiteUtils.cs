using System.Collections.Generic;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Web.UI.App_Code
{
    public static class WebSiteUtils
    {
        /// <summary>
        /// Determines if the list is not null and has a size greater than 0.
        /// </summary>
        /// <param name="list">The list to check.</param>
        /// <returns><c>true</c> if used; otherwise, <c>false</c>.</returns>
        public static bool IsUsed(this IList<UsingEntity> list)
        {
            // Null and empty both count as unused.
            return ((list != null) && (list.Count > 0));
        }

    }
}

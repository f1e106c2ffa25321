/*
 * Extension that reports whether a UsingEntity list has entries. A null list counts as unused.
 */
using System.Collections.Generic;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Web.UI.App_Code {
    public static class WebSiteUtils {
        public static bool IsUsed(this IList<UsingEntity> list) {
            return list != null && list.Count > 0;
        }
    }
}

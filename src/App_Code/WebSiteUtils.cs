/*
 * Treats a using-entity list as used only when it is non-null and non-empty.
 */
using System.Collections.Generic;
using CymeVik.Common.Core.Entities;

namespace App_Code
{
  public static class WebSiteUtils
  {
    public static bool IsUsed( this IList<UsingEntity> list )
    {
      return list != null && list.Count > 0;
    }
  }
}

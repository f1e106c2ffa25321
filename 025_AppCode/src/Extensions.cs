using System.Web.UI;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Utils;

public static class Extensions
{
  public static Control FindControlRecursive(this Control control, string id)
  {
    var maybeControl = control.FindControl(id);
    if (maybeControl != null)
      return maybeControl;

    foreach( Control child in control.Controls ) 
    {
      maybeControl = FindControlRecursive( child, id);
      if (maybeControl != null)
        return maybeControl;
    }

    return null;
  }

  public static string CreateTitleString(this string value)
  {
    return HtmlUtils.CreateTitleString( value ); 
  }

  public static string CreateTitleString(this string value, string quoteChar)
  {
    return HtmlUtils.CreateTitleString( value, quoteChar );
  }

  public static string RemoveTags(this string value)
  {
    return HtmlUtils.RemoveTags( value );
  }

  public static string GetShortString( this string value, int maxLength )
  {
    return StringUtils.GetShortString( maxLength, value );
  }

  public static string GetShortStringWithTags( this string value, int maxLength )
  {
    var emptyString = value.RemoveTags();
    var shortString = emptyString.GetShortString( maxLength );
    return emptyString.Length == 0 ? value : value.Replace( emptyString, shortString );
  }
}

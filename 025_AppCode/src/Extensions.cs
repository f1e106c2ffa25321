/*
 * Extension helpers for controls and strings: a depth-first control search, thin wrappers over the
 * HTML and string utilities, and shortening that keeps tags.
 */
using System.Web.UI;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Utils;

public static class Extensions
{
  /// <summary>
  /// Tries FindControl on the control first, then searches each child depth-first. The first hit
  /// wins, and null means there was no match anywhere below.
  /// </summary>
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
    // If the plain text is empty, the value is returned as is. If the plain text appears verbatim
    // inside the value, every occurrence is replaced by the shortened text. Otherwise the value is
    // walked character by character.
    var emptyString = value.RemoveTags();
    var shortString = emptyString.GetShortString( maxLength );
    if ( emptyString.Length == 0 || value.Contains( emptyString ) )
      return emptyString.Length == 0 ? value : value.Replace( emptyString, shortString );
    return ShortenAroundTags( value, emptyString, shortString );
  }

  private static string ShortenAroundTags( string value, string strippedString, string newStrippedString )
  {
    // keep is the length of the common prefix of the plain and shortened texts. Example: for
    // <b>ab</b> cd with plain text ab cd and a shortened ab c!, keep is 4. Tags and ab c are
    // copied, the tail ! is appended once at d, and the result is <b>ab</b> c!; any later text is
    // dropped while tags stay.
    int keep = 0;
    while ( keep < strippedString.Length && keep < newStrippedString.Length && strippedString[keep] == newStrippedString[keep] )
      keep++;
    var result = new System.Text.StringBuilder();
    int count = 0;
    bool inTag = false;
    foreach ( char c in value )
    {
      if ( c == '<' )
        inTag = true;
      if ( inTag )
      {
        result.Append( c );
        if ( c == '>' )
          inTag = false;
      }
      else if ( count < keep )
      {
        result.Append( c );
        count++;
      }
      else if ( count == keep )
      {
        result.Append( newStrippedString.Substring( keep ) );
        count++;
      }
    }
    // Appends the tail when the value's text had exactly keep characters, so no later character
    // triggered the append.
    if ( count == keep )
      result.Append( newStrippedString.Substring( keep ) );
    return result.ToString();
  }
}

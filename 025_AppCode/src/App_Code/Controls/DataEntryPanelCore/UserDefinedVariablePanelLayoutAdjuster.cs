/*
 * Post-processes the HTML of a user-defined variable panel in three passes. Each pass rewrites the
 * one shared StringBuilderExt in place, and each later pass sees the output of the earlier ones.
 * The first wraps bare rows in a table when needed, the second merges duplicate style attributes
 * within a tag, and the third adds a missing '#' before six-digit hex colors.
 */
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Variables;
using System.Text.RegularExpressions;

namespace App_Code.Controls.DataEntryPanelCore
{
  public static class UserDefinedVariablePanelLayoutAdjuster
  {
    public static void Process(VariablePanelVariable variablePanelContext, StringBuilderExt layout)
    {
      FixMissingTableProblem(variablePanelContext, layout);
      FixMultipleStyleTags( layout );
      FixMissingPoundsInColors( layout );
    }

    private static void FixMultipleStyleTags( StringBuilderExt layout )
    {
      // Each match keeps the text before the first style and joins both style values with '; '.
      // The attributes between and after the two style attributes are not carried into the result.
      // Example: <td style='a:1' class='x' style="b:2"> becomes <td style="a:1; b:2">.
      var fixed1 = Regex.Replace( layout.ToString(),
                                  @"<(.*?)style=[""']([^'""]*?)[""']([^<>]*?)style=[""']([^'""]*?)[""']([^<>]*?)>",
                                  "<$1style=\"$2; $4\">",
                                  RegexOptions.IgnoreCase | RegexOptions.Singleline );

      layout.Clear();
      layout.Append(fixed1);
    }

    private static void FixMissingPoundsInColors( StringBuilderExt layout )
    {
      // The first pass matches only a bare <style> tag with no attributes. The second covers style
      // attribute values quoted with either quote kind.
      var fixed1 = Regex.Replace( layout.ToString(), 
        @"(<style>)(.*?)(</style>)",
        FixMissingPoundsInColors_StyleMatch,
        RegexOptions.IgnoreCase | RegexOptions.Singleline );

      fixed1 = Regex.Replace( fixed1,
        @"(style\s*=\s*[""'])(.*?)([""'])",
        FixMissingPoundsInColors_StyleMatch,
        RegexOptions.IgnoreCase | RegexOptions.Singleline );

      layout.Clear();
      layout.Append( fixed1 );
    }

    private static string FixMissingPoundsInColors_StyleMatch( Match match )
    {
      // Only group 2, the CSS body, is rewritten; the groups before and after it are put back
      // unchanged. Example: 'background-color: ff0000' gains a '#' because 'color:' matches inside
      // it. An existing '#' or a seventh hex digit stops the match.
      var fixed1 = Regex.Replace( match.Groups[ 2 ].Value,
        @"(background|color):(\s*)([0-9a-fA-F]{6})\b",
        "$1:$2#$3",
        RegexOptions.IgnoreCase | RegexOptions.Singleline );

      return match.Groups[ 1 ].Value + fixed1 + match.Groups[ 3 ].Value;
    }

    /// <summary>
    /// Wraps the layout in a table only when the panel's custom template starts, after any
    /// whitespace, with &lt;tr, and the group's layout type is not ExplicitWithSections.
    /// </summary>
    private static void FixMissingTableProblem( VariablePanelVariable variablePanelContext, StringBuilderExt layout )
    {
      // Chrome user defined variable table fix
      if( variablePanelContext.VariableGroup.LayoutTemplateType != LayoutTemplateType.ExplicitWithSections &&
          Regex.IsMatch( variablePanelContext.CustomLayoutTemplate, @"\A\s*<tr" ) )
      {
        // IE7 gets the table without width='100%'; the closing tag is appended in both branches.
        if( BrowserUtils.IsIE7() )
          layout.Insert( 0, "<table cellspacing='0' cellpadding='0'>" );
        else
          layout.Insert( 0, "<table width='100%' cellspacing='0' cellpadding='0'>" );
        layout.Append( "</table>" );
      }
    }
  }
}

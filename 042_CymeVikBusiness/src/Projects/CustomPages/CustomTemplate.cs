using CymeVik.Business.Subjects;
using CymeVik.Core.Value;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace CymeVik.Business.Projects.CustomPages
{
  /// <summary>
  /// Class CustomTemplate
  /// </summary>
  public class CustomTemplate
  {
    /// <summary>
    /// Gets or sets the title.
    /// </summary>
    /// <value>The title.</value>
    public String Title { get; set; }

    /// <summary>
    /// Gets or sets the CSS.
    /// </summary>
    /// <value>The CSS.</value>
    public String Css { get; set; }

    /// <summary>
    /// Gets or sets the HTML.
    /// </summary>
    /// <value>The HTML.</value>
    public String Html { get; set; }

    /// <summary>
    /// Gets or sets the script.
    /// </summary>
    /// <value>The script.</value>
    public String Script { get; set; }

    /// <summary>
    /// Initializes a new instance of the <see
    /// cref="CustomTemplate" /> class.
    /// </summary>
    public CustomTemplate()
    {
      Title = "";
      Css = "";
      Html = "";
      Script = "";
    }

    /// <summary>
    /// Replaces the entity variables.
    /// </summary>
    /// <param name="project">A <see cref="ProjectValue"/> to use.</param>
    /// <param name="subject">The <see cref="Subject"/> to use</param>
    public void ReplaceEntityVariables(ProjectValue project, Subject subject = null)
    {
      if (project != null)
      {
        ReplaceProjectVariables(project);
      }

      if (subject != null)
      {
        ReplaceSubjectVariables(subject);
      }

    }

    /// <summary>
    /// Modifies the definition such that the Javascript tags are replaced by the approriate
    /// elements and the corresponding javascript code is appended to the script.
    /// </summary>
    public void ReplaceJavaScriptTags()
    {
      // These self-assignments change nothing.
      Css = Css;
      Html = Html;
      Script = Script;

      var tags = GetJavaScriptTags(Html);
      var scriptAdditions = new StringBuilder();

      // Each match is replaced in turn, so a tag that occurs twice is listed twice and adds a
      // duplicate script line; a tag is replaced only where no letter or digit follows it.
      foreach (var tag in tags)
      {
        Html = Regex.Replace(Html, @"(?<!\w)@" + tag + "(?![a-zA-Z0-9])", "<span class='StxInlineReplace" + tag + "'></span>");
        // For tag Age this emits $('.StxInlineReplaceAge').html(Age); which assumes a script
        // variable with the same name as the tag.
        scriptAdditions.AppendFormat("$('.StxInlineReplace{0}').html({0});", tag);
      }

      // The document-ready wrapper is added only when at least one tag was found, so Script stays
      // unchanged when there are no tags.
      if (scriptAdditions.Length > 0)
      {
        scriptAdditions.Insert(0, "$(function() {");
        scriptAdditions.Append("});");
      }

      Script += scriptAdditions.ToString();
    }

    /// <summary>
    /// Gets the java script tags.
    /// </summary>
    /// <param name="input">The input.</param>
    /// <returns>IEnumerable&lt;System.String&gt;.</returns>
    public static IEnumerable<String> GetJavaScriptTags(String input)
    {
      // A tag starts with a letter after @ and runs through letters and digits, so "@a1b" yields
      // "a1b"; an @ after a word character, as in an e-mail address, does not match.
      var matches = Regex.Matches(input, @"(?<!\w)@[a-zA-Z][a-zA-Z0-9]*", RegexOptions.IgnoreCase);

      var tags = new List<String>();

      foreach (Match match in matches)
      {
        var tag = match.Value.Substring(1);
        tags.Add(tag);
      }

      return tags;
    }

    /// <summary>
    /// Replaces the variable code.
    /// </summary>
    /// <param name="code">The code.</param>
    /// <param name="value">The value.</param>
    public void ReplaceVariableCode(String code, String value)
    {
      Title = Replace(code, Title, value);
      Html = Replace(code, Html, value);
      Script = Replace(code, Script, value);
    }

    /// <summary>
    /// Replaces the specified code.
    /// </summary>
    /// <param name="code">The code.</param>
    /// <param name="value">The value.</param>
    /// <param name="replaceValue">The replace value.</param>
    /// <returns>System.String.</returns>
    public static string Replace(string code, string value, string replaceValue)
    {
      // Null becomes empty so Regex.Replace removes the code rather than throwing.
      replaceValue = replaceValue ?? "";
      var replaced = value;

      // code is used as a regex pattern without escaping, so regex characters in it change the
      // match; matching ignores case.
      replaced = Regex.Replace(
          replaced, "#" + code + "#",
          replaceValue, RegexOptions.IgnoreCase);
      // The first pass replaces the delimited form "#Code#" whole, so this pass handles the
      // bare "#Code" form.
      replaced = Regex.Replace(
          replaced, "#" + code + "\\b",
          replaceValue, RegexOptions.IgnoreCase);

      return replaced;
    }

    /// <summary>
    /// Replaces the project variables.
    /// </summary>
    /// <param name="project">A <see cref="ProjectValue"/> to use.</param>
    private void ReplaceProjectVariables(ProjectValue project)
    {
      ReplaceEncodedVariableCode("ProjectName", project.Name);
    }

    /// <summary>
    /// Replaces the variable code, encoding the value for the HTML and the script.
    /// </summary>
    /// <param name="code">The code.</param>
    /// <param name="value">The value.</param>
    private void ReplaceEncodedVariableCode(String code, String value)
    {
      Title = Replace(code, Title, value);
      Html = Replace(code, Html, WebUtility.HtmlEncode(value));
      Script = Replace(code, Script, EncodeForScript(value));
    }

    /// <summary>
    /// Encodes a value for use inside a JavaScript string literal.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <returns>System.String.</returns>
    private static string EncodeForScript(string value)
    {
      // Null or empty input is returned as is; Replace then turns a null into an empty string.
      if (string.IsNullOrEmpty(value))
      {
        return value;
      }

      var builder = new StringBuilder(value.Length);
      foreach (var c in value)
      {
        if (char.IsLetterOrDigit(c) || c == ' ' || c == '.' || c == '-' || c == '_' || c == ',')
        {
          builder.Append(c);
        }
        else
        {
          builder.AppendFormat("\\u{0:x4}", (int)c);
        }
      }

      return builder.ToString();
    }

    /// <summary>
    /// Replaces the subject variables.
    /// </summary>
    /// <param name="subject">The subject.</param>
    private void ReplaceSubjectVariables(Subject subject)
    {
      ReplaceEncodedVariableCode("FirstName", subject.Name1);
      ReplaceEncodedVariableCode("MiddleInitial", subject.MiddleInitial);
      ReplaceEncodedVariableCode("LastName", subject.Name2);
    }
  }
}

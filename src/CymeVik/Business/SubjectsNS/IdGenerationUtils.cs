/*
 * Builds subject IDs from a brace-tag template and validates such templates and their prefix
 * lists. CreateSubjectId substitutes {Prefix} and {SiteCode} first, then turns every remaining tag
 * into a composite-format slot for the sequence number, and finishes with a single string.Format
 * call. GetSubjectIdTemplateErrors runs three checks in order: brace balance, then tag names, then
 * required tags. Each later check runs only if the earlier ones found nothing. GetPrefix cycles
 * through a comma-separated prefix list using the 1-based sequence number.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;
using CymeVik.Core;

namespace CymeVik.Business.SubjectsNS
{
  public static class IdGenerationUtils
  {
    private const string MatchTagNamesRegEx = "{([^[{]*)}";
    private const string MatchTemplateIdTagRegex = "{([^{}]+)";
    public const string PrefixTag = "Prefix";
    public const string SiteCodeTag = "SiteCode";

    // {subj:03}
    private const string SequenceNumericPrecisionTagMatchRegex = @"{(?<1>[^{;]*?):(?<2>[^{;]*?)}";

    /// <summary>
    /// Group 1 is the tag name and group 2 is the text after the colon; CreateSubjectId keeps only
    /// group 2 as the format.
    /// </summary>
    private static readonly Regex
      SubjectIdRegex = new Regex(SequenceNumericPrecisionTagMatchRegex, RegexOptions.IgnoreCase);

    public static bool ContainsPrefixTag(string template)
    {
      return StringUtils.Contains(template, "{Prefix}");
    }

    public static bool ContainsSiteCodeTag(string template)
    {
      return StringUtils.Contains(template, "{SiteCode}");
    }

    /// <summary>
    /// For example, template "{Prefix}-{seq:000}", a two-entry prefix list "A,B" and sequence 3
    /// give prefix "A" (index (3-1)%2=0), then "A-{0:000}", then "A-003".
    /// </summary>
    public static string CreateSubjectId(string template, int subjectsSequenceNumber, string templatePrefixList, string siteCode = null)
    {
      var subjectId = StringUtils.ReplaceCaseInsensitive(template, "{Prefix}", GetPrefix(templatePrefixList, subjectsSequenceNumber) ?? "");
      subjectId = StringUtils.ReplaceCaseInsensitive(subjectId, "{SiteCode}", siteCode ?? "");
      // This must run before the plain-tag pass, whose pattern excludes ':', so formatted tags
      // keep their format string.
      subjectId = SubjectIdRegex.Replace(subjectId, "{0:$2}");
      // Tags without a ":" format become "{0}", so string.Format puts the plain sequence number there.
      subjectId = Regex.Replace(subjectId, "{[^{}:;]*}", "{0}");
      // Every slot is {0}, so all sequence tags in the template receive the same number.
      subjectId = string.Format(subjectId, subjectsSequenceNumber);

      return subjectId;
    }

    public static List<ValidationMessage> GetTemplatePrefixErrors(string templatePrefixList)
    {
      var errors = new List<ValidationMessage>();

      // Null or empty means no prefixes are in use, which is not an error.
      if (string.IsNullOrEmpty(templatePrefixList))
      {
        return errors;
      }

      var prefixList = StringUtils.GetListFromDelimiter(templatePrefixList, ",");

      foreach (var prefix in prefixList)
      {
        // Empty entries, such as the one between the commas in "A,,B", get their own error without
        // a value.
        if (string.IsNullOrWhiteSpace(prefix))
        {
          errors.Add(new ValidationMessage("InvalidTemplatePrefixNull"));
        }
        else if (Regex.IsMatch(prefix.Trim(), "[^a-zA-Z0-9]"))
        {
          // Each entry is trimmed before the check, so surrounding spaces are allowed but any
          // inner non-alphanumeric character is reported.
          errors.Add(new ValidationMessage("InvalidTemplatePrefix", prefix.Trim()));
        }
      }

      return errors;
    }

    public static List<ValidationMessage> GetSubjectIdTemplateErrors(string template, IEnumerable<string> validTags, IEnumerable<string> requiredTags = null)
    {
      if (string.IsNullOrEmpty(template))
      {
        return new List<ValidationMessage>();
      }

      if (requiredTags == null)
      {
        // With no required tags given, the template must contain at least a seq tag, matched
        // case-insensitively.
        requiredTags = new[] { "seq" };
      }

      var sbTagRegex = new StringBuilder();

      foreach (var validTag in validTags)
      {
        if (sbTagRegex.Length > 0)
        {
          sbTagRegex.Append("|");
        }

        // Each valid tag becomes an anchored alternative, for example "^seq$|^Prefix$". The tags
        // are inserted as regex patterns, not escaped text.
        sbTagRegex.AppendFormat("^{0}$", validTag);
      }

      var validTemplateTagRegex = sbTagRegex.ToString();

      var errors = GetInvalidValidBraceErrors(template);

      // Tag parsing assumes balanced, non-nested braces, so it is skipped when the brace check has
      // already failed.
      if (errors.Count == 0)
      {
        errors.AddRange(GetSubjectIdTemplateInvalidTagErrors(template, validTemplateTagRegex));
      }

      if (errors.Count == 0)
      {
        errors.AddRange(GetSubjectIdTemplateRequiredTagErrors(template, requiredTags));
      }

      return errors;
    }

    private static List<ValidationMessage> GetInvalidValidBraceErrors(string randomizationIdTemplate)
    {
      var errors = new List<ValidationMessage>();

      var checkBraceCount = 0;
      // A running depth above 1 means a '{' appeared inside an open tag, and a depth below 0 means
      // a '}' came before its '{'. Either case stops the scan at the first fault.
      foreach (var c in randomizationIdTemplate)
      {
        if (c == '{') checkBraceCount++;
        if (c == '}') checkBraceCount--;
        if (checkBraceCount > 1)
        {
          errors.Add(new ValidationMessage("InvalidTemplateIdNoClosingBrace"));
          break;
        }
        if (checkBraceCount < 0)
        {
          errors.Add(new ValidationMessage("InvalidTemplateIdNoOpeningBrace"));
          break;
        }
      }

      // A positive depth after the scan means a tag was opened but never closed, for example
      // "{seq".
      if (checkBraceCount > 0)
      {
        errors.Add(new ValidationMessage("InvalidTemplateIdNoClosingBrace"));
      }

      if (checkBraceCount < 0)
      {
        errors.Add(new ValidationMessage("InvalidTemplateIdNoOpeningBrace"));
      }

      return errors;
    }

    internal static string GetPrefix(string templatePrefixList, int sequenceNumber)
    {
      if (string.IsNullOrEmpty(templatePrefixList))
      {
        return null;
      }

      var prefixList = StringUtils.GetListFromDelimiter(templatePrefixList, ",");
      // Sequence 1 maps to the first prefix, and values of zero or below are clamped to it. With
      // three prefixes, sequence 4 wraps back to index 0.
      sequenceNumber--; //  Sequence number is 1-based

      if (sequenceNumber < 0)
      {
        sequenceNumber = 0;
      }

      var index = sequenceNumber % prefixList.Count;

      return prefixList[index].Trim();
    }

    private static List<ValidationMessage> GetSubjectIdTemplateInvalidTagErrors(string template, string validTemplateTagRegex)
    {
      var errors = new List<ValidationMessage>();

      MatchCollection mc = Regex.Matches(template, MatchTemplateIdTagRegex);

      foreach (Match m in mc)
      {
        // The capture covers all the text inside the braces, including any ":format" suffix, so
        // the valid-tag patterns must match that whole text.
        var tag = m.Groups[1].Value.Trim();
        if (!Regex.IsMatch(tag, validTemplateTagRegex, RegexOptions.IgnoreCase))
        {
          errors.Add(new ValidationMessage("InvalidTemplateIdFormatTag", tag));
        }
      }

      return errors;
    }

    private static IEnumerable<ValidationMessage> GetSubjectIdTemplateRequiredTagErrors(string template, IEnumerable<string> requiredTags)
    {
      // Both the template and the required tags are lowercased, so this check is case-insensitive.
      var tags = GetTagNames(template.ToLower());
      var errors = new List<ValidationMessage>();
      var sb = new StringBuilder();
      foreach (var tag in requiredTags)
      {
        if (!tags.Contains(tag.ToLower()))
        {
          if (sb.Length > 0)
          {
            sb.Append(", ");
          }
          sb.Append(tag);
        }
      }

      if (sb.Length > 0)
      {
        // All missing tags are joined into one message, for example "seq, SiteCode", keeping their
        // original casing.
        errors.Add(new ValidationMessage("InvalidTemplateIdRequiredTagsMissing", sb.ToString()));
      }

      return errors;
    }

    private static List<string> GetTagNames(string template)
    {
      var tags = new List<string>();

      MatchCollection mc = Regex.Matches(template, MatchTagNamesRegEx);

      foreach (Match m in mc)
      {
        var tag = m.Groups[1].Value;
        if (tag.Contains(":"))
        {
          // Only the part before the first colon counts as the tag name, so "{seq:000}" yields
          // "seq".
          tag = tag.Split(new[] { ':' })[0];
        }
        tags.Add(tag);
      }
      return tags;
    }
  }
}

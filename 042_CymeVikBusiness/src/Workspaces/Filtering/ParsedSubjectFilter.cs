/*
 * Rewrites a subject filter so each #alias outside comments and quotes becomes [alias], and
 * collects the alias names it sees. Parse runs once from the constructor, using the cursor and
 * builder fields inherited from the base class; ProcessPound and ProcessAliasValue append the
 * rewrite and return the index the loop resumes after.
 */
using System;
using System.Collections;
using System.Text;
using CymeVik.Common.Core.Utils;
using CymeVik.Core;

namespace CymeVik.Business.Workspaces.Filtering
{
  public class ParsedSubjectFilter : ExpressionParsingBase
  {
    private readonly String _parsedFilter;
    /// <summary>
    /// Used as a set keyed by alias name; the values stay null.
    /// </summary>
    private readonly IDictionary _aliases = CollectionUtils.CreateCaseInsensitiveHashtable();

    public IDictionary Aliases
    {
      get { return _aliases; }
    }

    public String ParsedFilter
    {
      get { return _parsedFilter; }
    }

    public ParsedSubjectFilter(String filterString)
    {
      _parsedFilter = Parse(filterString);
    }

    private String Parse(String filterString)
    {
      if (StringUtils.IsEmpty(filterString)) return "";

      _expressionBeingProcessed = filterString;
      _expressionBuilder = new StringBuilder(filterString.Length);

      for (int i = 0; i < _expressionBeingProcessed.Length; i++)
      {
        char character = _expressionBeingProcessed[i];
        // Commented text is dropped before any quote handling is reached.
        if (SetCommentProcessingFields(i) || _isInComment) continue;
        if (SetQuoteProcessingFields(i))
        {
          _expressionBuilder.Append(character);
          continue;
        }

        // Quoted text is copied unchanged, so a '#' inside quotes is not treated as an alias.
        if (_isInQuote)
        {
          _expressionBuilder.Append(character);
          continue;
        }

        if (AtPound(i))
        {
          i = ProcessPound(i);
        }
        else
        {
          _expressionBuilder.Append(character);
        }
      }
      return _expressionBuilder.ToString();
    }

    private int ProcessAliasValue(String @alias, int indexAtEndOfAlias)
    {
      _expressionBuilder.Append("[" + @alias + "]");
      // 'Site.Name' is written as [Site.Name] but recorded as 'Site'.
      int nextIndex = alias.IndexOf(".");
      nextIndex = nextIndex == -1 ? alias.Length : nextIndex;
      @alias = @alias.Substring(0, nextIndex);
      _aliases[@alias] = null;
      return indexAtEndOfAlias;
    }

    private int ProcessPound(int indexOfPound)
    {
      String constantAlias = GetAlias(indexOfPound);
      if (constantAlias.Length == 0)
      {
        _expressionBuilder.Append("#");
        return indexOfPound;
      }

      // With the pound at 4 and an alias of length 5, this returns 9, and the loop's own increment
      // then resumes at 10.
      int indexAtEndOfAlias = indexOfPound + constantAlias.Length;

      return ProcessAliasValue(constantAlias, indexAtEndOfAlias);
    }

    protected override bool IsValidAliasCharacter(char character)
    {
      return base.IsValidAliasCharacter(character) || character == '.';
    }
  }
}

/*
 * Sorts collections by SQL-like sort strings such as 'Name DESC, Age'. ParseExpressions turns a
 * string into NameValue pairs of field and optional direction, IsAscending interprets the
 * direction, and BuildSortExpression turns pairs back into a string. That round trip lets
 * ReverseSortDirection parse, flip and rebuild an expression. The sort methods chain OrderBy and
 * ThenBy once per key, reading values by reflection on objects, with dotted paths, or by column
 * name on DataRows.
 */
namespace CymeVik.Common.Core.Utils
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Data;
  using System.Linq;
  using System.Reflection;

  /// <summary>
  ///   An array of extension methods designed to aid in working with collections in C# 3.0
  /// </summary>
  public static class LinqUtils
  {
    /// <summary>
    /// Example: the pairs ('Name','desc') and ('Age', null) give 'Name DESC, Age'. Ascending keys
    /// get no suffix, and an empty input gives an empty string.
    /// </summary>
    public static string BuildSortExpression(IEnumerable<NameValue> expressions)
    {
      string newSortExpression = "";
      foreach(NameValue expression in expressions)
      {
        if(newSortExpression.Length > 0)
          newSortExpression += ", ";

        newSortExpression += expression.Name;
        if(!IsAscending(expression))
          newSortExpression += " DESC";
      }

      return newSortExpression;
    }

    /// <summary>
    /// Value must hold a string or be null, since it is cast directly. Case is ignored, so 'desc'
    /// and 'Descending' both mean descending, null or empty means ascending, and anything else
    /// throws.
    /// </summary>
    static bool IsAscending(NameValue expression)
    {
      var direction = (string) expression.Value;

      if(String.IsNullOrEmpty(direction))
        return true;

      string sortDirection = direction.ToUpper();
      if(sortDirection == "ASC" || sortDirection == "ASCENDING")
        return true;

      if(sortDirection == "DESC" || sortDirection == "DESCENDING")
        return false;

      throw new Exception("Invalid sort direction: " + direction);
    }

    public static IList<NameValue> ParseExpressions(string sortExpression)
    {
      // Each comma-separated part is trimmed, its inner whitespace collapsed, then split on a
      // space. One token is a name with a null direction; two are name and direction. The
      // direction is not checked here; IsAscending rejects bad ones later.
      string[] expressions = sortExpression.Split(',');
      var nameValues = new List<NameValue>();

      string unparseableExpressions = "";
      foreach(string expression in expressions)
      {
        string[] name = StringUtils.RemoveExtraWhitespace(expression.Trim()).Split(' ');
        if(name.Length == 1)
          nameValues.Add(new NameValue(name[0], null));
        // ReSharper disable once RedundantIfElseBlock
        else if(name.Length == 2)
          nameValues.Add(new NameValue(name[0], name[1]));
        else
        {
          // Parts with three or more tokens are gathered so that a single exception lists them
          // all, e.g. 'Name, A B C' reports the 'A B C' part.
          if(unparseableExpressions.Length > 0)
            unparseableExpressions += ", ";
          unparseableExpressions += expression;
        }
      }

      if(unparseableExpressions.Length > 0)
        throw new Exception("Invalid Expressions: " + unparseableExpressions);
      return nameValues;
    }

    public static string ReverseSortDirection(string expression)
    {
      IList<NameValue> expressions = ParseExpressions(expression);
      // Every key is flipped: 'Name, Age DESC' parses to Name/null and Age/DESC, becomes Name/DESC
      // and Age/ASC, and rebuilds as 'Name DESC, Age'.
      foreach(NameValue nv in expressions)
        nv.Value = IsAscending(nv) ? "DESC" : "ASC";
      return BuildSortExpression(expressions);
    }

    [System.Diagnostics.Conditional("DEBUG")]
    static void ValidateSortExpression(IEnumerable collection, string sortExpression)
    {
      CollectionUtils.GetFirstElement(collection);
    }

    [System.Diagnostics.Conditional("DEBUG")]
    static void ValidateSortExpression(Type type, string sortExpression)
    {
      ParseExpressions(sortExpression).Select(e => e.Name).ToArray();
    }

    public static IList SortCollection(this IEnumerable collection, string sortExpression)
    {
      // Items are viewed as object, so each field is looked up on the item's runtime type; the
      // result is a new List<object>.
      return SortCollection<object>(collection.Cast<object>(), sortExpression);
    }

    public static List<T> SortCollection<T>(this IEnumerable<T> collection, string sortExpression)
    {
      // Whitespace-only strings are treated like empty ones.
      if(String.IsNullOrEmpty(sortExpression) || sortExpression.Trim().Length == 0)
        return collection.ToList();

      IList<NameValue> expressions = ParseExpressions(sortExpression);

      // The first key starts the ordering and later keys only break ties; an empty sort expression
      // returns the items in their original order above.
      IOrderedEnumerable<T> enumerable = null;
      foreach(NameValue exp in expressions)
      {
        // field is a fresh local on each pass, so each lambda captures its own key name. The sorts
        // are stable and run only when ToList enumerates below.
        string field = exp.Name;
        if(IsAscending(exp))
        {
          if(enumerable == null)
            enumerable = collection.OrderBy(t => GetOrderByFieldValue(t, field));
          else
            enumerable = enumerable.ThenBy(t => GetOrderByFieldValue(t, field));
        }
        else
        {
          if(enumerable == null)
            enumerable = collection.OrderByDescending(t => GetOrderByFieldValue(t, field));
          else
            enumerable = enumerable.ThenByDescending(t => GetOrderByFieldValue(t, field));
        }
      }

      // ReSharper disable once PossibleNullReferenceException
      return enumerable.ToList();
    }

    /// <summary>
    /// Walks a dotted path one property at a time, e.g. 'Address.City' reads Address and then City.
    /// Names match case-insensitively among public instance properties, using each intermediate
    /// value's runtime type. A null anywhere on the path yields null, which the default comparer
    /// orders first in ascending sorts. A name with no matching property makes GetProperty return
    /// null, and the call throws.
    /// </summary>
    internal static object GetOrderByFieldValue(object o, string field)
    {
      if(o == null)
        return null;
      Type objectType = o.GetType();

      string[] fields = new string[] {field};
      if (field.Contains("."))
      {
        fields = field.Split(".".ToCharArray());
      }

      object value = o;
      Type valueType = objectType;
      // ReSharper disable once ForCanBeConvertedToForeach
      for (int i = 0; i < fields.Length; ++i)
      {
        value = valueType.GetProperty(fields[i], BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase).GetValue(value,null);
        if (value == null) return null;
        valueType = value.GetType();
      }
      return value;
    }

    /// <summary>
    /// Rows are keyed by column name, and null cells are keyed as default(T) instead of DBNull. The
    /// sorted rows are cast to T at the end, so T must be a type each DataRow can be cast to.
    /// </summary>
    public static List<T> SortCollectionOfDataRows<T>(IEnumerable<DataRow> collection, string sortExpression)
    {
      if(String.IsNullOrEmpty(sortExpression) || sortExpression.Trim().Length == 0)
        return collection.Cast<T>().ToList();

      IList<NameValue> expressions = ParseExpressions(sortExpression);

      IOrderedEnumerable<DataRow> enumerable = null;
      foreach(NameValue exp in expressions)
      {
        string field = exp.Name;
        if(IsAscending(exp))
        {
          if(enumerable == null)
            enumerable = collection.OrderBy(t => (t.IsNull(field)) ? default(T) : t[field]);
          else
            enumerable = enumerable.ThenBy(t => (t.IsNull(field)) ? default(T) : t[field]);
        }
        else
        {
          if(enumerable == null)
            enumerable = collection.OrderByDescending(t => (t.IsNull(field)) ? default(T) : t[field]);
          else
            enumerable = enumerable.ThenByDescending(t => (t.IsNull(field)) ? default(T) : t[field]);
        }
      }

      // ReSharper disable once PossibleNullReferenceException
      return enumerable.Cast<T>().ToList();
    }
  }
}

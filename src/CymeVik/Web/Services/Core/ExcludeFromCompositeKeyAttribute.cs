using System;

namespace CymeVik.Web.Services.Core
{
  /// <summary>
  /// Lists fields to be excluded from producing composite key.
  /// </summary>
  [AttributeUsage(AttributeTargets.Method, Inherited = true)]
  public class ExcludeFromCompositeKeyAttribute : Attribute
  {
    #region Constructors

    /// <summary>
    /// The field names are stored as given. Called with no arguments, Fields is an empty array, not
    /// null.
    /// </summary>
    public ExcludeFromCompositeKeyAttribute(params string[] fields)
    {
      this.Fields = fields;
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Only the constructor sets this, so the list is fixed once the attribute is applied.
    /// </summary>
    public string[] Fields { get; private set; }

    #endregion
  }
}

/*
 * Declares the PropertyMetadata set for one query revision: the query id, the action and its date
 * and user, and optional type, status and text fields.
 */
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Core.Value;
using System;

namespace CymeVik.Business.Metadata
{
  /// <summary>
  /// Class QueryRevisionMetadata
  /// </summary>
  public class QueryRevisionMetadata : MetadataBase<object>
  {
    public readonly PropertyMetadata QueryId = new PropertyMetadata("QueryId", true, null, typeof(int), null, null);

    public readonly PropertyMetadata ActionDate = new PropertyMetadata("ActionDate", true, null, typeof(DateTime), null, null);

    public readonly PropertyMetadata UserId = new PropertyMetadata("UserId", true, null, typeof(int), null, null);

    /// <summary>
    /// ActionTaken is a one-character string with the flag set; VariableValueRevisionMetadata
    /// declares it with the flag cleared.
    /// </summary>
    public readonly PropertyMetadata ActionTaken = new PropertyMetadata("ActionTaken", true, 1, typeof(string), null, null);

    /// <summary>
    /// TypeId and StatusId pass false here, although QueryMetadata passes true for entries of the
    /// same names.
    /// </summary>
    public readonly PropertyMetadata TypeId = new PropertyMetadata("TypeId", false, null, typeof(int), null, null);

    public readonly PropertyMetadata StatusId = new PropertyMetadata("StatusId", false, null, typeof(int), null, null);

    public readonly PropertyMetadata Description = new PropertyMetadata("Description", false, 500, typeof(string), null, null);

    public readonly PropertyMetadata Comment = new PropertyMetadata("Comment", false, 500, typeof(string), null, null);
  }
}

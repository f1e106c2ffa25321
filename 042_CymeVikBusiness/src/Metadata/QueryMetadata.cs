/*
 * Declares the PropertyMetadata set for a query: its ids, its status and type, its dates, its text
 * fields, and the variable value it refers to. Each entry passes the field name, a flag, a size
 * for the string fields, and the field's type. Status and type each appear twice, once with an
 * enum type and once as an integer id.
 */
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Core.Value;
using System;

namespace CymeVik.Business.Metadata
{
  /// <summary>
  /// Class QueryMetadata
  /// </summary>
  public class QueryMetadata : MetadataBase<object>
  {
    /// <summary>
    /// Comment and Description share the same shape: string, size 500, flag false.
    /// </summary>
    public readonly PropertyMetadata Comment = new PropertyMetadata("Comment", false, 500, typeof(string), null, null);

    public readonly PropertyMetadata EncounterDate = new PropertyMetadata("EncounterDate", false, null, typeof(DateTime), null, null);

    public readonly PropertyMetadata IntervalName = new PropertyMetadata("IntervalName", false, 80, typeof(string), null, null);

    public readonly PropertyMetadata VariableGroupId = new PropertyMetadata("VariableGroupId", true, null, typeof(int), null, null);

    public readonly PropertyMetadata Revision = new PropertyMetadata("Revision", true, null, typeof(int), null, null);

    /// <summary>
    /// Status and Type carry their enum types, while StatusId and TypeId further down are separate
    /// integer entries, and all four have the flag set.
    /// </summary>
    public readonly PropertyMetadata Status = new PropertyMetadata("Status", true, null, typeof(QueryStatus), null, null);

    public readonly PropertyMetadata Type = new PropertyMetadata("Type", true, null, typeof(QueryType), null, null);

    public readonly PropertyMetadata VariableId = new PropertyMetadata("VariableId", true, null, typeof(int), null, null);

    /// <summary>
    /// QueryId and EncounterId pass false as their flag, unlike ProjectId, SubjectId and
    /// VariableId.
    /// </summary>
    public readonly PropertyMetadata QueryId = new PropertyMetadata("QueryId", false, null, typeof(int), null, null);

    public readonly PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", true, null, typeof(int), null, null);

    public readonly PropertyMetadata SubjectId = new PropertyMetadata("SubjectId", true, null, typeof(int), null, null);

    public readonly PropertyMetadata EncounterId = new PropertyMetadata("EncounterId", false, null, typeof(int), null, null);

    /// <summary>
    /// VariableIdentity is an integer entry of its own, separate from VariableId, and also has the
    /// flag set.
    /// </summary>
    public readonly PropertyMetadata VariableIdentity = new PropertyMetadata("VariableIdentity", true, null, typeof(int), null, null);

    public readonly PropertyMetadata TypeId = new PropertyMetadata("TypeId", true, null, typeof(int), null, null);

    public readonly PropertyMetadata StatusId = new PropertyMetadata("StatusId", true, null, typeof(int), null, null);

    public readonly PropertyMetadata Description = new PropertyMetadata("Description", false, 500, typeof(string), null, null);

    /// <summary>
    /// VariableValue takes int.MaxValue as its size, the same as the long text fields in the other
    /// metadata classes.
    /// </summary>
    public readonly PropertyMetadata VariableValue = new PropertyMetadata("VariableValue", false, int.MaxValue, typeof(string), null, null);

    public readonly PropertyMetadata PickListDisplayName = new PropertyMetadata("PickListDisplayName", false, 256, typeof(string), null, null);

    public readonly PropertyMetadata IsDeleted = new PropertyMetadata("IsDeleted", true, null, typeof(Boolean), null, null);

    /// <summary>
    /// GlobalId is the only Guid-typed entry here.
    /// </summary>
    public readonly PropertyMetadata GlobalId = new PropertyMetadata("GlobalId", true, null, typeof(Guid), null, null);

    public readonly PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", false, null, typeof(DateTime), null, null);
  }
}

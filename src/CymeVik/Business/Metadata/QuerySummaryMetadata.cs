/*
 * Lists the properties of a query summary row as readonly PropertyMetadata fields. Each field
 * passes the name string, a boolean, a number and the value's CLR type. The number is given only
 * for the string-typed entries and is null for all others. Unlike most neighbouring metadata
 * classes, this one derives from no base class, so callers get nothing beyond these fields. Each
 * instance builds its own PropertyMetadata objects when it is constructed.
 */
using System;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Metadata
{
  public class QuerySummaryMetadata
  {
    public readonly PropertyMetadata Id = new PropertyMetadata("Id", true, default(int?), typeof(int));
    public readonly PropertyMetadata EncounterId = new PropertyMetadata("EncounterId", false, default(int?), typeof(int));
    /// <summary>
    /// EncounterDate passes a null int? even though it is typed DateTime, as every non-string entry
    /// in this class does.
    /// </summary>
    public readonly PropertyMetadata EncounterDate = new PropertyMetadata("EncounterDate", false, default(int?), typeof(DateTime));
    public readonly PropertyMetadata Description = new PropertyMetadata("Description", false, 500, typeof(string));
    public readonly PropertyMetadata IntervalName = new PropertyMetadata("IntervalName", false, 80, typeof(string));
    public readonly PropertyMetadata PickListDisplayName = new PropertyMetadata("PickListDisplayName", false, 256, typeof(string));
    /// <summary>
    /// Status and Type are declared as plain int rather than as an enum type, unlike Status in the
    /// revision class that follows.
    /// </summary>
    public readonly PropertyMetadata Status = new PropertyMetadata("Status", true, default(int?), typeof(int));
    public readonly PropertyMetadata Type = new PropertyMetadata("Type", true, default(int?), typeof(int));
    public readonly PropertyMetadata VariableGroupId = new PropertyMetadata("VariableGroupId", true, default(int?), typeof(int));
    public readonly PropertyMetadata Revision = new PropertyMetadata("Revision", true, default(int?), typeof(int));
    public readonly PropertyMetadata VariableId = new PropertyMetadata("VariableId", true, default(int?), typeof(int));
    /// <summary>
    /// VariableValue is typed Object, so this descriptor does not fix the runtime type of the
    /// stored value.
    /// </summary>
    public readonly PropertyMetadata VariableValue = new PropertyMetadata("VariableValue", false, default(int?), typeof(Object));
    public readonly PropertyMetadata Opened = new PropertyMetadata("Opened", true, default(int?), typeof(DateTime));
    public readonly PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, default(int?), typeof(DateTime));
    public readonly PropertyMetadata Comment = new PropertyMetadata("Comment", false, 500, typeof(string));
  }
}

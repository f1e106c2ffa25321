/*
 * Describes one revision of a queried variable value as readonly PropertyMetadata fields, with no
 * base class, like QuerySummaryMetadata. Each entry pairs a name with a boolean, a number and a
 * CLR type. The number is given only for ChangeReason and Username.
 */
using System;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Metadata
{
  public class QueryVariableValueRevisionMetadata
  {
    public readonly PropertyMetadata ActionDate = new PropertyMetadata("ActionDate", false, default(int?), typeof (DateTime));
    /// <summary>
    /// ChangeReason passes 3000, the largest number among the string entries here.
    /// </summary>
    public readonly PropertyMetadata ChangeReason = new PropertyMetadata("ChangeReason", false, 3000, typeof (string));
    public readonly PropertyMetadata Revision = new PropertyMetadata("Revision", true, default(int?), typeof (int));
    /// <summary>
    /// Status uses the QueryStatus enum as its type, which is what the Enums import is for.
    /// </summary>
    public readonly PropertyMetadata Status = new PropertyMetadata("Status", true, default(int?), typeof (QueryStatus));
    public readonly PropertyMetadata StatusDate = new PropertyMetadata("StatusDate", false, default(int?), typeof (DateTime));
    public readonly PropertyMetadata UserId = new PropertyMetadata("UserId", false, default(int?), typeof (int));
    public readonly PropertyMetadata Username = new PropertyMetadata("Username", false, 80, typeof(string));
    public readonly PropertyMetadata VariableValue = new PropertyMetadata("VariableValue", false, default(int?), typeof (Object));
  }
}

/*
 * Describes a variable group's id, display order and completion status. All three pass true and a
 * null numeric argument.
 */
using System;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Metadata
{
  public class VariableGroupStatusMetadata : MetadataBase<Object>
  {
    public readonly PropertyMetadata Id = new PropertyMetadata("Id", true, default(int?), typeof (int));
    public readonly PropertyMetadata DisplayOrder = new PropertyMetadata("DisplayOrder", true, default(int?), typeof (int));
    /// <summary>
    /// The field is named Status, but the name string passed is "DataCompletionStatus", so anything
    /// going by the name string sees that name, not Status.
    /// </summary>
    public readonly PropertyMetadata Status = new PropertyMetadata("DataCompletionStatus", true, default(int?), typeof (DataCompletionStatus));
  }
}

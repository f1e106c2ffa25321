/*
 * Declares the PropertyMetadata set for one revision of a variable value: when and by whom the
 * action happened, its index, the variable, and the value itself.
 */
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Core.Value;
using System;

namespace CymeVik.Business.Metadata
{
  public class VariableValueRevisionMetadata : MetadataBase<object>
  {
    public readonly PropertyMetadata ActionDate = new PropertyMetadata("ActionDate", true, null, typeof(DateTime), null, null);

    public readonly PropertyMetadata ActionIndex = new PropertyMetadata("ActionIndex", true, null, typeof(int), null, null);

    /// <summary>
    /// ActionTaken has the flag cleared here, although QueryRevisionMetadata declares it with the
    /// flag set.
    /// </summary>
    public readonly PropertyMetadata ActionTaken = new PropertyMetadata("ActionTaken", false, 1, typeof(string), null, null);

    public readonly PropertyMetadata UserId = new PropertyMetadata("UserId", true, null, typeof(int), null, null);

    /// <summary>
    /// Taken from EntityConstants rather than built here.
    /// </summary>
    public readonly PropertyMetadata Username = EntityConstants.Username;

    public readonly PropertyMetadata PickListDisplayName = new PropertyMetadata("PickListDisplayName", false, 256, typeof(string), null, null);

    public readonly PropertyMetadata VariableId = new PropertyMetadata("VariableId", true, null, typeof(int), null, null);

    /// <summary>
    /// Typed as object with no size, unlike the string-typed VariableValue in QueryMetadata.
    /// </summary>
    public readonly PropertyMetadata VariableValue = new PropertyMetadata("VariableValue", false, null, typeof(object), null, null);
  }
}

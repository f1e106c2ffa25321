/*
 * Declares the PropertyMetadata set for a medication revision. ChangeAction is the only readonly
 * entry and uses the six-argument constructor. The other fields can be reassigned, use a
 * five-argument overload ending in false, and Username is taken from EntityConstants.
 */
using System;
using CymeVik.Core.Value;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Metadata
{
  public class SubjectMedicationRevisionMetadata : MetadataBase<object>
  {
    public readonly PropertyMetadata ChangeAction = new PropertyMetadata("ChangeAction", true, null, typeof(ChangeAction), null, null);

    /// <summary>
    /// Each entry from here on uses the five-argument overload, with no nulls after the type.
    /// </summary>
    public PropertyMetadata AdministrationRouteId = new PropertyMetadata("AdministrationRouteId", false, null, typeof(int), false);

    public PropertyMetadata BeginDate = new PropertyMetadata("BeginDate", false, null, typeof(DateTime), false);

    public PropertyMetadata ChangeReason = new PropertyMetadata("ChangeReason", false, 3000, typeof(string), false);

    /// <summary>
    /// Dose is the only Double entry and, with Modified, one of only two in this group whose flag
    /// is set.
    /// </summary>
    public PropertyMetadata Dose = new PropertyMetadata("Dose", true, null, typeof(Double), false);

    public PropertyMetadata EndDate = new PropertyMetadata("EndDate", false, null, typeof(DateTime), false);

    public PropertyMetadata Indication = new PropertyMetadata("Indication", false, 250, typeof(string), false);

    public PropertyMetadata Modified = new PropertyMetadata("Modified", true, null, typeof(DateTime), false);

    public PropertyMetadata Notes = new PropertyMetadata("Notes", false, 500, typeof(string), false);

    public PropertyMetadata TimesPerDay = new PropertyMetadata("TimesPerDay", false, null, typeof(int), false);

    /// <summary>
    /// Taken from EntityConstants rather than built here, as VariableValueRevisionMetadata also
    /// does.
    /// </summary>
    public PropertyMetadata Username = EntityConstants.Username;
  }
}

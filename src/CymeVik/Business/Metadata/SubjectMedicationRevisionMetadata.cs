/*
 * Describes one revision of a subject medication record. It repeats most SubjectMedicationMetadata
 * entries, though the note entry is named Notes here, and it adds ChangeAction, ChangeReason and
 * Modified. Every entry except ChangeAction and Username uses the five-argument form with false
 * last. So Dose and TimesPerDay omit the 0d argument, and BeginDate passes false as its second
 * argument, unlike the current-record class.
 */
using System;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Metadata
{
  public class SubjectMedicationRevisionMetadata : MetadataBase<Object>
  {
    /// <summary>
    /// ChangeAction alone is readonly and uses the four-argument constructor. The other fields here
    /// can be reassigned.
    /// </summary>
    public readonly PropertyMetadata ChangeAction = new PropertyMetadata("ChangeAction", true, default(int?), typeof(ChangeAction));
    public PropertyMetadata AdministrationRouteId = new PropertyMetadata("AdministrationRouteId", false, default(int?), typeof(int), false);
    public PropertyMetadata BeginDate = new PropertyMetadata("BeginDate", false, default(int?), typeof(DateTime), false);
    public PropertyMetadata ChangeReason = new PropertyMetadata("ChangeReason", false, 3000, typeof(string), false);
    public PropertyMetadata Dose = new PropertyMetadata("Dose", true, default(int?), typeof(double), false);
    public PropertyMetadata EndDate = new PropertyMetadata("EndDate", false, default(int?), typeof(DateTime), false);
    public PropertyMetadata Indication = new PropertyMetadata("Indication", false, 250, typeof(string), false);
    public PropertyMetadata Modified = new PropertyMetadata("Modified", true, default(int?), typeof(DateTime), false);
    public PropertyMetadata Notes = new PropertyMetadata("Notes", false, 500, typeof(string), false);
    public PropertyMetadata TimesPerDay = new PropertyMetadata("TimesPerDay", false, default(int?), typeof(double), false);
    /// <summary>
    /// Username reads EntityConstants.Username when the instance is created instead of constructing
    /// its own descriptor. VariableValueRevisionMetadata does the same.
    /// </summary>
    public PropertyMetadata Username = EntityConstants.Username;
  }
}

/*
 * Describes a subject's medication record. These fields are not readonly, so any holder of an
 * instance can replace a descriptor. They also use longer PropertyMetadata constructors: five
 * arguments for most entries and six for the two double entries.
 */
using System;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.Metadata
{
  public class SubjectMedicationMetadata : MetadataBase<Object>
  {
    /// <summary>
    /// The fifth argument is true only for BeginDate and EndDate. LastUpdateDate, the other date
    /// entry, passes false.
    /// </summary>
    public PropertyMetadata AdministrationRouteId = new PropertyMetadata("AdministrationRouteId", false, default(int?), typeof(int), false);
    public PropertyMetadata BeginDate = new PropertyMetadata("BeginDate", true, default(int?), typeof(DateTime), true);
    /// <summary>
    /// Dose and TimesPerDay use the six-argument form, adding 0d and null after the type. Which
    /// constructor parameters these values fill is decided by PropertyMetadata.
    /// </summary>
    public PropertyMetadata Dose = new PropertyMetadata("Dose", true, default(int?), typeof(double), 0d, null);
    public PropertyMetadata EndDate = new PropertyMetadata("EndDate", false, default(int?), typeof(DateTime), true);
    public PropertyMetadata Indication = new PropertyMetadata("Indication", false, 250, typeof(string), false);
    public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", false, default(int?), typeof(DateTime), false);
    public PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, default(int?), typeof(int), false);
    public PropertyMetadata MedicationId = new PropertyMetadata("MedicationId", true, default(int?), typeof(int), false);
    public PropertyMetadata Note = new PropertyMetadata("Note", false, 500, typeof(string), false);
    public PropertyMetadata SubjectId = new PropertyMetadata("SubjectId", true, default(int?), typeof(int), false);
    public PropertyMetadata SubjectMedicationId = new PropertyMetadata("SubjectMedicationId", true, default(int?), typeof(int), false);
    public PropertyMetadata TimesPerDay = new PropertyMetadata("TimesPerDay", true, default(int?), typeof(double), 0d, null);
  }
}

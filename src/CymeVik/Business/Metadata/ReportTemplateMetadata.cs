/*
 * Describes a report template record through readonly PropertyMetadata fields on a
 * MetadataBase<Object> subclass.
 */
using System;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.Metadata
{
  public class ReportTemplateMetadata : MetadataBase<Object>
  {
    public readonly PropertyMetadata SubjectReportTemplateId = new PropertyMetadata("SubjectReportTemplateId", true, default(int?), typeof(int));
    public readonly PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", true, default(int?), typeof(int));
    /// <summary>
    /// Name and Description are the only string entries, passing 120 and 500. Every other entry
    /// passes null and a true flag, while Description alone passes false.
    /// </summary>
    public readonly PropertyMetadata Name = new PropertyMetadata("Name", true, 120, typeof(string));
    public readonly PropertyMetadata Description = new PropertyMetadata("Description", false, 500, typeof(string));
    public readonly PropertyMetadata AvailableToSubjects = new PropertyMetadata("AvailableToSubjects", true, default(int?), typeof(bool));
    public readonly PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, default(int?), typeof(int));
    public readonly PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, default(int?), typeof(DateTime));
  }
}

/*
 * Declares one PropertyMetadata per email field, built from the field name, a flag, a size, the
 * field's type and two null trailing arguments. The fields are readonly and set when an
 * EmailMetadata is created, so each instance holds its own set.
 */
using System;
using CymeVik.Core.Value;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.Metadata
{
  public class EmailMetadata : MetadataBase<object>
  {
    public readonly PropertyMetadata EmailId = new PropertyMetadata("EmailId", false, null, typeof(int), null, null);

    public readonly PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", false, null, typeof(int), null, null);

    public readonly PropertyMetadata IntervalId = new PropertyMetadata("IntervalId", false, null, typeof(int), null, null);

    public readonly PropertyMetadata SubjectId = new PropertyMetadata("SubjectId", false, null, typeof(int), null, null);

    public readonly PropertyMetadata EmailTemplateId = new PropertyMetadata("EmailTemplateId", false, null, typeof(int), null, null);

    /// <summary>
    /// PriorityId is the only integer field here whose flag is true.
    /// </summary>
    public readonly PropertyMetadata PriorityId = new PropertyMetadata("PriorityId", true, null, typeof(int), null, null);

    public readonly PropertyMetadata SendTo = new PropertyMetadata("SendTo", true, 500, typeof(string), null, null);

    public readonly PropertyMetadata SentFrom = new PropertyMetadata("SentFrom", true, 500, typeof(string), null, null);

    public readonly PropertyMetadata Subject = new PropertyMetadata("Subject", true, 1000, typeof(string), null, null);

    /// <summary>
    /// Body passes int.MaxValue as its size, where the other string fields pass 500 or 1000.
    /// </summary>
    public readonly PropertyMetadata Body = new PropertyMetadata("Body", true, int.MaxValue, typeof(string), null, null);

    public readonly PropertyMetadata CreateDate = new PropertyMetadata("CreateDate", true, null, typeof(DateTime), null, null);

    /// <summary>
    /// SentDate passes false as its flag, where CreateDate passes true.
    /// </summary>
    public readonly PropertyMetadata SentDate = new PropertyMetadata("SentDate", false, null, typeof(DateTime), null, null);
  }
}

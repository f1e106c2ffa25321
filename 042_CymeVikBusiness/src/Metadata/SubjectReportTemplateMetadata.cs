/*
 * Declares the PropertyMetadata set for a subject report template: its ids and names, two boolean
 * options, the page layout, the script and template texts, and the update tracking fields. The
 * page layout block repeats PageLayoutMetadata entry for entry. Every script and template text
 * passes int.MaxValue as its size.
 */
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Core.Value;
using System;

namespace CymeVik.Business.Metadata
{
  public class SubjectReportTemplateMetadata : MetadataBase<object>
  {
    /// <summary>
    /// The template's own id passes false as its flag, while ProjectId passes true.
    /// </summary>
    public readonly PropertyMetadata SubjectReportTemplateId = new PropertyMetadata("SubjectReportTemplateId", false, null, typeof(int), null, null);

    public readonly PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", true, null, typeof(int), null, null);

    /// <summary>
    /// DisplayName is limited to 120, where Description takes 500.
    /// </summary>
    public readonly PropertyMetadata DisplayName = new PropertyMetadata("DisplayName", true, 120, typeof(string), null, null);

    public readonly PropertyMetadata Description = new PropertyMetadata("Description", false, 500, typeof(string), null, null);

    public readonly PropertyMetadata AvailableToSubjects = new PropertyMetadata("AvailableToSubjects", true, null, typeof(bool), null, null);

    public readonly PropertyMetadata HasEncountersCollection = new PropertyMetadata("HasEncountersCollection", true, null, typeof(bool), null, null);

    /// <summary>
    /// These eight entries match PageLayoutMetadata in name, flag, size and type.
    /// </summary>
    public readonly PropertyMetadata PageSizeId = new PropertyMetadata("PageSizeId", true, null, typeof(int), null, null);

    public readonly PropertyMetadata PageOrientationId = new PropertyMetadata("PageOrientationId", true, null, typeof(int), null, null);

    public readonly PropertyMetadata MarginTop = new PropertyMetadata("MarginTop", true, 20, typeof(string), null, null);

    public readonly PropertyMetadata MarginBottom = new PropertyMetadata("MarginBottom", true, 20, typeof(string), null, null);

    public readonly PropertyMetadata MarginLeft = new PropertyMetadata("MarginLeft", true, 20, typeof(string), null, null);

    public readonly PropertyMetadata MarginRight = new PropertyMetadata("MarginRight", true, 20, typeof(string), null, null);

    public readonly PropertyMetadata HeaderHeight = new PropertyMetadata("HeaderHeight", true, 20, typeof(string), null, null);

    public readonly PropertyMetadata FooterHeight = new PropertyMetadata("FooterHeight", true, 20, typeof(string), null, null);

    /// <summary>
    /// Script and the six template texts below all pass int.MaxValue as their size.
    /// </summary>
    public readonly PropertyMetadata Script = new PropertyMetadata("Script", false, int.MaxValue, typeof(string), null, null);

    public readonly PropertyMetadata HeaderTemplate = new PropertyMetadata("HeaderTemplate", false, int.MaxValue, typeof(string), null, null);

    public readonly PropertyMetadata ExecutableHeaderTemplate = new PropertyMetadata("ExecutableHeaderTemplate", false, int.MaxValue, typeof(string), null, null);

    /// <summary>
    /// Template is the only one of these seven texts whose flag is true.
    /// </summary>
    public readonly PropertyMetadata Template = new PropertyMetadata("Template", true, int.MaxValue, typeof(string), null, null);

    public readonly PropertyMetadata ExecutableTemplate = new PropertyMetadata("ExecutableTemplate", false, int.MaxValue, typeof(string), null, null);

    public readonly PropertyMetadata FooterTemplate = new PropertyMetadata("FooterTemplate", false, int.MaxValue, typeof(string), null, null);

    public readonly PropertyMetadata ExecutableFooterTemplate = new PropertyMetadata("ExecutableFooterTemplate", false, int.MaxValue, typeof(string), null, null);

    public readonly PropertyMetadata GlobalId = new PropertyMetadata("GlobalId", true, null, typeof(Guid), null, null);

    /// <summary>
    /// LastUpdateUserId has the flag set, while LastUpdateDate below has it cleared.
    /// </summary>
    public readonly PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof(int), null, null);

    public readonly PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", false, null, typeof(DateTime), null, null);
  }
}

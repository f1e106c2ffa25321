/*
 * Declares the page size and orientation ids as integers and six margin and height entries as
 * strings of size 20, with the flag true on all eight.
 */
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Core.Value;

namespace CymeVik.Business.Metadata
{
  public class PageLayoutMetadata : MetadataBase<object>
  {
    public readonly PropertyMetadata PageSizeId = new PropertyMetadata("PageSizeId", true, null, typeof(int), null, null);

    public readonly PropertyMetadata PageOrientationId = new PropertyMetadata("PageOrientationId", true, null, typeof(int), null, null);

    /// <summary>
    /// The margins and heights are typed as string, not as a number; the same eight declarations
    /// recur in SubjectReportTemplateMetadata.
    /// </summary>
    public readonly PropertyMetadata MarginTop = new PropertyMetadata("MarginTop", true, 20, typeof(string), null, null);

    public readonly PropertyMetadata MarginBottom = new PropertyMetadata("MarginBottom", true, 20, typeof(string), null, null);

    public readonly PropertyMetadata MarginLeft = new PropertyMetadata("MarginLeft", true, 20, typeof(string), null, null);

    public readonly PropertyMetadata MarginRight = new PropertyMetadata("MarginRight", true, 20, typeof(string), null, null);

    public readonly PropertyMetadata HeaderHeight = new PropertyMetadata("HeaderHeight", true, 20, typeof(string), null, null);

    public readonly PropertyMetadata FooterHeight = new PropertyMetadata("FooterHeight", true, 20, typeof(string), null, null);
  }
}

/*
 * Describes a report template's header, body and footer, all typed string and all passing
 * int.MaxValue as the numeric argument. Only Body passes true as the boolean.
 */
using System;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.Metadata
{
  public class ReportTemplateContentMetadata : MetadataBase<Object>
  {
    public readonly PropertyMetadata Header = new PropertyMetadata("Header", false, int.MaxValue, typeof (string));
    public readonly PropertyMetadata Body = new PropertyMetadata("Body", true, int.MaxValue, typeof(string));
    public readonly PropertyMetadata Footer = new PropertyMetadata("Footer", false, int.MaxValue, typeof(string));
  }
}

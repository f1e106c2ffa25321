using CymeVik.Common.Core.Entities;
using System;
namespace CymeVik.Business.Metadata
{

	#region SubjectReportTemplateBase metadata
	
	/// <summary>
	/// Describes each property of a subject report template as a readonly PropertyMetadata field
	/// with a name, a flag, an optional number and a CLR type. The entries fall into layout
	/// settings, text bodies and bookkeeping values such as GlobalId, LastUpdateUserId and
	/// LastUpdateDate. Only string entries pass a number; every other entry passes null there.
	/// </summary>
	public class SubjectReportTemplateMetadata : MetadataBase<SubjectReportTemplateMetadata>
	{	
		public SubjectReportTemplateMetadata()
		{
		}
		
		public readonly PropertyMetadata SubjectReportTemplateId = new PropertyMetadata("SubjectReportTemplateId", false, null, typeof(int)); 

		public readonly PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", true, null, typeof(int)); 

		public readonly PropertyMetadata DisplayName = new PropertyMetadata("DisplayName", true, 120, typeof(string)); 

		public readonly PropertyMetadata Description = new PropertyMetadata("Description", false, 500, typeof(string)); 

		/// <summary>
		/// AvailableToSubjects and HasEncountersCollection are the two bool entries, and PageSizeId
		/// and PageOrientationId are int entries; all four pass true for the flag.
		/// </summary>
		public readonly PropertyMetadata AvailableToSubjects = new PropertyMetadata("AvailableToSubjects", true, null, typeof(bool)); 

		public readonly PropertyMetadata HasEncountersCollection = new PropertyMetadata("HasEncountersCollection", true, null, typeof(bool)); 

		public readonly PropertyMetadata PageSizeId = new PropertyMetadata("PageSizeId", true, null, typeof(int)); 

		public readonly PropertyMetadata PageOrientationId = new PropertyMetadata("PageOrientationId", true, null, typeof(int)); 

		/// <summary>
		/// The six layout measurements from MarginTop through FooterHeight are typed string rather
		/// than a numeric type. Each passes 20 as the number and true for the flag.
		/// </summary>
		public readonly PropertyMetadata MarginTop = new PropertyMetadata("MarginTop", true, 20, typeof(string)); 

		public readonly PropertyMetadata MarginBottom = new PropertyMetadata("MarginBottom", true, 20, typeof(string)); 

		public readonly PropertyMetadata MarginLeft = new PropertyMetadata("MarginLeft", true, 20, typeof(string)); 

		public readonly PropertyMetadata MarginRight = new PropertyMetadata("MarginRight", true, 20, typeof(string)); 

		public readonly PropertyMetadata HeaderHeight = new PropertyMetadata("HeaderHeight", true, 20, typeof(string)); 

		public readonly PropertyMetadata FooterHeight = new PropertyMetadata("FooterHeight", true, 20, typeof(string)); 

		/// <summary>
		/// Script and all six template entries pass int.MaxValue as the number. Among them, only
		/// Template passes true for the flag.
		/// </summary>
		public readonly PropertyMetadata Script = new PropertyMetadata("Script", false, 2147483647, typeof(string)); 

		public readonly PropertyMetadata HeaderTemplate = new PropertyMetadata("HeaderTemplate", false, 2147483647, typeof(string)); 

		/// <summary>
		/// HeaderTemplate, Template and FooterTemplate are each paired with an Executable
		/// counterpart of the same type and number, and every counterpart passes false for the
		/// flag.
		/// </summary>
		public readonly PropertyMetadata ExecutableHeaderTemplate = new PropertyMetadata("ExecutableHeaderTemplate", false, 2147483647, typeof(string)); 

		public readonly PropertyMetadata Template = new PropertyMetadata("Template", true, 2147483647, typeof(string)); 

		public readonly PropertyMetadata ExecutableTemplate = new PropertyMetadata("ExecutableTemplate", false, 2147483647, typeof(string)); 

		public readonly PropertyMetadata FooterTemplate = new PropertyMetadata("FooterTemplate", false, 2147483647, typeof(string)); 

		public readonly PropertyMetadata ExecutableFooterTemplate = new PropertyMetadata("ExecutableFooterTemplate", false, 2147483647, typeof(string)); 

		/// <summary>
		/// GlobalId and LastUpdateUserId pass true for the flag, while LastUpdateDate passes false.
		/// The site and subject metadata use the same pattern.
		/// </summary>
		public readonly PropertyMetadata GlobalId = new PropertyMetadata("GlobalId", true, null, typeof(Guid)); 

		public readonly PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof(int)); 

		public readonly PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", false, null, typeof(DateTime));
	}
	
	#endregion
	
}

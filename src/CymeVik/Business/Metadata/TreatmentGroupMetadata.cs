/*
 * Describes the nine properties of a treatment group as PropertyMetadata fields. Each field is
 * built once per TreatmentGroupMetadata instance from a name, a boolean flag, an optional number
 * and a CLR type.
 */
using System;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.Metadata
{
	public class TreatmentGroupMetadata : MetadataBase<object>
	{
		/// <summary>
		/// Each name string matches its field name exactly, so keep the two in step when renaming.
		/// Only the three String properties pass a number (80, 120 and 80), and every other
		/// property passes null.
		/// </summary>
		public readonly PropertyMetadata TreatmentGroupId = new PropertyMetadata("TreatmentGroupId", false, null, typeof (int));
		public readonly PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", true, null, typeof (int));
		public readonly PropertyMetadata TreatmentCode = new PropertyMetadata("TreatmentCode", true, 80, typeof (String));
		public readonly PropertyMetadata DisplayName = new PropertyMetadata("DisplayName", true, 120, typeof (String));
		public readonly PropertyMetadata TreatmentName = new PropertyMetadata("TreatmentName", true, 80, typeof (String));
		public readonly PropertyMetadata TreatmentWeight = new PropertyMetadata("TreatmentWeight", true, null, typeof (int));
		public readonly PropertyMetadata GlobalId = new PropertyMetadata("GlobalId", true, null, typeof (Guid));
		public readonly PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof (int));
		public readonly PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", false, null, typeof (DateTime));
	}
}

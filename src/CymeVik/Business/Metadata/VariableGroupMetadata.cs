/*
 * Describes the properties of a variable group as PropertyMetadata fields, one per property. Each
 * is set up by its field initializer from a name, a boolean flag, a number for String properties
 * or null for the rest, and a CLR type. Each name string repeats its field name exactly, so a
 * rename must change both.
 */
using System;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.Metadata
{
    public class VariableGroupMetadata : MetadataBase<object>
    {
        /// <summary>
        /// VariableGroupIdentity, VariableGroupId and Revision are three separate int properties.
        /// The first is created with false as its flag and the other two with true.
        /// </summary>
        public readonly PropertyMetadata VariableGroupIdentity = new PropertyMetadata("VariableGroupIdentity", false, null, typeof(int));
        public readonly PropertyMetadata VariableGroupId = new PropertyMetadata("VariableGroupId", true, null, typeof(int));
        public readonly PropertyMetadata Revision = new PropertyMetadata("Revision", true, null, typeof(int));
        public readonly PropertyMetadata CustomerId = new PropertyMetadata("CustomerId", true, null, typeof(int));
        /// <summary>
        /// ProjectId is built with false here, while TreatmentGroupMetadata builds its own
        /// ProjectId with true. Each class holds its own PropertyMetadata object per name.
        /// </summary>
        public readonly PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", false, null, typeof(int));
        public readonly PropertyMetadata VariableGroupName = new PropertyMetadata("VariableGroupName", true, 80, typeof(String));
        public readonly PropertyMetadata IsPublished = new PropertyMetadata("IsPublished", true, null, typeof(Boolean));
        public readonly PropertyMetadata CategoryId = new PropertyMetadata("CategoryId", true, null, typeof(int));
        public readonly PropertyMetadata Description = new PropertyMetadata("Description", false, 500, typeof(String));
        public readonly PropertyMetadata LayoutTemplateTypeId = new PropertyMetadata("LayoutTemplateTypeId", true, null, typeof(int));
        /// <summary>
        /// 2147483647 equals int.MaxValue, the largest value an int can hold, and is the biggest
        /// number any property in these classes is given. The next largest in this class is
        /// Description's 500.
        /// </summary>
        public readonly PropertyMetadata Layout = new PropertyMetadata("Layout", false, 2147483647, typeof(String));
        public readonly PropertyMetadata IsActive = new PropertyMetadata("IsActive", true, null, typeof(Boolean));
        public readonly PropertyMetadata IsNameDisplayed = new PropertyMetadata("IsNameDisplayed", true, null, typeof(Boolean));
        public readonly PropertyMetadata HasPageBreakBefore = new PropertyMetadata("HasPageBreakBefore", true, null, typeof(Boolean));
        public readonly PropertyMetadata IsElectronicSignatureRequired = new PropertyMetadata("IsElectronicSignatureRequired", true, null, typeof(Boolean));
        public readonly PropertyMetadata AllowOtherProjectsToCopy = new PropertyMetadata("AllowOtherProjectsToCopy", true, null, typeof(Boolean));
        public readonly PropertyMetadata AllowSubjectsToEnterData = new PropertyMetadata("AllowSubjectsToEnterData", true, null, typeof(Boolean));
        public readonly PropertyMetadata AllowDoubleDataEntry = new PropertyMetadata("AllowDoubleDataEntry", true, null, typeof(Boolean));
        public readonly PropertyMetadata DefaultAnswerWidth = new PropertyMetadata("DefaultAnswerWidth", true, null, typeof(int));
        public readonly PropertyMetadata DefaultPromptWidth = new PropertyMetadata("DefaultPromptWidth", true, null, typeof(int));
        /// <summary>
        /// The left and right column widths are the only width properties created with false.
        /// DefaultAnswerWidth and DefaultPromptWidth above use true.
        /// </summary>
        public readonly PropertyMetadata DefaultLeftColumnWidth = new PropertyMetadata("DefaultLeftColumnWidth", false, null, typeof(int));
        public readonly PropertyMetadata DefaultRightColumnWidth = new PropertyMetadata("DefaultRightColumnWidth", false, null, typeof(int));
        public readonly PropertyMetadata DisplayRequiredFieldIndicators = new PropertyMetadata("DisplayRequiredFieldIndicators", true, null, typeof(Boolean));
        public readonly PropertyMetadata DisplayVariableNumbers = new PropertyMetadata("DisplayVariableNumbers", true, null, typeof(Boolean));
        public readonly PropertyMetadata CssClass = new PropertyMetadata("CssClass", false, 80, typeof(String));
        /// <summary>
        /// GlobalId, LastUpdateUserId and LastUpdateDate close the list with the same flag, null
        /// number and type as the matching fields of TreatmentGroupMetadata.
        /// </summary>
        public readonly PropertyMetadata GlobalId = new PropertyMetadata("GlobalId", true, null, typeof(Guid));
        public readonly PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof(int));
        public readonly PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", false, null, typeof(DateTime));
    }
}

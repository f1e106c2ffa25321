/*
 * Describes page layout settings as PropertyMetadata fields on a MetadataBase<Object> subclass.
 * Each field passes a name string, true, a numeric argument and a CLR type. The class holds no
 * logic of its own.
 */
using System;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.Metadata
{
    public class PageLayoutMetadata : MetadataBase<Object>
    {
        /// <summary>
        /// The two id settings pass a null int? as the numeric argument.
        /// </summary>
        public readonly PropertyMetadata PageSizeId = new PropertyMetadata("PageSizeId", true, default(int?), typeof (int));
        public readonly PropertyMetadata PageOrientationId = new PropertyMetadata("PageOrientationId", true, default(int?), typeof (int));
        /// <summary>
        /// The margin entries and the header and footer height entries below are typed as string
        /// rather than a number, and each passes 20 as the third argument.
        /// </summary>
        public readonly PropertyMetadata MarginTop = new PropertyMetadata("MarginTop", true, 20, typeof (string));
        public readonly PropertyMetadata MarginBottom = new PropertyMetadata("MarginBottom", true, 20, typeof (string));
        public readonly PropertyMetadata MarginLeft = new PropertyMetadata("MarginLeft", true, 20, typeof (string));
        public readonly PropertyMetadata MarginRight = new PropertyMetadata("MarginRight", true, 20, typeof (string));
        public readonly PropertyMetadata HeaderHeight = new PropertyMetadata("HeaderHeight", true, 20, typeof (string));
        public readonly PropertyMetadata FooterHeight = new PropertyMetadata("FooterHeight", true, 20, typeof (string));
    }
}

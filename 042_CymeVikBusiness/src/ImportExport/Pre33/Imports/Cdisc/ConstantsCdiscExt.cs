/*
 * Names the extension elements that the exporters write beside standard CDISC elements, plus a
 * date-time format string.
 */
namespace CymeVik.Business.ImportExport.Pre33.Imports.Cdisc
{
    public class ConstantsCdiscExt
    {
        public const string CodeListExt = "CodeListExt";
        /// <summary>
        /// This holds the same text as the standard CodeListItem name; in the exporter it is
        /// written under CodeListExt, so its parent tells the two apart.
        /// </summary>
        public const string CodeListItemExt = "CodeListItem";
        /// <summary>
        /// HH is a 24-hour clock, so 13:00 and 01:00 format differently.
        /// </summary>
        public const string DatetimeFormat = "yyyy-MM-ddTHH:mm:ss";
        public const string FormRefExt = "FormRefExt";
        public const string ItemGroupDefExt = "ItemGroupDefExt";
        public const string ItemDefExt = "ItemDefExt";
        public const string LocationExt = "LocationExt";
        public const string MissingItem = "MissingItem";
        public const string ProtocolExt = "ProtocolExt";
        public const string StudyEventDefExt = "StudyEventDefExt";
        public const string SubjectReportTemplateExt = "SubjectReportTemplateExt";
        public const string UserExt = "UserExt";

        /// <summary>
        /// The private constructor keeps the class from being instantiated; callers use the
        /// constants directly.
        /// </summary>
        private ConstantsCdiscExt() { }
    }
}

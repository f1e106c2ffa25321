/*
 * Holds string constants that name extension elements, plus one date-time format pattern, in a
 * class with no instance members.
 */
namespace CymeVik.Business.Imports.Cdisc
{
    public class ConstantsCdiscExt
    {
        public const string CODE_LIST_EXT = "CodeListExt";
        public const string CODE_LIST_ITEM_EXT = "CodeListItem";
        /// <summary>
        /// The T is not a .NET custom format specifier, so it is copied literally between the date
        /// and a 24-hour time with no fractional seconds or offset.
        /// </summary>
        public const string DATETIME_FORMAT = "yyyy-MM-ddTHH:mm:ss";
        public const string FORM_REF_EXT = "FormRefExt";
        public const string ITEM_GROUP_DEF_EXT = "ItemGroupDefExt";
        public const string ITEM_DEF_EXT = "ItemDefExt";
        public const string LOCATION_EXT = "LocationExt";
        public const string MISSING_ITEM = "MissingItem";
        public const string PROTOCOL_EXT = "ProtocolExt";
        public const string STUDY_EVENT_DEF_EXT = "StudyEventDefExt";
        public const string SUBJECT_REPORT_TEMPLATE_EXT = "SubjectReportTemplateExt";
        public const string USER_EXT = "UserExt";

        /// <summary>
        /// A private constructor stops code outside the class from creating instances.
        /// </summary>
        private ConstantsCdiscExt()
        {
        }
    }
}

/*
 * Shared length limits and PropertyMetadata descriptions for common entity fields. Each
 * description is marked required, has string type and uses one of these limits, except Password,
 * whose limit of 100 is written inline.
 */
namespace CymeVik.Common.Core.Entities
{
    public static class EntityConstants
    {
        public const int MaxCodeLength = 30;
        public const int MaxNameLength = 80;
        public const int UsernameLength = 80;

        public static readonly PropertyMetadata Code = new PropertyMetadata("Code", true, MaxCodeLength, typeof(string));
        public static readonly PropertyMetadata DataExportName = new PropertyMetadata("DataExportName", true, MaxCodeLength, typeof(string));
        public static readonly PropertyMetadata Password = new PropertyMetadata("Password", true, 100, typeof(string));
        public static readonly PropertyMetadata Username = new PropertyMetadata("Username", true, UsernameLength, typeof(string));
    }
}

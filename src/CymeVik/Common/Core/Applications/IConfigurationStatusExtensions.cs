/*
 * True only when the status reports both the log directory and the temp directory as writable.
 */
namespace CymeVik.Common.Core.Applications
{
    public static class IConfigurationStatusExtensions
    {
        public static bool HasAllWindowsPermissions(this IConfigurationStatus status)
        {
            return
                status.LogDirectoryWritable &&
                status.TempDirectoryWritable;
        }
    }
}

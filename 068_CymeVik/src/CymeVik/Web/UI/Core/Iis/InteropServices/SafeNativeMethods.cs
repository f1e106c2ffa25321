/*
 * Imports the Win32 GetSystemMetrics function from user32.dll, keeping the last error readable
 * through Marshal.GetLastWin32Error.
 */
namespace CymeVik.Web.UI.Core.Iis.InteropServices
{
	using System.Runtime.InteropServices;

	internal static class SafeNativeMethods
	{
		[DllImport("user32.dll", SetLastError = true)]
		internal static extern int GetSystemMetrics(SystemMetric smIndex);
	}
}

/*
 * Imports GetSystemMetrics from user32.dll, keeping the Win32 last error available to the caller.
 */
using System.Runtime.InteropServices;

namespace CymeVik.Web.UI.Core.Iis.InteropServices {
	internal static class SafeNativeMethods {

		[DllImport("user32.dll", EntryPoint="GetSystemMetrics", SetLastError=true)]
		internal static extern int GetSystemMetrics(SystemMetric smIndex);

	}
}

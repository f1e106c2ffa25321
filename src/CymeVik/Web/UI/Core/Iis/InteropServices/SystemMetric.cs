namespace CymeVik.Web.UI.Core.Iis.InteropServices
{
	/// <summary>
	/// Index passed to GetSystemMetrics (user32). No caller passes a value yet, so no index is
	/// named here.
	/// </summary>
	internal enum SystemMetric
	{
	}
}

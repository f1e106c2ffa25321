namespace CymeVik.Business.Portals
{
	/// <summary>
	/// Represents a function or parameter in a portal page.
	/// </summary>
	public enum PortalPageFunctionParameterName
	{
		/// <summary>
		/// Explicit numbers; keep them fixed if persisted.
		/// </summary>
		BehaviorType = 0,
		MaxMostRecent = 1,
		OnlyShowDueEncounters = 2,
		OriginalUsername = 3,
		PageCode = 4,
		PageParam1 = 5,
		PageParam2 = 6,
		PageParam3 = 7,
		PortalAction = 8,
		RedirectPageName = 9,
		TargetPageName = 10
	}
}

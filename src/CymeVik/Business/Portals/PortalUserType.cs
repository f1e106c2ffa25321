namespace CymeVik.Business.Portals
{
	/// <summary>
	/// Represents a portal user type.
	/// </summary>
	public enum PortalUserType
	{
		/// <summary>
		/// NotSet is the default value 0.
		/// </summary>
		NotSet,
		Portal,
		Subject, 
		User
	}
}

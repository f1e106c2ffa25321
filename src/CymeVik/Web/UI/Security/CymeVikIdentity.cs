/*
 * Identity with a fixed authentication type that counts as authenticated only when a non-empty
 * name was given.
 */
using System.Security.Principal;

namespace CymeVik.Web.UI.Security
{
	public class CymeVikIdentity : IIdentity
	{
		public CymeVikIdentity()
		{
		}

		public CymeVikIdentity(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }

		public string AuthenticationType
		{
			get { return "SWS"; }
		}

		public bool IsAuthenticated
		{
			get { return !string.IsNullOrEmpty(Name); }
		}
	}
}

/*
 * URL scheme choice. Only NotSet carries a Display name, and it is shown as None.
 */
using CymeVik.Common.Core.Entities;
using System.ComponentModel.DataAnnotations;

namespace CymeVik.Common.Core.Enums
{
	public enum UrlScheme
	{
		[Display(Name="None")]
		NotSet = 0,
		Http = 1,
		Https = 2
	}
}

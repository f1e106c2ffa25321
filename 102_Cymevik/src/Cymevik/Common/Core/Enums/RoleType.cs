/*
 * The scope at which a role applies, from Global (0) to ProjectSite (3). WindowsAdmin and Subject
 * sit apart at 98 and 99.
 */
using System.ComponentModel.DataAnnotations;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Common.Core.Enums
{
	public enum RoleType
	{
		[Display(Name="Global")]
		Global = 0,
		[Display(Name = "Customer")]
		Customer = 1,
		[Display(Name="Project")]
		Project = 2,
		[Display(Name="Project Site")]
		ProjectSite = 3,
		[Display(Name="Windows Admins")]
		WindowsAdmin = 98,
		[Display(Name="Subject")]
		Subject = 99
	}
}

/*
 * Kinds of user account, normal or subject. Unknown is zero, the default for an unassigned value.
 */
using CymeVik.Common.Core.Entities;
using System.ComponentModel.DataAnnotations;

namespace CymeVik.Common.Core.Enums
{
	public enum UserType
	{
		[Display(Name="Unknown")]
		
		Unknown = 0,
		[Display(Name = "Normal User")]
		Normal = 1,
		[Display(Name="Subject")]
		Subject = 2
	}
}

/*
 * A Yes/No enum whose values 0 and 1 line up with false and true.
 */
using CymeVik.Common.Core.Entities;
using System.ComponentModel.DataAnnotations;

namespace CymeVik.Common.Core.Enums
{
	public enum BooleanValue
	{
		[Display(Name="No")]
		No = 0,

		[Display(Name="Yes")]
		Yes = 1
	}
}

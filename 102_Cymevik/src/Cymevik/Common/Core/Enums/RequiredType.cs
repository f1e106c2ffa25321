/*
 * No is 1, not 0. Zero is NotSet, so an unassigned field is not the same as Not Required.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace CymeVik.Common.Core.Enums
{
	[Serializable]
	public enum RequiredType
	{
		[Display(Name="Not Set")]
		NotSet = 0,
		[Display(Name="Not Required")]
		No = 1,
		[Display(Name="Required, but allow empty")]
		YesValueCanBeNull = 2,
		[Display(Name="Required, must have a value")]
		YesValueCanNotBeNull = 3
	}
}

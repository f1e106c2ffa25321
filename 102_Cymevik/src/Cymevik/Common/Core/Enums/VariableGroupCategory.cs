/*
 * The level a variable group belongs to. DataContract, together with EnumMember on every value,
 * lets the enum pass through data-contract serialization. NotSet is 99.
 */
using System;
using CymeVik.Common.Core.Entities;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace CymeVik.Common.Core.Enums
{
	[Serializable]
	[DataContract]
	public enum VariableGroupCategory
	{
		[EnumMember]
		[Display(Name="Unknown")]
		Unknown = 0,
		[EnumMember]
		[Display(Name="Subject")]
		Subject = 1,
		[EnumMember]
		[Display(Name="Project Subject")]
		ProjectSubject = 2,
		[EnumMember]
		[Display(Name="Interval")]
		Interval = 3,
		[EnumMember]
		[Display(Name="Not Set")]
		NotSet = 99
	}
}

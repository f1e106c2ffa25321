using CymeVik.Common.Core.Entities;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace CymeVik.Common.Core.Enums
{
	/// <summary>
	/// IntervalUsageType specifies how an interval is used, e.g. for a screening or as a follow-up interval.
	/// </summary>
	public enum IntervalUsageType
	{
		///<summary>The interval usage type has not been set.</summary>
		[EnumMember]
		[Display(Name = "Not Set")]
		NotSet = 0,

		///<summary>The interval can be exclusivly assigned for a screening.</summary>
		[EnumMember]
		[Display(Name = "Screening")]
		Screening = 1,

		///<summary>The interval can be exclusivly assigned as a followup interval .</summary>
		[EnumMember]
		[Display(Name = "Follow-Up Interval")]
		FollowUpInterval = 2
	}
}

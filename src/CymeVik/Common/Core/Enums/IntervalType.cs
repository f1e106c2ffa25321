using CymeVik.Common.Core.Entities;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace CymeVik.Common.Core.Enums
{
	/// <summary>
	/// IntervalType specifies the type of interval, either fixed or non-fixed.  A fixed interval has a limited
	/// number of intervals and some of those intervals are required.  A non-fixed interval has an unlimited number
	/// of intervals and none of the intervals are required to be collected.
	/// </summary>
	public enum IntervalType
	{
		///<summary>The interval type has not been set.</summary>
		[EnumMember]
		[Display(Name="Not Set")]
		NotSet = 0,

		///<summary>The interval type is a fixed interval, which needs a fixed length.</summary>
		[EnumMember]
		[Display(Name="Fixed Visit")]
		Fixed = 1,

		///<summary>The interval type is a non-fixed interval, which has no conditions on visits.  Visits can
		///be collected as many or as few times as desired, and at any point in the study.
		///</summary>
		[EnumMember]
		[Display(Name="Non-Fixed Visit")]
		NonFixed = 2,

		/// <summary>
		/// CustomEntity (3) is a third kind beyond the fixed and non-fixed visits described above.
		/// A switch written only for Fixed and NonFixed still receives this value.
		/// </summary>
		[EnumMember]
		[Display(Name="Custom Entity")]
		CustomEntity = 3
	}
}

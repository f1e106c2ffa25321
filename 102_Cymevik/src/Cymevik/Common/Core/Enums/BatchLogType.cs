/*
 * Tags batch log entries; apart from the zero NotSet, only subject notification exists.
 */
using CymeVik.Common.Core.Entities;
using System.ComponentModel.DataAnnotations;

namespace CymeVik.Common.Core.Enums
{
	public enum BatchLogType
	{
		[Display(Name="Not Set")]
		NotSet = 0,
		[Display(Name="Subject Notification")]
		SubjectNotification = 1
	}
}

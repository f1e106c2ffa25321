/*
 * Completion states for collected data, each with a Display name. Values 0 to 5 run in order,
 * while NotSet sits apart at 99, leaving room for new states before it.
 */
using CymeVik.Common.Core.Entities;
using System.ComponentModel.DataAnnotations;


namespace CymeVik.Common.Core.Enums
{
	public enum DataCompletionStatus
	{
		[Display(Name = "Incomplete")]
		Incomplete = 0,
		[Display(Name = "Complete")]
		Complete = 1,
		[Display(Name = "Unknown")]
		Unknown = 2,
		[Display(Name = "Not Collected")]
		NotCollected = 3,
		[Display(Name = "No Data and Incomplete")]
		NoDataAndIncomplete = 4,
		[Display(Name = "No Data and Complete")]
		NoDataAndComplete = 5,
		[Display(Name = "Not Set")]
		NotSet = 99
	}
}

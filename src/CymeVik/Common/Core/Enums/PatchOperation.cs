/*
 * Operations a patch run can perform, each with a Display name. The values skip 6, jumping from
 * Reconcile (5) to Lock (7). Update is shown as Update Workspace, while the other operations are
 * shown as project operations.
 */
using System.ComponentModel.DataAnnotations;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Common.Core.Enums
{
	/// <summary>Indicates the overall action being performed in PatchUtil.exe / PatchService.exe.</summary>
	public enum PatchOperation
	{
		[Display(Name="Not Set")]
		None = 0,
		[Display(Name="Delete Project")]
		Delete = 1,
		[Display(Name="Update Workspace")]
		Update = 2,
		[Display(Name="Close Project")]
		Close = 3,
		[Display(Name="Open Project")]
		Open = 4,
		[Display(Name="Reconcile Project")]
		Reconcile = 5,
		[Display(Name="Lock Project")]
		Lock= 7,
		[Display(Name="Unlock Project")]
		UnLock = 8
	}
}

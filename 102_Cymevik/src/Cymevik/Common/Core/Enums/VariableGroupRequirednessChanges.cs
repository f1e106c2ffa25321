using System;

namespace CymeVik.Common.Core.Enums
{
	/// <summary>Returned by PatchVariableGroupHandler.CheckForDifferentVariableRequirements, identifies
	/// the way that anything that is required has been changed in a variable group.</summary>
	[Flags()]
	public enum VariableGroupRequirednessChanges
	{
		/// <summary>
		/// Flags: each change is a power of two, so several combine. For example, InsertRequired |
		/// Inactivate is 66.
		/// </summary>
		None = 0,
		Unknown = 1,
		InsertRequired = 2,
		RemoveLastRequired = 4,
		DeleteRequired = 8,
		RequiredToNotRequired = 16,
		NotRequiredToRequired = 32,
		Inactivate = 64,
		ReactivateWithNoRequired = 128,
		ReactivateWithRequired = 256
	}
}

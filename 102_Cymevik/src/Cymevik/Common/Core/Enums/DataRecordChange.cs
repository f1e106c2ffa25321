using System;
using System.ComponentModel.DataAnnotations;

namespace CymeVik.Common.Core.Enums
{
	/// <summary>
	/// Enumerator representing the action when data is being saved.
	/// </summary>
	[Flags]
	public enum DataRecordChange
	{
		/// <summary>No change is required.</summary>
		None = 0,

		/// <summary>New data was inserted.</summary>
		Insert = 1,

		/// <summary>Existing data was changed (when you change from blank to a value or a value to blank).</summary>
		Update = 2,

		/// <summary>Existing data was deleted.</summary>
		Delete = 4
	}
}

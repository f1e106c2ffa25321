using System.ComponentModel.DataAnnotations;

namespace CymeVik.Common.Core.Enums
{
	/// <summary>
	/// Enumerator representing the action when a change is made to data.
	/// </summary>
	public enum ChangeAction
	{
		/// <summary>No change is required.</summary>
		None = 0,

		/// <summary>A new record was inserted.</summary>
		Insert = 1,

		/// <summary>An existing record was changed (when you change from blank to a value or a value to blank).</summary>
		Update = 2,

		/// <summary>An existing record was deleted.</summary>
		Delete = 3
	}
}

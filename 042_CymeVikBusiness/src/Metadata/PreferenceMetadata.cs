/*
 * Declares the user preference fields read by MetadataUtils and ModelValidator, with lengths only
 * on the string fields.
 */
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Metadata
{
	public class PreferenceMetadata: MetadataBase<object>
	{
		/// <summary>
		/// The prefix is Preference, so this stays UserPreferenceId rather than becoming Id.
		/// </summary>
		public readonly PropertyMetadata UserPreferenceId = new PropertyMetadata("UserPreferenceId", false, null, typeof(int));
		public readonly PropertyMetadata CustomerId = new PropertyMetadata("CustomerId", true, null, typeof(int));
		public readonly PropertyMetadata UserId = new PropertyMetadata("UserId", true, null, typeof(int));
		public readonly PropertyMetadata Component = new PropertyMetadata("Component", false, 80, typeof(string));
		public readonly PropertyMetadata Name = new PropertyMetadata("Name", true, 255, typeof(string));
		/// <summary>
		/// A Value string longer than 1024 characters fails the length check.
		/// </summary>
		public readonly PropertyMetadata Value = new PropertyMetadata("Value", true, 1024, typeof(string));
	}
}

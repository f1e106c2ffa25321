/*
 * Declares the user fields read by MetadataUtils and ModelValidator, and its constructor swaps the
 * Username field for a shared definition. Lengths are given only on string fields.
 */
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Metadata
{
	public class UserMetadata: MetadataBase<object>
	{
		/// <summary>
		/// With the prefix User this becomes Id, while CustomerId and SubjectId keep their names.
		/// </summary>
		public readonly PropertyMetadata UserId = new PropertyMetadata("UserId", false, null, typeof(int));
		public readonly PropertyMetadata CustomerId = new PropertyMetadata("CustomerId", false, null, typeof(int));
		public readonly PropertyMetadata Username = new PropertyMetadata("Username", true, 80, typeof(string));
		/// <summary>
		/// NameMap renames this to UserType before any prefix rule runs.
		/// </summary>
		public readonly PropertyMetadata UserTypeId = new PropertyMetadata("UserTypeId", true, null, typeof(int));
		public readonly PropertyMetadata SubjectId = new PropertyMetadata("SubjectId", false, null, typeof(int));
		public readonly PropertyMetadata Title = new PropertyMetadata("Title", false, 20, typeof(string));
		public readonly PropertyMetadata FirstName = new PropertyMetadata("FirstName", false, 80, typeof(string));
		public readonly PropertyMetadata MiddleInitial = new PropertyMetadata("MiddleInitial", false, 1, typeof(string));
		public readonly PropertyMetadata LastName = new PropertyMetadata("LastName", false, 80, typeof(string));
		public readonly PropertyMetadata Password = new PropertyMetadata("Password", true, 100, typeof(string));
		public readonly PropertyMetadata EmailAddress = new PropertyMetadata("EmailAddress", false, 255, typeof(string));
		/// <summary>
		/// The Is fields become Active, Deleted and Verified, and as bools they never show Required
		/// in the UI model.
		/// </summary>
		public readonly PropertyMetadata IsActive = new PropertyMetadata("IsActive", true, null, typeof(bool));
		public readonly PropertyMetadata IsDeleted = new PropertyMetadata("IsDeleted", true, null, typeof(bool));
		public readonly PropertyMetadata IsVerified = new PropertyMetadata("IsVerified", true, null, typeof(bool));
		/// <summary>
		/// NameMap renames this and the other mapped dates, giving LastPasswordChange, LastLogin
		/// and Created.
		/// </summary>
		public readonly PropertyMetadata LastPasswordChangeDate = new PropertyMetadata("LastPasswordChangeDate", true, null, typeof(System.DateTime));
		public readonly PropertyMetadata LastLoginDate = new PropertyMetadata("LastLoginDate", false, null, typeof(System.DateTime));
		public readonly PropertyMetadata FailedLoginAttempts = new PropertyMetadata("FailedLoginAttempts", true, null, typeof(int));
		public readonly PropertyMetadata CreationDate = new PropertyMetadata("CreationDate", true, null, typeof(System.DateTime));
		public readonly PropertyMetadata AbVersion = new PropertyMetadata("AbVersion", false, 80, typeof(string));
		/// <summary>
		/// Guid is not one of the basic types, so the UI model's type name is Guid.
		/// </summary>
		public readonly PropertyMetadata GlobalId = new PropertyMetadata("GlobalId", true, null, typeof(System.Guid));
		public readonly PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", false, null, typeof(System.DateTime));

		public UserMetadata()
		{
			// A readonly field may be assigned in a constructor, so this replaces the
			// initializer's value for Username.
			Username = Common.Core.Entities.EntityConstants.Username;
		}
	}
}

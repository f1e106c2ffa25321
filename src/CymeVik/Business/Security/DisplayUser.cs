/*
 * A lightweight user record built from an id, username, name parts and email, used where an
 * IEntity or IUser is needed for display. Identity and equality come from UserId alone, and
 * several interface members return fixed values instead of stored data.
 */
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using System;

namespace CymeVik.Business.Security {
	public class DisplayUser : IEntity, IUser {

		/// <summary>
		/// Note:  This is normally LastName, FirstName ( username )
		/// </summary>
		public string DisplayName {
			// With username "jdoe", last name "Doe" and first name "Jane" this gives "Doe, Jane
			// (jdoe)"; a null or empty username drops the parenthesised part, giving "Doe, Jane".
			get {
				if (string.IsNullOrEmpty(Username))
					return LastName + ", " + FirstName;
				return LastName + ", " + FirstName + " (" + Username + ")";
			}
		}
		public string FirstName { get; set; }
		public string Username { get; set; }
		public string LastName { get; set; }
		public string EmailAddress { get; set; }
		public string MiddleInitial { get; set; }
		public string FullName {
			get { return FirstName + " " + LastName; }
		}

		public int UserId { get; set; }
		/// <summary>
		/// EntityId mirrors UserId, so entity lookups and equality agree on one number.
		/// </summary>
		public int EntityId { get { return UserId; } }

		public string Name {
			get { return DisplayName; }
		}

		public string IpInclusionFilter { get { throw new Exception("Getter not implemented"); } set { throw new Exception("Setter not implemented"); } }
		public string IpExclusionFilter { get { throw new Exception("Getter not implemented"); } set { throw new Exception("Setter not implemented"); } }
		public UserType UserType {
			get {
				return UserType.Unknown;
			}
		}

		public bool ReceiveEmailNotifications { get { throw new Exception("Getter not implemented"); } set { throw new Exception("Setter not implemented"); } }
		public bool MultiFactorAuthentication { get { throw new Exception("Getter not implemented"); } set { throw new Exception("Setter not implemented"); } }

		public bool IsActive {
			get { return true; }
		}

		public bool IsServiceAccount { get { throw new Exception("Getter not implemented"); } }
		public int? SubjectId => null;

		public DisplayUser(int userId, string username, string firstName, string middleInitial, string lastName, string emailAddress) {
			UserId = userId;
			Username = username;
			FirstName = firstName;
			MiddleInitial = middleInitial;
			LastName = lastName;
			EmailAddress = emailAddress;
		}

		public override bool Equals(object obj) {
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// Requires the exact DisplayUser type, so a subclass instance never equals a
			// DisplayUser even with the same UserId.
			if (obj.GetType() != typeof(DisplayUser)) return false;
			return Equals((DisplayUser) obj);
		}

		/// <summary>
		/// Hashes by UserId to stay consistent with Equals, which compares only UserId.
		/// </summary>
		public override int GetHashCode() {
			return UserId;
		}

		public bool Equals(DisplayUser obj) {
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			return obj.UserId.Equals(UserId);
		}
	}
}

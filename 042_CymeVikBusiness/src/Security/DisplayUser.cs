/*
 * A read-only user summary identified by its nullable UserId: equality and hashing use only that
 * id, and the name properties format the stored name parts.
 */
using System;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.Security
{
    public class DisplayUser : IEntity
    {
        /// <summary>
        /// With LoginName set the result looks like "Doe, Jane (jdoe)"; with it null or empty,
        /// "Doe, Jane".
        /// </summary>
        public string DisplayName
        {
            get
            {
                if (String.IsNullOrEmpty(LoginName))
                {
                    return String.Format("{0}, {1}", LastName, FirstName);
                }

                return String.Format("{0}, {1} ({2})", LastName, FirstName, LoginName);
            }
        }

        /// <summary>
        /// Reading this when UserId is null throws InvalidOperationException from Nullable.Value.
        /// </summary>
        public int EntityId
        {
            get { return UserId.Value; }
        }

        public string FirstName { get; private set; }

        public string FullName
        {
            get { return String.Format("{0} {1}", FirstName, LastName); }
        }

        public string LastName { get; private set; }

        public string LoginName { get; private set; }

        public string MiddleInitial { get; private set; }

        public string Name
        {
            get { return DisplayName; }
        }

        public int? UserId { get; private set; }

        /// <summary>
        /// Leaves all name parts null, so DisplayName formats as ", ".
        /// </summary>
        public DisplayUser(int? userId)
        {
            UserId = userId;
        }

        public DisplayUser(int? userId, string loginName, string firstName, string middleInitial, string lastName)
        {
            UserId = userId;
            LoginName = loginName;
            FirstName = firstName;
            MiddleInitial = middleInitial;
            LastName = lastName;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // Requires the exact type, so a subclass instance is never equal through this
            // overload.
            if (obj.GetType() != typeof(DisplayUser))
            {
                return false;
            }
            return Equals((DisplayUser)obj);
        }

        /// <summary>
        /// Matches Equals: equal ids give equal hashes, and every null id hashes to 0.
        /// </summary>
        public override int GetHashCode()
        {
            return UserId != null ? UserId.Value : 0;
        }

        public bool Equals(DisplayUser obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // Two users with null ids compare equal, since Nullable equality treats two nulls as
            // equal.
            return obj.UserId.Equals(UserId);
        }
    }
}

using CymeVik.Business.Security;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.Services.Models
{
    /// <summary>
    /// Http Response/Request Model for the User Summary Entity.
    /// </summary>
    /// <remarks>
    /// Properties on this object correspond tables and column names of the database design.
    /// </remarks>
    public class UserSummaryModel
    {
        /// <summary>
        /// UserId, or the primary key, for the user.
        /// </summary>
        /// <remarks>
        /// This is set in the database when the user is created
        /// </remarks>
        public int UserId { get; set; }

        /// <summary>
        /// The first name of the user.
        /// </summary>
        public string FirstName { get; set; }

        /// <summary>
        /// The active flag for the user, set to false to remove the user from being used in the system.
        /// <remarks>
        /// This flag is set to false when a user is deleted.
        /// </remarks>
        /// </summary>
        public bool Active { get; set; }

        /// <summary>
        /// Verified flag for the user.
        /// </summary>
        /// <remarks>
        /// This flag is set to true when the user has been validated.
        /// </remarks>
        public bool Verified { get; set; }

        /// <summary>
        /// The last name of the user.
        /// </summary>
        public string LastName { get; set; }

        /// <summary>
        /// The middle initial of the user.
        /// </summary>
        public string MiddleInitial { get; set; }

        /// <summary>
        /// If the user is a subject in the database, this will the the subject id of the user.
        /// </summary>
        public int? SubjectId { get; set; }

        /// <summary>
        /// The title of the user.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// The type of user.
        /// </summary>
        public UserType UserType { get; set; }
        /// <summary>
        /// The username.
        /// </summary>
        public string Username { get; set; }

        public UserSummaryModel()
        {
        }

        /// <summary>
        /// Active and Verified take their values from IsActive and IsVerified on the business user.
        /// </summary>
        public UserSummaryModel(User user)
        {
            FirstName = user.FirstName;
            Active = user.IsActive;
            Verified = user.IsVerified;
            LastName = user.LastName;
            MiddleInitial = user.MiddleInitial;
            SubjectId = user.SubjectId;
            Title = user.Title;
            UserId = user.UserId;
            UserType = user.UserType;
            Username = user.Username;
        }
    }
}

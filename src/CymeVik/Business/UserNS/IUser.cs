using CymeVik.Business.Security;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.UserNS
{
    /// <summary>
    /// Represents the properties of a DisplayUser.
    /// </summary>
    public interface IUser
    {
        /// <summary>
        /// Gets or sets the user id.
        /// </summary>
        int UserId { get; set; }

        /// <summary>
        /// Gets or sets the login username.
        /// </summary>
        string Username { get; set; }

        /// <summary>
        /// Gets or sets the first name.
        /// </summary>
        string FirstName { get; set; }

        /// <summary>
        /// Gets or sets the middle initial.
        /// </summary>
        string MiddleInitial { get; set; }

        /// <summary>
        /// Gets or sets the last name.
        /// </summary>
        string LastName { get; set; }

        /// <summary>
        /// Gets or sets email address.
        /// </summary>
        string EmailAddress { get; set; }

        /// <summary>
        /// Gets or sets the IP address filter.
        /// </summary>
        string IpInclusionFilter { get; set; }

        /// <summary>
        /// Gets or sets the IP address exclusion filter.
        /// </summary>
        string IpExclusionFilter { get; set; }

        /// <summary>
        /// Gets whether user is active.
        /// </summary>
        bool IsActive { get; }

        /// <summary>
        /// Gets whether user is a service account.
        /// </summary>
        bool IsServiceAccount { get; }

        /// <summary>
        /// Gets or sets whether multi factor authentication was required for user.
        /// </summary>
        bool MultiFactorAuthentication { get; set; }

        /// <summary>
        /// Determines whether [receive email notifications].
        /// </summary>
        bool ReceiveEmailNotifications { get; set; }

        /// <summary>
        /// Gets or sets the subject id.
        /// </summary>
        int? SubjectId { get; }

        /// <summary>
        /// Represents <see cref="UserType"/>.
        /// </summary>
        UserType UserType { get; }
    }
}

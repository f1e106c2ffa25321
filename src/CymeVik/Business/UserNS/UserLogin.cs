/*
 * Plain data holder for a user's login and account fields, exposed through IUser.
 */
using CymeVik.Common.Core.Enums;
using System;

namespace CymeVik.Business.UserNS
{
  public sealed class UserLogin : IUser
  {
    /// <summary>
    /// The name parts default to empty strings rather than null, so formatting them never yields
    /// the text "null".
    /// </summary>
    public string FirstName { get; set; } = "";

    public string MiddleInitial { get; set; } = "";

    public string LastName { get; set; } = "";

    /// <summary>
    /// This property has no setter, so every UserLogin instance reports itself as active.
    /// </summary>
    public bool IsActive { get; } = true;

    public int PrimaryCustomerId { get; set; }

    public string AbVersion { get; set; }

    public string IpInclusionFilter { get; set; }

    public string IpExclusionFilter { get; set; }

    public int FailedLoginAttempts { get; set; }

    public string HashedPassword { get; set; }

    public bool IsServiceAccount { get; set; }

    public bool IsVerified { get; set; }

    public bool MultiFactorAuthentication { get; set; }

    /// <summary>
    /// Null when no customer is selected, unlike PrimaryCustomerId, which is always an int.
    /// </summary>
    public int? SelectedCustomerId { get; set; }

    /// <summary>
    /// Null until a login date is set.
    /// </summary>
    public DateTime? LastLoginDate { get; set; }

    public DateTime LastPasswordChangeDate { get; set; }

    public string Username { get; set; }

    public int UserId { get; set; }

    public string EmailAddress { get; set; }

    public int? SubjectId { get; set; }

    public UserType UserType { get; set; }

    public bool ReceiveEmailNotifications { get; set; }
  }
}

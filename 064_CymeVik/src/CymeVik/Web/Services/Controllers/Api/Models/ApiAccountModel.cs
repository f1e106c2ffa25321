/*
 * Moves a user account across the API boundary in both directions. The User constructor flattens
 * an account, including a model for each role assignment, into serializable properties.
 * ToBusinessObject builds a new User from posted values. The two directions are not mirror images:
 * roles and LastPasswordChange are never copied back, ProjectId comes from the caller, and
 * Password is only ever read from the request.
 */
using System;
using System.Collections.Generic;
using System.Web;
using CymeVik.Business.Security;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Validation;
using CymeVik.Data.Core;
using CymeVik.Web.Services.Models;
using CymeVik.Common.Core.Enums;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Services;

namespace CymeVik.Web.Services.Controllers.Api.Models
{
	public class ApiAccountModel
	{
		public bool Active { get; set; }

		public string Username { get; set; }

		public string AbVersion { get; set; }

		public string EmailAddress { get; set; }

		public string FirstName { get; set; }

		public int CustomerId { get; set; }

		public int FailedLoginAttempts { get; set; }

		public int Id { get; set; }

		public string LastName { get; set; }

		public DateTime? LastPasswordChange { get; set; }

		public DateTime? LastLogin { get; set; }

		public DateTime LastUpdateDate { get; set; }

		public string MiddleInitial { get; set; }

		public string Password { get; set; }

		public IList<ApiUserRoleAssignmentModel> Roles { get; set; }

		public int? SubjectId { get; set; }

		public DateTime CreationDate { get; set; }

		public UserTypeModel UserType { get; set; }

		public bool Verified { get; set; }

		public ApiAccountModel()
		{
			
		}

		public ApiAccountModel(User user)
		{
			// The source user must have a customer id, since reading Value on an empty nullable
			// throws InvalidOperationException.
			CustomerId = user.CustomerId.Value;
			Id = user.UserId;
			SubjectId = user.SubjectId;
			Username = user.Username;
			FirstName = user.FirstName;
			MiddleInitial = user.MiddleInitial;
			LastName = user.LastName;
			EmailAddress = user.EmailAddress;
			// The numeric type id is cast directly to the enum, so 1 becomes User and 2 becomes
			// Subject. Any other id gives an unnamed enum value rather than an error.
			UserType = (UserTypeModel)user.UserTypeId;
			Active = user.IsActive;
			Verified = user.IsVerified;
			FailedLoginAttempts = user.FailedLoginAttempts;
			CreationDate = user.CreationDate;
			LastLogin = user.LastLoginDate;
			LastUpdateDate = user.LastUpdateDate;
			LastPasswordChange = user.LastPasswordChangeDate;
			AbVersion = user.AbVersion;
			// Roles is always a new list here and stays empty when the user has no role
			// assignments.
			Roles = new List<ApiUserRoleAssignmentModel>();
			foreach (var roleAssignment in user.RoleAssignments)
			{
				Roles.Add(new ApiUserRoleAssignmentModel(roleAssignment));
			}
		}

		/// <summary>
		/// projectId is supplied by the caller because this model has no project field of its own.
		/// </summary>
		public User ToBusinessObject(int? projectId)
		{
			var user = new User();
			user.CustomerId = this.CustomerId;
			user.ProjectId = projectId;
			user.UserType = this.UserType;
			user.UserId = this.Id;
			user.SubjectId = this.SubjectId;
			user.CreationDate = this.CreationDate;
			user.LastLoginDate = this.LastLogin;
			user.LastUpdateDate = this.LastUpdateDate;
			user.IsActive = this.Active;
			user.IsVerified= this.Verified;
			user.AbVersion = this.AbVersion;
			user.Username = this.Username;
			user.FirstName = this.FirstName;
			user.MiddleInitial = this.MiddleInitial;
			user.LastName = this.LastName;
			user.EmailAddress = this.EmailAddress;

			// A password is applied only when the request carries a non-empty one, and
			// SetAndHashPassword receives it. A null or empty value leaves the new User's password
			// unset.
			if (!string.IsNullOrEmpty(this.Password))
			{
				user.SetAndHashPassword(Password);
			}

			user.IsActive = this.Active;
			user.FailedLoginAttempts = this.FailedLoginAttempts;

			return user;
		}

		/// <summary>
		/// The member values match the numeric user type ids cast in the User constructor.
		/// </summary>
		public enum UserTypeModel
		{
			User = 1,
			Subject = 2,
		}
	}
}

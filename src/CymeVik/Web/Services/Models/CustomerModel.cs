/*
 * Carries a customer's settings across the web service layer and converts them to and from the
 * business Customer type. The constructor that takes a Customer copies each of its values into the
 * matching property. ToBusinessObject builds a fresh Customer from the current values, so a model
 * read from a Customer and converted back carries the same fields. Several properties carry the
 * Unrestricted attribute, and one of them also sets AllowForUsers.
 */
using System;
using CymeVik.Business.Customers;
using CymeVik.Web.Services.Controllers.Stxapi.Models.Core;

namespace CymeVik.Web.Services.Models
{
	public class CustomerModel
	{
		[Unrestricted]
		public string AbVersion { get; set; }
		public bool Active { get; set; }
		[Unrestricted]
		public int DaysPasswordIsValid { get; set; }
		[Unrestricted]
		public string DefaultDateFormat { get; set; }
		public string Description { get; set; }
		public bool HideInaccessibleUniversalVariables { get; set; }
		[Unrestricted]
		public int Id { get; set; }
		public bool IsReferenceIdEditAllowed { get; set; }
		[Unrestricted]
		public int MinimumPasswordLength { get; set; }
		public int MultiFactorAuthenticationExpirationDays { get; set; }
		public string Name { get; set; }
		[Unrestricted]
		public int PasswordNonRepeatCount { get; set; }
		[Unrestricted]
		public bool PasswordRequiresSymbol { get; set; }
		[Unrestricted]
		public bool PasswordRequiresNumber { get; set; }
		[Unrestricted]
		public bool PasswordRequiresLowerCase { get; set; }
		[Unrestricted]
		public bool PasswordRequiresUpperCase { get; set; }
		public ReferenceIdGenerationRule ReferenceIdGenerationRule { get; set; }
		public string ReferenceIdTemplate { get; set; }
		public string TemplatePrefixList { get; set; }
		public string ThemeCss { get; set; }
	    /// <summary>
	    /// LastUpdateDate is copied in both directions, so a value set on the model reaches the
	    /// Customer that ToBusinessObject returns.
	    /// </summary>
	    public DateTime LastUpdateDate { get; set; }

	    [Unrestricted]
		public bool SubjectMultiFactorAuthenticationRequired { get; set; }
		/// <summary>
		/// This is the only property whose Unrestricted attribute sets AllowForUsers to true.
		/// </summary>
		[Unrestricted(AllowForUsers = true)]
		public bool UserMultiFactorAuthenticationRequired { get; set; }

        /// <summary>
        /// Leaves every property at its type default (null strings, false, zero, DateTime.MinValue)
        /// until it is set.
        /// </summary>
        public CustomerModel()
		{

		}

		/// <summary>
		/// Reads customer without a null check, so a null argument throws NullReferenceException.
		/// Three names differ between the two types: CustomerId maps to Id, CustomerName to Name
		/// and IsActive to Active, and every other property keeps its name.
		/// </summary>
		public CustomerModel(Customer customer)
		{
			Id = customer.CustomerId;
			Name = customer.CustomerName;
			Description = customer.Description;
			AbVersion = customer.AbVersion;
			Active = customer.IsActive;
			DefaultDateFormat = customer.DefaultDateFormat;
			HideInaccessibleUniversalVariables = customer.HideInaccessibleUniversalVariables;
			IsReferenceIdEditAllowed = customer.IsReferenceIdEditAllowed;
			ReferenceIdGenerationRule = customer.ReferenceIdGenerationRule;
			ReferenceIdTemplate = customer.ReferenceIdTemplate;
			TemplatePrefixList = customer.TemplatePrefixList;
			ThemeCss = customer.ThemeCss;
			DaysPasswordIsValid = customer.DaysPasswordIsValid;
			MinimumPasswordLength = customer.MinimumPasswordLength;
			PasswordNonRepeatCount = customer.PasswordNonRepeatCount;
			PasswordRequiresLowerCase = customer.PasswordRequiresLowerCase;
			PasswordRequiresUpperCase = customer.PasswordRequiresUpperCase;
			PasswordRequiresNumber = customer.PasswordRequiresNumber;
			PasswordRequiresSymbol = customer.PasswordRequiresSymbol;
            LastUpdateDate = customer.LastUpdateDate;
            MultiFactorAuthenticationExpirationDays = customer.MultiFactorAuthenticationExpirationDays;
			SubjectMultiFactorAuthenticationRequired = customer.SubjectMultiFactorAuthenticationRequired;
			UserMultiFactorAuthenticationRequired = customer.UserMultiFactorAuthenticationRequired;
		}

		/// <summary>
		/// Returns a new Customer on each call and reverses the constructor's three renamings. A
		/// property added to this class has to be added here and in the constructor as well, or it
		/// is dropped on one side of the conversion.
		/// </summary>
		public Customer ToBusinessObject()
		{
			return new Customer
			{
				CustomerId = Id,
				CustomerName = Name,
				Description = Description,
				AbVersion = AbVersion,
				IsActive = Active,
				DefaultDateFormat = DefaultDateFormat,
				HideInaccessibleUniversalVariables = HideInaccessibleUniversalVariables,
				IsReferenceIdEditAllowed = IsReferenceIdEditAllowed,
				ReferenceIdGenerationRule = ReferenceIdGenerationRule,
				ReferenceIdTemplate = ReferenceIdTemplate,
				TemplatePrefixList = TemplatePrefixList,
				ThemeCss = ThemeCss,
				DaysPasswordIsValid = DaysPasswordIsValid,
				MinimumPasswordLength = MinimumPasswordLength,
				PasswordNonRepeatCount = PasswordNonRepeatCount,
				PasswordRequiresLowerCase = PasswordRequiresLowerCase,
				PasswordRequiresUpperCase = PasswordRequiresUpperCase,
				PasswordRequiresNumber = PasswordRequiresNumber,
				PasswordRequiresSymbol = PasswordRequiresSymbol,
				MultiFactorAuthenticationExpirationDays = MultiFactorAuthenticationExpirationDays,
				SubjectMultiFactorAuthenticationRequired = SubjectMultiFactorAuthenticationRequired,
				UserMultiFactorAuthenticationRequired = UserMultiFactorAuthenticationRequired,
                LastUpdateDate = LastUpdateDate
            };
		}
	}
}

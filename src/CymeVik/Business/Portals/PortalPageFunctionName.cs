using System;

namespace CymeVik.Business.Portals
{
	// <param name="verifyEmailUrl">Show the email verification link.</param>
	// <param name="showNameInformation">Show the Name fields.</param>
	// <param name="allowRegistration">Allow registration?</param>
	// <param name="allowAnonymousDataEntry">Allow anonymous data entry?</param>
	// <param name="applicationPath">Get the application path.</param>
	// <param name="beginForm">Show the Begin Form tag.</param>
	// <param name="body">Show the HTML for the body of the page. </param>
	// <param name="confirmPassword">Show the confirm password field.</param>
	// <param name="emailAddress">Show the email address field.</param>
	// <param name="endForm">Show the End Form tag.</param>
	// <param name="errorMessage">Show the error message.</param>
	// <param name="stackTrace">Show the stack trace of the last error.</param>
	// <param name="firstName">Show the first name field.</param>
	// <param name="include">Include a custom page in the HTML.</param>
	// <param name="lastName">Show the last name field.</param>
	// <param name="middleInitial">Show the middle initial field.</param>
	// <param name="newPassword">Show the new password field.</param>
	// <param name="pageCode">Show the code for the page.</param>
	// <param name="pageDescription">Show the description for the page.</param>
	// <param name="pageName">Show the name of the current page.</param>
	// <param name="pageType">Show the type of the page.</param>
	// <param name="pagePath">Show the path for the portal page.</param>
	// <param name="secure">Is this page on a secure connection?</param>
	// <param name="pageTitle">Show the title for the page.</param>
	// <param name="password">Show the password field.</param>
	// <param name="portalAnonymousDataEntry">Show "true" if the portal has anonymous data entry enabled.</param>
	// <param name="portalSendEncounterDueNotifications">Show "true" if the portal has encounter due notifications enabled.</param>
	// <param name="portalCode">Show the code for the portal.</param>
	// <param name="portalDescription">Show the description for the portal..</param>
	// <param name="portalFqdn">Show the fully qualified domain name for the portal.</param>
	// <param name="portalIsDefault">Show "true" is the portal is the "default" portal for the site.</param>
	// <param name="portalName">Show the name for the portal.</param>
	// <param name="portalPreferredUrlType">Show the preferred type of URL for the portal.</param>
	// <param name="portalRegistration">Show "true" if the portal allows registration.</param>
	// <param name="portalUrl">Show the URL for the portal.</param>
	// <param name="portalUserType">Show the type of user this page is meant for.</param>
	// <param name="projectName">Show the name of the project to which this user is assigned.</param>
	// <param name="redirectAfterSave">Show the 'redirect after save' control.</param>
	// <param name="referenceId">Name or value that references the user.</param>
	// <param name="subjectPortalUrl">Show the URL for the subject portal.</param>
	// <param name="url">Show the URL for this page.</param>
	// <param name="userJson">Show the JSON of the user, if signed in.</param>
	// <param name="username">Show the user name field.</param>
	// <param name="validationSummary">Show the validation summary.</param>
	// <param name="version">Show the version of the page.</param>
	public enum PortalPageFunctionName
	{
        /// <summary>
        /// Function names usable in portal page templates. An underscore separates owner and
        /// member, as Page_Name or Portal_Url, matching pageName and portalUrl in the list above.
        /// </summary>
        VerifyEmailUrl,
		ShowNameInformation,
		AllowRegistration,
		AllowAnonymousDataEntry,
		ApplicationPath,
		BeginForm,
		Body,
		/// <summary>
		/// BootstrapThemeUrl and BrowserCssClass have no entry in the list above.
		/// </summary>
		BootstrapThemeUrl,
		BrowserCssClass,
		ConfirmPassword,
		EmailAddress,
		EndForm,
		ErrorMessage,
		/// <summary>
		/// Renders the stack trace of the last error into the page.
		/// </summary>
		StackTrace,
		FirstName,
		Include,
		LastName,
		MiddleInitial,
		NewPassword,
		Page_Code,
		Page_Description,
		Page_Name,
		Page_PageType,
		Page_Path,
		Page_Secure,
		Page_Title,
		Password,
		Portal_AnonymousDataEntry,
		Portal_SendEncounterDueNotifications,
		Portal_Code,
		Portal_Description,
		Portal_Fqdn,
		/// <summary>
		/// Listed above as portalIsDefault.
		/// </summary>
		Portal_Default,
		Portal_Name,
		Portal_PreferredUrlType,
		Portal_Registration,
		Portal_Url,
		Portal_UserType,
		ProjectName,
		RedirectAfterSave,
		ReferenceId,
		SubjectPortalUrl,
		Url,
		/// <summary>
		/// Renders the signed-in user as JSON.
		/// </summary>
		User_Json,
		Username,
		ValidationSummary,
		Version
	}
}

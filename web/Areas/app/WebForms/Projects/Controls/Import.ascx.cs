/*
 * Imports a project from an uploaded file. The Import button runs page validation first, then
 * sends the file down one of two paths based on its extension. The legacy path checks or generates
 * a license key, runs ImporterLegacy and redirects to the new project's overview when there are no
 * errors. The raw path needs the system administration permission, upgrades the file, runs
 * RawImporter and shows a success message. Both paths report problems by adding FailedValidation
 * entries to Page.Validators, so they appear in the page's validation summary rather than as
 * exceptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CymeVik.Business.Batch;
using CymeVik.Business.ImportExport;
using CymeVik.Business.ImportExport.Projects;
using CymeVik.Business.ImportExport.Raw;
using CymeVik.Business.ImportExport.Raw.Upgrades;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.License;
using CymeVik.Common.Core.Validation;
using CymeVik.Core.Caches;
using CymeVik.Data;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Security;
using Telerik.Web.UI;

public partial class Projects_Controls_Import : BaseUserControl
{
    /// <summary>
    /// Checks the SystemSetup permission for this control's customer. The two null arguments leave
    /// the other scopes of the permission check open.
    /// </summary>
    protected bool CanCreateSites
    {
        get
        {
            return CymeVikPrincipal.Current.SecurityContext.HasPermissions(CustomerId, null, null, UserPermission.SystemSetup);
        }
    }

    /// <summary>
    /// Setting Visible also switches the license key validator on or off, so a hidden import form
    /// cannot fail page validation because of an empty or bad key.
    /// </summary>
    public override bool Visible
    {
        get
        {
            return base.Visible;
        }
        set
        {
            base.Visible = value;
            LicenseKeyValidator.Enabled = value;
        }
    }

    protected void ImportButton_Click(object sender, EventArgs e)
    {
        Page.Validate();
        if (!Page.IsValid)
        {
            return;
        }

        // The file name decides the path: "data.stx" and "data.stx.zip" go to the raw import, and
        // "data.zip" or "data.xml" go to the legacy import.
        if (IsRawImport(ImportFileUpload.PostedFile.FileName))
        {
            PerformRawImport();
            return;
        }
        
        PerformImport();
    }

    private static bool IsRawImport(string fileNameOnServer)
    {
        // EndsWith with no comparison argument is case-sensitive and culture-based, so a name such
        // as "DATA.STX" goes to the legacy path.
        return fileNameOnServer.EndsWith(".stx") ||
               fileNameOnServer.EndsWith(".stx.zip");
    }
    
    private void PerformImport()
    {
        Stream fileStream = ImportFileUpload.PostedFile.InputStream;
        ImportFileUpload.DataBind();
        // An empty stream means no file was posted. This is reported as NoFileSelected rather than
        // passed to the importer.
        if (fileStream.Length == 0)
        {
            Page.Validators.Add(new FailedValidation("NoFileSelected"));
            return;
        }

        string licenseKey;
        // A customer that already holds a license sends a null key, so the typed key is ignored.
        // Otherwise the typed key is checked, and an empty one is replaced by a generated key.
        if (CustomerCache.GetValue(CustomerId).CustomerLicense != null)
        {
            licenseKey = null;
        }
        else
        {
            licenseKey = LicenseKeyText.Text;
            CymeVikLicense license = CymeVikLicense.CreateFromLicenseKey(licenseKey);
            if (string.IsNullOrEmpty(licenseKey))
            {
                licenseKey = new LicenseGenerator(false, 1, 1, false, 1048576).GetLicenseKey();
            }
            else if (license.IsValid == false || license.UpgradeOnly)
            {
                Page.Validators.Add(new FailedValidation(new ValidationMessage("InvalidLicenseKey")));
                return;
            }
        }

        var principal = CymeVikPrincipal.Current;
        var options = new ProjectImportOptions(principal.UserId, principal.Session.CustomerId)
        {
            ProjectName = NewProjectNameText.Text,
            CreateSitesThatDoNotExist = CreateSitesThatDoNotExistCheckBox.Checked,
            ImportUserRoleAssignments = ImportUserRoleAssignmentsCheckBox.Checked,
            LicenseKey = licenseKey,
        };
        var importer = new ImporterLegacy();
        int? projectId;
        // A CymeVikException brings its own message. Any other exception is shown as
        // UnexpectedError, with its message and stack trace joined by ";".
        try
        {
            // If this call throws, projectId is never read. It is read only further down, and only
            // when the importer reports no errors.
            projectId = (int?)importer.Import(options, ImportFileUpload.FileName, fileStream);
        }
        catch (CymeVikException ex)
        {
            Page.Validators.Add(new FailedValidation(ex.ValidationMessage));
            return;
        }
        catch (Exception ex)
        {
            var validationMessage = new ValidationMessage("UnexpectedError", ex.Message + ";" + ex.StackTrace);
            Page.Validators.Add(new FailedValidation(validationMessage));
            return;
        }
        // Importer errors are shown on the page, and the redirect happens only when the list is
        // empty, so the user stays on the form to see them.
        AddErrors(importer.Errors);
        if (importer.Errors.Count == 0)
        {
            PageLinks.Projects.Overview.UrlCreator(projectId.Value).Redirect();
        }
    }

    private void PerformRawImport()
    {
        // A raw import is refused without the SystemAdministration permission, whatever the
        // license or the file holds.
        if (!CymeVikPrincipal.Current.SecurityContext.HasPermissions(permissions: UserPermission.SystemAdministration))
        {
            Page.Validators.Add(new FailedValidation("RawImportMustHaveSystemAdministrationRole"));
            return;
        }
        Stream fileStreamToImport = null;

        var principal = CymeVikPrincipal.Current;
        var inputFileStream = ImportFileUpload.PostedFile.InputStream;
        IList<CymeVik.Common.Core.Errors.CymeVikError> errors;
        try
        {
            var fileName = ImportFileUpload.PostedFile.FileName;
            // The upgrader may return the input stream itself or a new stream. The finally block
            // closes only a new one and leaves the upload's own stream open.
            fileStreamToImport = RawExportUpgrader.Upgrade(inputFileStream, fileName);
            // The last argument is true when the session's customer has no license of its own.
            var importer = new RawImporter(principal.Session.CustomerId, principal.UserId, fileName, CymeVikPrincipal.Current.Session.Customer.CustomerLicense == null);
            var importOptions = new RawImportOptions(projectName:null, licenseKey:LicenseKeyText.Text, usernameMapping:null, usersToSkipOnImport:null, skipUsersThatExist:SkipUsersThatExist.Checked, renameConflictingInstallationLevelCodes:MakeInstallationLevelCodesUnique.Checked, matchUsernameAcrossCustomers:false);
            var results = new ProjectImportResults("", new List<CymeVik.Common.Core.Errors.CymeVikError>());
            // If Import throws, the exception propagates after the finally block runs, and no
            // errors, messages or cache clearing happen below.
            errors = importer.Import(importOptions, fileStreamToImport, results);
        }
        finally
        {
            if (fileStreamToImport != null && fileStreamToImport != inputFileStream)
            {
                fileStreamToImport.Close();
            }
        }
        foreach (var error in errors)
        {
            var validationMessage = ConvertToValidationMessage(error);
            Page.Validators.Add(new FailedValidation(validationMessage));
        }
        // The success message is hidden first, so a message from an earlier postback never shows
        // alongside fresh errors.
        SuccessMessageDiv.Visible = false;
        if (errors.Count == 0)
        {
            SuccessMessageLabel.Text = "Project was created and data was imported successfully";
            SuccessMessageDiv.Visible = true;
        }
        // The data cache is cleared whether or not errors were reported, as long as the import
        // returned normally.
        SessionManager.DataCache.Clear();
    }

    private void AddErrors(List<ValidationMessage> errors)
    {
        foreach (var validationMessage in errors)
        {
            Page.Validators.Add(new FailedValidation(validationMessage));
        }
    }

    /// <summary>
    /// Maps importer errors to page validation messages, keeping each error's parameter values. Any
    /// definition not listed here becomes UnhandledException carrying the definition's error code.
    /// </summary>
    private static ValidationMessage ConvertToValidationMessage(CymeVik.Common.Core.Errors.CymeVikError error)
    {
        if (error.ErrorDefinition == CymeVik.Common.Core.Errors.ErrorDefinition.General.NotAuthorized)
        {
            return new ValidationMessage(ErrorCode.ProjectRawImportNotAuthorized);
        }
        if (error.ErrorDefinition == CymeVik.Common.Core.Errors.ErrorDefinition.ProjectImport.CodeTaken)
        {
            return new ValidationMessage(ErrorCode.ProjectRawImportEntityCodeTaken, (object[])error.ParameterValues);
        }
        if (error.ErrorDefinition == CymeVik.Common.Core.Errors.ErrorDefinition.ProjectImport.EntityCountDifferent)
        {
            return new ValidationMessage(ErrorCode.ProjectRawImportEntityCountDifferent, (object[])error.ParameterValues);
        }
        if (error.ErrorDefinition == CymeVik.Common.Core.Errors.ErrorDefinition.ProjectImport.UniversalDataDifferent)
        {
            return new ValidationMessage(ErrorCode.ProjectRawImportUniversalDataDifferent, (object[])error.ParameterValues);
        }
        if (error.ErrorDefinition == CymeVik.Common.Core.Errors.ErrorDefinition.ProjectImport.UserAttributesDifferent)
        {
            // User attribute differences reuse the universal-data message with "User" put in
            // front. For example, parameters ["Email", "x"] become ["User", "Email", "x"]. At
            // least two parameters must be present.
            var parameters = error.ParameterValues;
            parameters = new object[] {"User", parameters[0], parameters[1]};
            return new ValidationMessage(ErrorCode.ProjectRawImportUniversalDataDifferent, parameters);
        }
        if (error.ErrorDefinition == CymeVik.Common.Core.Errors.ErrorDefinition.ProjectImport.MultipleMedicationClassesWithTheSameName)
        {
            return new ValidationMessage(ErrorCode.ProjectRawImportMultipleMedicationClassesWithTheSameName, (object[])error.ParameterValues);
        }
        if (error.ErrorDefinition == CymeVik.Common.Core.Errors.ErrorDefinition.ProjectImport.EntityNotFound)
        {
            return new ValidationMessage(ErrorCode.ProjectRawImportEntityNotFound, (object[])error.ParameterValues);
        }
        return new ValidationMessage(ErrorCode.UnhandledException, error.ErrorDefinition.ErrorCode);
    }
}

/*
 * Imports a project from an uploaded CDISC ODM file. The upload is written to a temporary server
 * file and handed to the importer with options taken from the form and the session, and the
 * temporary file is deleted afterwards. Import exceptions, errors and warnings all appear as
 * failed page validators. When errors are reported the import is rolled back and the user stays on
 * the page; otherwise the session's projects are reloaded and the browser goes to the new
 * project's overview.
 */
using System;

using CymeVik.Business.Imports.Cdisc;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Validation;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Data;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Workspaces;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Navigation;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Common.ClientServices;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

/// <summary>The Import User Control class.</summary>
public partial class Projects_Controls_Import : BaseUserControl
{
    /// <summary>Gets a value indicating whether CanCreateSites.</summary>
    protected bool CanCreateSites
    {
        get
        {
            // True only when the current user holds the system setup role.
            return this.SessionManager.AuthorizationContext.HasRole(UserRoleEnum.SYSTEM_SETUP);
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="Projects_Controls_Import"/> is visible.
    /// </summary>
    /// <value><c>true</c> if visible; otherwise, <c>false</c>.</value>
    public override bool Visible 
    {
        get
        {
            return base.Visible;
        }

        set
        {
            base.Visible = value;
            // Keeping the license key validator in step with visibility means a hidden control
            // does not take part in page validation.
            this.LicenseKeyValidator.Enabled = value;
        }
    }

    /// <summary>
    /// Event handler called when the Import Button is clicked.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The e.</param>
    protected void ImportButton_Click(object sender, EventArgs e)
    {
        // Returns before any file is written when a page validator, such as the license key check,
        // has failed.
        if (!Page.IsValid)
        {
            return;
        }

        string fileName = FileUtils.GetTemporaryFileName();
        FileUtils.WriteStreamToFile(fileName, this.ImportFileUpload.PostedFile.InputStream);
        this.ImportFileUpload.DataBind();

        // Users are never created by this import, whatever the form shows; FileNameOnServer points
        // at the temporary copy while UsersFileName keeps the uploaded file's own name.
        var options = new CdiscImporterOptions()
                          {
                              UserId = this.SessionManager.AuthorizationContext.UserId,
                              CustomerId = this.SessionManager.AuthorizationContext.CustomerId,
                              ProjectName = this.NewProjectNameText.Text,
                              CreateSitesThatDoNotExist = this.CreateSitesThatDoNotExistCheckBox.Checked,
                              CreateUsersThatDoNotExist = false,
                              ImportUserRoleAssignments = this.ImportUserRoleAssignmentsCheckBox.Checked, 
                              LicenseKey = this.LicenseKeyText.Text,
                              FileNameOnServer = fileName,
                              UsersFileName = this.ImportFileUpload.FileName
                          };

        CdiscImporter importer;
        try
        {
            importer = CdiscImporter.ImportOdm(options);
        }
        catch (CymeVikException ex)
        {
            // An import exception becomes a single failed validator and ends the handler.
            this.Page.Validators.Add(new FailedValidation(ex.ValidationMessage));
            return;
        }
        finally
        {
            // The temporary file is removed whether the import succeeds, throws a
            // CymeVikException or throws anything else.
            FileUtils.DeleteFileIfExists(fileName);
        }

        this.AddErrorsAndWarnings(importer);

        // Warnings alone do not stop the import; any error undoes it with Rollback and leaves the
        // messages on this page instead of redirecting.
        if (importer.Errors.Count > 0)
        {
            importer.Rollback();
            return;
        }

        // The session's projects are reloaded from the database before the redirect, so they
        // include the imported one.
        this.SessionManager.AuthorizationContext.ResetProjectsFromDatabase();

        PageLinks.Projects.Overview.UrlCreator(importer.Project.ProjectId.Value).Redirect();
    }

    /// <summary>
    /// Adds the errors and warnings.
    /// </summary>
    /// <param name="importer">The importer.</param>
    private void AddErrorsAndWarnings(CdiscImporter importer)
    {
        foreach (ValidationMessage error in importer.Errors)
        {
            this.Page.Validators.Add(new FailedValidation(error));
        }

        foreach (ValidationMessage warning in importer.Warnings)
        {
            this.Page.Validators.Add(new FailedValidation(warning));
        }
    }
}

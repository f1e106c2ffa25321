/*
 * Imports a project from an uploaded file by one of two routes. When the customer allows raw
 * import and the name ends in ".stx" or ".stx.zip", a raw importer runs in the mode picked in
 * RawImportMode. Any other file goes to the CDISC ODM importer. Both routes write the upload to a
 * temporary file, delete it in a finally block, and report problems as failed validations on the
 * page. Successful project creation or update reloads the session's project list so the new
 * project is reachable.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.Imports.Cdisc;
using CymeVik.Business.RawImportExport;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Navigation.Pages.GoalPath;
using CymeVik.Web.UI.Pages.ProjectsNS;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Navigation.Pages.ImportPath;

public partial class Projects_Controls_Import : BaseUserControl
{
	public override bool Visible
	{
		get { return base.Visible; }
		// Ties the license key validator to the control's visibility, so a hidden control does not
		// block page validation.
		set
		{
			base.Visible = value;

			LicenseKeyValidator.Enabled = value;
		}
	}

	protected bool CanCreateSites
	{
		get { return SessionManager.AuthorizationContext.HasRole(SystemRole.SystemSetup); }
	}

    private void Page_Load(object sender, EventArgs e)
    {
        // Only the modes whose value starts with "Create" need a license key; update and data-only
        // imports drop the requirement.
        if (!RawImportMode.SelectedValue.StartsWith("Create"))
        {
            LicenseKeyValidator.Enabled = false;
            LicenseKeyText.Required = false;
        }
    }

    protected void ImportButton_Click(object sender, EventArgs e)
    {
        if (!Page.IsValid)
        {
            return;
        }

        if (IsRawImport(ImportFileUpload.PostedFile.FileName))
        {
	        PerformRawImport();
	        return;
        }

        PerformXmlImport();
    }

    static bool IsRawImport(string fileNameOnServer)
    {
        if (!Env.Customer.AllowRawImportExport)
        {
            return false;
        }

        // The extension test is case-sensitive, so "study.STX" takes the XML route.
        return fileNameOnServer.EndsWith(".stx") || fileNameOnServer.EndsWith(".stx.zip");
    }

    private void PerformXmlImport()
    {
        var fileName = FileUtils.GetTemporaryFileName("");
        FileUtils.WriteStreamToFile(fileName, ImportFileUpload.PostedFile.InputStream);

        ImportFileUpload.DataBind();

        var options = new CdiscImporterOptions
        {
            UserId = SessionManager.AuthorizationContext.UserId,
            CustomerId = SessionManager.AuthorizationContext.CustomerId,
            ProjectName = NewProjectNameText.Text,
            CreateSitesThatDoNotExist = CreateSitesThatDoNotExistCheckBox.Checked,
            CreateUsersThatDoNotExist = false,
            ImportUserRoleAssignments = ImportUserRoleAssignmentsCheckBox.Checked,
            LicenseKey = LicenseKeyText.Text,
            FileNameOnServer = fileName,
            UsersFileName = ImportFileUpload.FileName,
        };

        CdiscImporter importer;
        try
        {
            // Only CymeVikException is turned into a page message; other exceptions propagate
            // after the temporary file is deleted.
            importer = CdiscImporter.ImportOdm(options);
        }
        catch (CymeVikException ex)
        {
            Page.Validators.Add(new FailedValidation(ex.ValidationMessage));
            return;
        }
        finally
        {
            FileUtils.DeleteFileIfExists(fileName);
        }

        AddErrorsAndWarnings(importer);

        // Warnings are shown as well, but only errors roll the import back and stop the redirect.
        if (importer.Errors.Count > 0)
        {
            importer.Rollback();
            return;
        }

        // The project list is reloaded before redirecting so the new project's overview is
        // authorized for this session.
        SessionManager.AuthorizationContext.ResetProjectsFromDatabase();

        PageLinks.Projects.Overview.UrlCreator(importer.Project.ProjectId.Value).Redirect();
    }

    private void PerformRawImport()
    {
        // The role is checked again on the server, independent of what the page shows.
        if (!Env.AuthorizationContext.HasRole(SystemRole.SystemSetup))
        {
            Page.Validators.Add(new FailedValidation("RawImportMustHaveSystemSetupRole"));
            return;
        }

        var importMode = RawImportActionEnum.NotApplicable;
        var importAsNewEntities = false;
        var matchByUniversals = MatchByUniversals.Checked;
        var matchSubjectsByReferenceId = false;

        // An unmatched value leaves the mode as NotApplicable with both flags false.
        switch (RawImportMode.SelectedValue)
        {
	        case "CreateProject":
		        importMode = RawImportActionEnum.CreateProjectFromRawFile;
		        importAsNewEntities = ImportAsNewEntities.Checked;

                break;

            case "UpdateProject":
                importMode = RawImportActionEnum.UpdateExistingProjectFromRawFile;

                break;

            case "CreateProjectAndImportData":
		        importMode = RawImportActionEnum.CreateProjectFromRawFileAndImportData;
                importAsNewEntities = ImportAsNewEntities.Checked;
                matchSubjectsByReferenceId = MatchSubjectsByReferenceId.Checked;

                break;

            case "ImportData":
                importMode = RawImportActionEnum.ImportData;
                matchSubjectsByReferenceId = MatchSubjectsByReferenceId.Checked;

                break;
	    }

		// Matching universals by code applies only to imports as new entities. Universal project
		// variables are imported only in the opposite case.
		if (!importAsNewEntities)
		{
			matchByUniversals = false;
		}

	    string filenameOnServer = FileUtils.WriteTemporaryFile(ImportFileUpload.PostedFile.InputStream);
	    
        IList<ValidationMessage> errors;
	    try
	    {
            var importer = new RawImporter(Env.CustomerId, Env.UserId, filenameOnServer, LicenseKeyText.Text);
	        var options = new RawImportOptions(importMode)
		    {
			    ImportAsNewEntities = importAsNewEntities,
			    MatchUniversalsByCode = matchByUniversals,
	            MatchSubjectsByReferenceId = matchSubjectsByReferenceId,
                ImportUniversalProjectVariables = !importAsNewEntities,
		    };

            // If Import throws, the finally block still deletes the file and the exception
            // propagates, so the lines below never run.
            errors = importer.Import(options);
	    }
	    finally
	    {
	        FileUtils.DeleteFileIfExistsNoExceptions(filenameOnServer);
	    }

        foreach (var err in errors)
        {
            Page.Validators.Add(new FailedValidation(err));
        }

	    SuccessMessageDiv.Visible = false;

        if (errors.Count == 0)
        {
            switch (importMode)
            {
                case RawImportActionEnum.CreateProjectFromRawFile:
                    SuccessMessageLabel.Text = "Project was created successfully";
                    break;
                case RawImportActionEnum.CreateProjectFromRawFileAndImportData:
                    SuccessMessageLabel.Text = "Project was created and data was imported successfully";
                    break;
                case RawImportActionEnum.ImportData:
                    SuccessMessageLabel.Text = "Subject data was imported successfully";
                    break;
                case RawImportActionEnum.UpdateExistingProjectFromRawFile:
                    SuccessMessageLabel.Text = "Project was updated successfully";
                    break;
            }
            
            SuccessMessageDiv.Visible = true;
        }

        // Only modes that create or update a project change which projects the user can see. A
        // data-only import skips the reload.
        if (importMode == RawImportActionEnum.CreateProjectFromRawFile || 
            importMode == RawImportActionEnum.CreateProjectFromRawFileAndImportData ||
            importMode == RawImportActionEnum.UpdateExistingProjectFromRawFile)
	    {
		    Env.AuthorizationContext.ResetProjectsFromDatabase();
	    }

        // The session data cache is cleared after every raw import attempt, failed or not.
        SessionManager.DataCache.Clear();
    }

    private void AddErrorsAndWarnings(CdiscImporter importer)
    {
        foreach (var error in importer.Errors)
        {
            Page.Validators.Add(new FailedValidation(error));
        }

        foreach (var error in importer.Warnings)
        {
	        Page.Validators.Add(new FailedValidation(error));
        }
    }
}

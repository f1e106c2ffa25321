/*
 * Edits one file definition. Save copies the name, code and description boxes and the upload
 * control's document info onto the bound entity. Validate runs the base checks first and then
 * requires a file.
 */
using System.Web.UI;
using CymeVik.Business.Workspaces;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core.UserControls;


public class Files_Controls_Attributes : UpdateEntityUserControl<FileDefinition>
{
    protected ValidationSummary ValidationSummary;
    protected TextBox Name;
    protected TextArea Description;
    protected TextBox Code;
    protected FileUpload File;

    public override void Save()
    {
        FileDefinition file = Entity;

        file.FileDefinitionName = Name.Text;
        file.Code = Code.Text;
        file.Description = Description.Text;
        file.Document = File.DocumentInfo;
    }

    public override bool Validate()
    {
        if (!base.Validate())
            return false;
        
        var fileUpload = File;
        // A file counts as present if the stored document info already has a file name or a new
        // file is posted. Only when both are missing is a FailedValidation keyed "FileRequired"
        // added to the page, which fails validation.
        if (string.IsNullOrEmpty(fileUpload.DocumentInfo.FileName) && !fileUpload.HasFile)
        {
            Page.Validators.Add(new FailedValidation("FileRequired"));
            return false;
        }

        return true;
    }
}

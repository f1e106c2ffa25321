/*
 * Checks an uploaded medication file in the dialog's validate step and imports it on submit.
 * OnValidate creates the importer from the upload stream and keeps it in a property for OnSubmit,
 * so OnValidate must run first. Messages from either step are wrapped in a failed validator and
 * make the step return false.
 */
using CymeVik.Business.ImportExport.Medications;
using CymeVik.Common.Core.Validation;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core.Pages;
using System.Collections.Generic;
using System.IO;
using System.Web.UI.WebControls;

public class Medications_Import : PopupDialogBasePage
{
    protected FileUpload ImportFileUpload;

    private MedicationImporter Importer { get; set; }

    protected override bool OnValidate()
    {
        using (Stream stream = ImportFileUpload.FileContent)
        {
            this.Importer = new MedicationImporter(
                     this.UserId,
                     this.CustomerId,
                     stream);
            stream.Close();
        }
        // Validate
        IList<ValidationMessage> messages = this.Importer.Validate();
        // A single message is enough to stop the dialog, and the base page's validation runs only
        // when the importer reports none.
        if (messages.Count > 0)
        {
            var validation = new FailedValidation(messages);
            this.Validators.Add(validation);
            return false;
        }

        return base.OnValidate();
    }

    protected override bool OnSubmit()
    {
        IList<ValidationMessage> messages = this.Importer.Import();
        if (messages.Count > 0)
        {
            var validation = new FailedValidation(messages);
            this.Validators.Add(validation);
            return false;
        }

        return true;
    }
}

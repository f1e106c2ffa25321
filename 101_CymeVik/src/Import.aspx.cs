/*
 * Popup page that imports medications from an uploaded file in two steps. OnValidate reads the
 * upload into a MedicationImporter and reports that importer's validation messages. OnSubmit then
 * runs the import on the same importer. Importer is only assigned in OnValidate, so the submit
 * step depends on validation having run first in the same request.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Business.Imports.Medications;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Common.Core.Validation;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Common.Core;

public class Medications_Import : PopupDialogBasePage
{
    protected FileUpload ImportFileUpload;

    private MedicationImporter Importer { get; set; }

    protected override bool OnValidate()
    {
        // The importer is built while the upload stream is open, and the stream is closed right
        // after. The later Validate and Import calls therefore run with the stream already closed.
        using (System.IO.Stream stream = ImportFileUpload.FileContent)
        {
            Importer = new MedicationImporter(UserId, CustomerId, stream);
            stream.Close();
        }

        var validationMessages = Importer.Validate();
        if (validationMessages.Count > 0)
        {
            var validationResult = new FailedValidation(validationMessages);
            this.Validators.Add(validationResult);
            return false;
        }

        return base.OnValidate();
    }

    protected override bool OnSubmit()
    {
        var validationMessages = Importer.Import();
        if (validationMessages.Count > 0)
        {
            var validationResult = new FailedValidation(validationMessages);
            this.Validators.Add(validationResult);
            return false;
        }
        return true;
    }
}

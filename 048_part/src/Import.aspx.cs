/*
 * Runs a popup dialog that imports medications from an uploaded file. Validation builds an
 * importer from the file content and reports its messages. Submit then runs the import on that
 * same importer, so validation must come first in the request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CymeVik.Business.Imports.Medications;
using CymeVik.Common.Core.Validation;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.DataLoaders;

public partial class Medications_Import : CymeVik.Web.UI.Core.Pages.PopupDialogBasePage
{
    #region ApplicationVariables

    protected new System.Web.Profile.DefaultProfile Profile => (System.Web.Profile.DefaultProfile)this.Context.Profile;

    protected new ASP.global_asax ApplicationInstance => (ASP.global_asax)this.Context.ApplicationInstance;

    private MedicationImporter Importer { get; set; }

    #endregion ApplicationVariables
    #region Events

    protected override Boolean OnValidate()
    {
        using (var fileStream = this.ImportFileUpload.FileContent)
        {
            // The importer is built while the upload stream is still open; the stream is closed
            // only afterwards.
            this.Importer = new MedicationImporter(this.UserId, this.CustomerId, fileStream);
            fileStream.Close();
        }

        // Validate
        IList<ValidationMessage> messages = this.Importer.Validate();

        // Any message fails validation: the messages are wrapped in one validator added to the
        // page, and false is returned before the base validation runs.
        if (messages.Count > 0)
        {
            var failedVal = new FailedValidation(messages);

            this.Validators.Add(failedVal);

            return false;
        }

        return base.OnValidate();
    }

    protected override Boolean OnSubmit()
    {
        // Save new data.
        IList<ValidationMessage> messages = this.Importer.Import();

        // Import messages are reported the same way, and false signals that the submit failed.
        if (messages.Count > 0)
        {
            var failedVal = new FailedValidation(messages);

            this.Validators.Add(failedVal);

            return false;
        }

        return true;
    }

    #endregion Events
}

/*
 * Previews a variable group as a data-entry form and can export that preview as a PDF. DataBind
 * wraps the entity in a preview item provider before binding, so the data-entry panel has an
 * adapter to draw from. Validators are switched on or off just before render, from a checkbox. The
 * PDF action renders a separate preview page to HTML, converts it into a temporary file, streams
 * the file to the browser and deletes it.
 */
using System;
using System.IO;
using System.Web.UI.WebControls;

using CymeVik.Business.Variables;
using CymeVik.Business.Variables.ValueProcessor;
using CymeVik.Common.Core.Utils;
using CymeVik.Business.Config;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Utils;
using CymeVik.Web.UI.Variables;

using Telerik.Web.UI;

public partial class VariableGroups_Controls_Preview : EntityUserControl<VariableGroup>
{
    protected CheckBox PerformValidation;
    protected CheckBox ShowActionsMenuCheckBox;
    protected CymeVik.Web.UI.Controls.Input.Generic.ValidationSummary ValidationSummary1;
    protected RadDatePicker EncounterDateText;
    protected CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore.DataEntryPanel DataEntryPanel;

    public IVariablePanelItemProvider Adapter { get; set; }

    public override void DataBind()
    {
        // The adapter is replaced before base.DataBind so binding expressions see the current
        // entity.
        Adapter = new PreviewVariablePanelItemProvider(Entity);

        base.DataBind();
    }

    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);

        // Done in pre-render so the checkbox value from this postback applies after all binding.
        DataEntryPanel.EnableValidators(PerformValidation.Checked);
    }

    protected void PDF_Click(object sender, EventArgs e)
    {
        StringWriter stingWriter = new StringWriter();

        // Passing true keeps the current form and query values, so the executed page sees this
        // request's data.
        Server.Execute("~/Areas/app/WebForms/VariableGroups/DataEntryPreviewPage.aspx", stingWriter, true);

        string html = stingWriter.GetStringBuilder().ToString();

        Winnovative.WnvHtmlConvert.PdfConverter pdfConverter = new Winnovative.WnvHtmlConvert.PdfConverter();
        pdfConverter.PdfDocumentOptions.PdfCompressionLevel = Winnovative.WnvHtmlConvert.PdfCompressionLevel.Normal;
        pdfConverter.PdfDocumentOptions.PdfCompressionLevel = Winnovative.WnvHtmlConvert.PdfCompressionLevel.Normal;
        pdfConverter.LicenseKey = "YOUR_WINNOVATIVE_LICENSE_KEY";
        pdfConverter.ScriptsEnabled = true;
        pdfConverter.ScriptsEnabledInImage = true;

        // The PDF goes to a temporary file in the configured temp directory, and the finally block
        // below removes it.
        string pdfTempPath = FileUtils.GetTemporaryFileName(ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory);
        pdfConverter.SavePdfFromHtmlStringToFile(html, pdfTempPath);

        ResponseUtils.WriteFileToResponse(Response, "Preview.pdf", pdfTempPath, true);

        // Response.End aborts the thread, so the temporary file is deleted in finally.
        try
        {
            Response.Flush();
            Response.End();
        }
        finally
        {
            File.Delete(pdfTempPath);
        }
    }

    protected void PerformValidation_CheckedChanged(object sender, EventArgs e)
    {
        ReDataBind();
    }
}

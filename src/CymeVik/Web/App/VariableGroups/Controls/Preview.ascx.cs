using System;
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.Config;
using CymeVik.Business.Pdf;
using CymeVik.Business.Variables.ValueProcessor;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Utils;
using CymeVik.Web.UI.Variables;
using Winnovative;

namespace CymeVik.Web.App.VariableGroups.Controls
{
    /// <summary>
    /// Previews a variable group as a data-entry page, with optional validation and PDF export.
    /// </summary>
    public class Preview : EntityUserControl<Business.Variables.VariableGroup>
    {
        protected System.Web.UI.WebControls.CheckBox PerformValidation;
        protected System.Web.UI.WebControls.CheckBox ShowActionsMenuCheckBox;
        protected CymeVik.Web.UI.Controls.Input.Generic.ValidationSummary ValidationSummary1;
        protected Telerik.Web.UI.RadDatePicker EncounterDateText;
        protected CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore.DataEntryPanel DataEntryPanel;

        /// <summary>
        /// Gets or sets the preview provider.
        /// </summary>
        /// <value>The preview provider.</value>
        public IVariablePanelItemProvider Provider { get; set; }

        /// <summary>
        /// This just passes on the bind to the data entry control, since the data entry control actually
        /// does the binding
        /// </summary>
        public override void DataBind()
        {
            // The provider is rebuilt from the current Entity on every bind. It is set before
            // base.DataBind so the bind uses this group.
            Provider = new PreviewVariablePanelItemProvider(Entity);
            base.DataBind();
        }

        /// <summary>
        /// Handles the <see cref="E:PreRender"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> object that contains the event data.</param>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            // Runs at PreRender, after postback events, so a change to PerformValidation in this
            // same request takes effect.
            this.DataEntryPanel.EnableValidators(PerformValidation.Checked);
        }

        /// <summary>
        /// Handles the PDF button's Click event.
        /// </summary>
        protected void PDF_Click(object sender, System.EventArgs e)
        {
            // render and export the DE page asp.net markup for this variable group into a PDF document
            StringWriter strWriter = new StringWriter();
            // preserveForm true passes this request's form and query string to the preview page,
            // so the page renders the same group and entered values.
            Server.Execute("~/VariableGroups/DataEntryPreviewPage.aspx", strWriter, true);

            String htmlString = strWriter.GetStringBuilder().ToString();

            // render the HTML string into a temporary PDF file
            PdfConverter pdfConvertor = PdfCreator.CreatePdfConverter();
            
            // The PDF is written to a temporary file in the configured physical temp directory.
            String filename = FileUtils.GetTemporaryFileName(ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory, "");

            pdfConvertor.SavePdfFromHtmlStringToFile(htmlString, filename);

            // Sent to the browser as "Preview.pdf".
            ResponseUtils.WriteFileToResponse(Response, "Preview.pdf", filename, true);

            try
            {
                Response.Flush();
                Response.End();
            }
            finally
            {
                // delete the temporary PDF file
                File.Delete(filename);
            }
        }

        /// <summary>
        /// Handles the CheckedChanged event of the PerformValidation control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void PerformValidation_CheckedChanged(object sender, System.EventArgs e)
        {
            // Rebinds so the data entry panel is rebuilt under the new validation setting.
            ReDataBind();
        }

        /// <summary>
        /// Handles the Onload event of the page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void Page_Load(object sender, System.EventArgs e)
        {
            // The preference is stored only on postback. The first GET therefore never overwrites
            // it with the checkbox's default state.
            if (IsPostBack)
            {
                SessionManager.UserPreference.ShowVariableActionsMenu = ShowActionsMenuCheckBox.Checked;
            }
        }
    }
}

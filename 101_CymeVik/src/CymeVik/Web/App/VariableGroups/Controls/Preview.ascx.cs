using System.IO;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Utils;
using CymeVik.Web.UI.Variables;
using Winnovative.WnvHtmlConvert;

namespace CymeVik.Web.App.VariableGroups.Controls
{
	public partial class Preview : EntityUserControl<VariableGroup>
	{
		public IVariablePanelItemProvider Provider { get; set; }

		public override void DataBind()
		{
			// The provider is rebuilt on every bind, so the preview reflects the entity's current
			// state.
			Provider = new PreviewVariablePanelItemProvider(this.Entity);

			base.DataBind();
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (IsPostBack)
			{
				// On postback the checkbox state is saved as the user's preference for showing the
				// actions menu.
				SessionManager.UserPreference.ShowVariableActionsMenu = ShowActionsMenuCheckBox.Checked;
			}
		}

		protected override void OnPreRender(System.EventArgs e)
		{
			base.OnPreRender(e);

			// Applied at pre-render so it uses the checkbox state after postback events.
			DataEntryPanel.EnableValidators(PerformValidation.Checked);
		}

		protected void PDF_Click(object sender, System.EventArgs e)
		{
			StringWriter stringWriter = new StringWriter();
			// Renders the preview page into a string, keeping the current form data, so the PDF
			// shows the same content.
			Server.Execute("~/VariableGroups/DataEntryPreviewPage.aspx", stringWriter, true);

			string finalHtml = stringWriter.GetStringBuilder().ToString();

			// Create a PDF converter object
			PdfConverter pdfConverter = new PdfConverter();

			// Set various options to get better HTML to PDF conversion results
			pdfConverter.PdfDocumentOptions.PdfCompressionLevel = PdfCompressionLevel.Normal;
			pdfConverter.PdfDocumentOptions.PdfCompressionLevel = PdfCompressionLevel.Normal;

			// Register your license key
			pdfConverter.LicenseKey = "YOUR-LICENSE-KEY";

			// Enable all scripts support during HTML to PDF conversion
			pdfConverter.ScriptsEnabled = true;

			// Enable all scripts support during HTML to PDF conversion within image based fonts
			pdfConverter.ScriptsEnabledInImage = true;

			//generate pdf from html and save to file
			string pdfFileName = FileUtils.GetTemporaryFileName("");
			pdfConverter.SavePdfFromHtmlStringToFile(finalHtml, pdfFileName);

			ResponseUtils.WriteFileToResponse(Response, "Preview.pdf", pdfFileName, true);

			Response.Flush();
			// Response.End raises ThreadAbortException, so the File.Delete after it may not run.
			Response.End();

			File.Delete(pdfFileName);
		}

		protected void PerformValidation_CheckedChanged(object sender, System.EventArgs e)
		{
			ReDataBind();
		}
	}
}

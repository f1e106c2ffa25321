/*
 * PDF footer editor that copies height, horizontal alignment and footer text into the footer
 * entity. Only the height is validated, through the shared measurement check. Its messages become
 * one FailedValidation on the page, and Validate then returns false.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Business.Pdf;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Business.Reports;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Web.App.PdfDocument.Controls
{
    public class Footer : UpdateEntityUserControl<IPdfFooter>
    {
        protected static PropertyMetadata FooterHeight = new PropertyMetadata("FooterHeight", true, 20, typeof(string));
        protected static PropertyMetadata Template = new PropertyMetadata("FooterTemplate", false, 0, typeof(string));

        protected CymeVik.Web.UI.Controls.Input.Generic.ValidationSummary ValidationSummary;
        protected CymeVik.Web.UI.Controls.Input.Generic.TextBox Height;
        protected CymeVik.Web.UI.Controls.Input.DataBound.ResourceDrop HorizontalTextAlignment;
        protected CymeVik.Web.UI.Controls.Input.Generic.TextBox FooterTemplate;

        public override void Save()
        {
            Entity.Height = Height.Text;
            // The drop-down value is parsed as an integer and cast to the enum, so "2" becomes
            // HorizontalTextAlign value 2. A non-numeric value makes int.Parse throw.
            Entity.HorizontalTextAlignment = (HorizontalTextAlign)int.Parse(HorizontalTextAlignment.SelectedValue);
            Entity.Text = FooterTemplate.Text;
        }

        public override bool Validate()
        {
            var validationResult = PdfDocumentMeasurement.Validate(Height.Text, "Height");
            if (validationResult.Count > 0)
            {
                Page.Validators.Add(new FailedValidation(validationResult));
                return false;
            }
            return true;
        }
    }
}

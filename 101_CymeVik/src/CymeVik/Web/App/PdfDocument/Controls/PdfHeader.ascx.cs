/*
 * PDF header editor that copies the height text and the editor's HTML into the header entity and
 * checks the height. Validate and ValidateTemplate both use GetTemplateErrors, which runs the
 * shared measurement check on the height and caps the number of messages. Any messages are wrapped
 * in one FailedValidation added to the page's validators, and the method returns false.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Business.Pdf;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Common.Core.Validation;
using CymeVik.Business.Pdf.Variables;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Web.App.PdfDocument.Controls
{
    public class Header : UpdateEntityUserControl<IPdfHeader>
    {
        protected static PropertyMetadata HeaderHeight = new PropertyMetadata("Height", true, 20, typeof(string));
        private const int MaxErrors = 50;

        protected CymeVik.Web.UI.Controls.Input.Generic.ValidationSummary ValidationSummary;
        protected CymeVik.Web.UI.Controls.Input.Generic.TextBox Height;
        protected CymeVik.Web.UI.Controls.Input.Editor Editor;

        public override void Save()
        {
            // Save copies values without checking them, so the checks in Validate or
            // ValidateTemplate are what guard bad height text.
            Entity.Height = Height.Text;
            Entity.HtmlTemplate = Editor.Content;
        }

        public override bool Validate()
        {
            var result = new List<ValidationMessage>();
            result.AddRange(GetTemplateErrors());

            if (result.Count > 0)
            {
                Page.Validators.Add(new FailedValidation(result));
                return false;
            }
            return true;
        }

        public bool ValidateTemplate()
        {
            var result = GetTemplateErrors();

            if (result.Count > 0)
            {
                Page.Validators.Add(new FailedValidation(result));
                return false;
            }
            return true;
        }

        private List<ValidationMessage> GetTemplateErrors()
        {
            List<ValidationMessage> result = PdfDocumentMeasurement.Validate(Height.Text, "Height");

            // Caps the list at MaxErrors plus one summary entry. With 73 messages, the 23 from
            // index 50 onward are removed and a TooManyErrors message carrying 50 is appended,
            // giving 51 in all.
            if (result.Count > MaxErrors)
            {
                result.RemoveRange(MaxErrors, result.Count - MaxErrors);
                result.Add(new ValidationMessage("TooManyErrors", MaxErrors));
            }
            return result;
        }
    }
}

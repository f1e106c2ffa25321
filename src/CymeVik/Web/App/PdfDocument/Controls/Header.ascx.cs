/*
 * Edits a PDF header's height and HTML template. Save copies the Height text and the editor
 * content into the entity. Validate and ValidateTemplate both check the height text through
 * PdfDocumentMeasurement. On any error they add a FailedValidation to the page's validators and
 * return false.
 */
using System.Collections.Generic;
using CymeVik.Business.Pdf;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Validation;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core.UserControls;

namespace CymeVik.Web.App.PdfDocument.Controls {
    public class Header : UpdateEntityUserControl<IPdfHeader> {
        protected static PropertyMetadata HeaderHeight = new PropertyMetadata("Height", true, 20, typeof(string), false);
        /// <summary>
        /// The cap on how many validation messages are passed on to the page.
        /// </summary>
        const int MaxErrors = 50;

        protected CymeVik.Web.UI.Controls.Input.Generic.ValidationSummary ValidationSummary;
        protected CymeVik.Web.UI.Controls.Input.Generic.TextBox Height;
        protected CymeVik.Web.UI.Controls.Input.Editor Editor;

        public override void Save() {
            Entity.Height = Height.Text;
            Entity.HtmlTemplate = Editor.Content;
        }

        /// <summary>
        /// Checks only the Height text; on failure the errors reach the page through
        /// Page.Validators, not the return value alone.
        /// </summary>
        public override bool Validate() {
            List<ValidationMessage> errors = new List<ValidationMessage>();
            errors.AddRange(GetTemplateErrors());
            if (errors.Count > 0) {
                Page.Validators.Add(new FailedValidation(errors));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Produces the same result as Validate, but uses the error list directly instead of
        /// copying it into a new one.
        /// </summary>
        public bool ValidateTemplate() {
            List<ValidationMessage> errors = GetTemplateErrors();
            if (errors.Count > 0) {
                Page.Validators.Add(new FailedValidation(errors));
                return false;
            }
            return true;
        }

        private List<ValidationMessage> GetTemplateErrors() {
            List<ValidationMessage> errors = PdfDocumentMeasurement.Validate(Height.Text, "Height");
            // Worked case: with 60 messages, RemoveRange(50, 10) keeps the first 50, and a
            // TooManyErrors message carrying 50 is appended, giving 51 messages. At exactly 50,
            // nothing is trimmed.
            if (errors.Count > MaxErrors) {
                errors.RemoveRange(MaxErrors, errors.Count - MaxErrors);
                errors.Add(new ValidationMessage("TooManyErrors", MaxErrors));
            }
            return errors;
        }
    }
}

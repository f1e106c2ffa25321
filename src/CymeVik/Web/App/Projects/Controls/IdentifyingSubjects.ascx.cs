/*
 * Edits a project's subject-identification settings. These cover showing and exporting subject
 * names, exporting reference ids, and using, templating and editing project-specific ids. They
 * also cover whether subject numbering runs per site. Save copies each checkbox and the template
 * text onto Entity. Validate checks the template against the per-site sequence choice before base
 * validation.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using CymeVik.Business.ProjectsNS;
using CymeVik.Common.Core.Validation;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core.UserControls;

namespace CymeVik.Web.App.Projects.Controls
{
    public partial class IdentifyingSubjects : UpdateEntityUserControl<Project>
    {
        protected CymeVik.Web.UI.Controls.Input.Generic.ValidationSummary ValidationSummary;
        protected CymeVik.Web.UI.Controls.Input.Generic.CheckBox IsReferenceIdExportAllowed;
        protected CymeVik.Web.UI.Controls.Input.Generic.CheckBox UseProjectSpecificId;
        protected CymeVik.Web.UI.Controls.Input.Generic.CheckBox IsProjectSpecificIdExportAllowed;
        protected CymeVik.Web.UI.Controls.Input.Generic.CheckBox IsSubjectNameShown;
        protected CymeVik.Web.UI.Controls.Input.Generic.CheckBox IsSubjectNameExportAllowed;
        protected CymeVik.Web.UI.Controls.Input.Generic.TextBox ProjectSubjectIdTemplate;
        protected CymeVik.Web.UI.Controls.Input.Generic.CheckBox IsProjectSpecificIdEditAllowed;
        protected CymeVik.Web.UI.Controls.Input.Generic.CheckBox IsSubjectSequenceBySite;

        public bool ReadOnly { get; set; }

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        public override void Save()
        {
            Entity.IsSubjectNameShown = IsSubjectNameShown.Checked;
            Entity.IsReferenceIdExportAllowed = IsReferenceIdExportAllowed.Checked;
            Entity.IsSubjectNameExportAllowed = IsSubjectNameExportAllowed.Checked;
            Entity.IsProjectSpecificIdExportAllowed = IsProjectSpecificIdExportAllowed.Checked;
            Entity.UseProjectSpecificId = UseProjectSpecificId.Checked;
            // The template text is stored as typed, and Validate is where it is checked.
            Entity.ProjectSpecificIdTemplate = ProjectSubjectIdTemplate.Text;
            Entity.IsProjectSpecificIdEditAllowed = IsProjectSpecificIdEditAllowed.Checked;
            Entity.IsSubjectSequenceBySite = IsSubjectSequenceBySite.Checked;
        }

        public override bool Validate()
        {
            // The check uses the current form values rather than Entity, so it can run before Save
            // has copied them.
            List<ValidationMessage> templateErrors = Entity.GetProjectSpecificIdTemplateErrors(ProjectSubjectIdTemplate.Text, IsSubjectSequenceBySite.Checked);
            if (templateErrors.Count > 0)
            {
                // Adding a failed validator to the page makes the template messages appear in the
                // page's validation summary.
                Page.Validators.Add(new FailedValidation(templateErrors));
                // Base validation is skipped when the template has errors.
                return false;
            }

            return base.Validate();
        }
    }
}

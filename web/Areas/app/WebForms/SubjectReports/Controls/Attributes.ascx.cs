/*
 * Copies the edited name, description and availability flag into the template entity on save,
 * while validation writes the editor content into the entity, runs the template's own checks and
 * reports any messages to the page as one failed validator.
 */
using System.Web.UI.WebControls;
using System.Collections.Generic;
using CymeVik.Business.ProjectsNS.ReportTemplates;
using CymeVik.Common.Core.Validation;
using CymeVik.Web.UI.Controls.Input;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core.UserControls;

public partial class SubjectReports_Controls_Attributes
  :  UpdateEntityUserControl<SubjectReportTemplate>
{
  /// <summary>
  /// Past this many messages the list is cut to this count plus one overflow note.
  /// </summary>
  private const int MaxErrors = 50;

  override public void Save()
  {
    SubjectReportTemplate template = Entity;
    template.DisplayName  = DisplayName.Text;
    template.Description  = Description.Text;
    template.AvailableToSubjects = AvailableToSubjects.Checked;
  }

  override public bool Validate()
  {
    return ValidateTemplate();
  }

  public bool ValidateTemplate()
  {
    // Empty editor HTML skips the check and passes.
    if (!string.IsNullOrEmpty(Editor.Html))
    {
      SubjectReportTemplate template = Entity;
      template.TemplateForEditing = Editor.Content;
      List<ValidationMessage> validationMessages = template.ValidateTemplate();
      if (validationMessages.Count > MaxErrors)
      {
        // With 70 messages, 20 are removed from index 50, then the note makes 51.
        validationMessages.RemoveRange(MaxErrors, validationMessages.Count - MaxErrors);
        validationMessages.Add(new ValidationMessage("TooManyErrors", MaxErrors));
      }

      if (validationMessages.Count > 0)
      {
        Page.Validators.Add(new FailedValidation(validationMessages));
        return false;
      }
    }
    return true;
  }
}

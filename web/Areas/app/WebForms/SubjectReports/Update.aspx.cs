/*
 * Edits a subject report template. The template is loaded through the data cache by its id, or
 * created blank and cached when no id is given, and that same instance backs the attributes,
 * header, footer and options controls. Validation first writes the visible attributes and header
 * inputs into the entity, then runs the template's own checks. Failures add one combined failed
 * validation, hide the success marker and bring the attributes control forward. Save persists the
 * template through its manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CymeVik.Business.Pdf;
using CymeVik.Business.ProjectsNS.ReportTemplates;
using CymeVik.Common.Core.FunctionInvoker;
using CymeVik.Common.Core.Validation;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;

public partial class SubjectReports_Update : UpdateEntityBasePage<SubjectReportTemplate>
{
    /// <summary>
    /// Caps the listed messages: for example, 73 messages become the first 50 plus one
    /// "TooManyErrors" message, 51 in all.
    /// </summary>
    private const int MaxErrors = 50;

    public bool IsReadOnly
    {
        // The built ProjectValue knows no master/slave projects (IsSlave), so none is read-only here.
        get { return false; }
    }

    public override bool OnSave()
    {
        SubjectReportTemplate template = GetEntity();
        SubjectReportTemplateManager.UpdateData(template);

        return true;
    }

    protected override IDictionary GetDataCacheParameters()
    {
        IDictionary dict = ContextManager.Current.GetGlobalParameters();
        dict.Add("subjectReportTemplateId", EntityId);
        return dict;
    }

    protected override SubjectReportTemplate GetEntity()
    {
        Function<int, int, int, SubjectReportTemplate> function = SubjectReportDataLoaders.SubjectReport;

        // A blank template for the current project is cached only when there is no id and nothing
        // is cached yet, so postbacks keep editing the same unsaved object. ProjectId.Value throws
        // when no project is set.
        if (EntityId == null && !DataCache.Contains(function))
        {
            var template = new SubjectReportTemplate(UserId, CustomerId, ProjectId.Value);
            // cache it so we don't reload from the database
            DataCache.AddCachedObject(function, template);
        }

        return DataCache.GetCachedObject<int, int, int, SubjectReportTemplate>(function, true);
    }

    protected SubjectReportTemplate Attributes_GetData()
    {
        return Entity;
    }

    protected IPdfFooter Footer_GetData()
    {
        return Entity;
    }

    protected IPdfHeader Header_GetData()
    {
        return Entity;
    }

    protected IPdfOptions Options_GetData()
    {
        return Entity;
    }

    public override bool OnValidate()
    {
        // Inputs are copied into the entity before the template checks run, so those checks see
        // the current form values.
        if (Attributes.Visible)
        {
            Attributes.Save();
        }
        if (Header.Visible)
        {
            Header.Save();
        }

        if (!PerformValidation())
        {
            ActivatableControl activeControl = ActivatableControlPanel.GetActiveControl();
            // When the checks fail, the attributes control becomes the active one unless it
            // already is.
            if (activeControl != Attributes)
            {
                activeControl.Deactivate();
                Attributes.Activate();
            }
            return false;
        }

        return base.OnValidate();
    }

    protected void Validate_Click(object sender, EventArgs e)
    {
        // Assumed successful until the active control's own validation or the template checks
        // fail.
        ValidateSuccessful.Visible = true;

        if (ActivatableControlPanel.GetActiveControl() == Attributes)
        {
            Attributes.Save();
            if (!Attributes.Validate())
            {
                ValidateSuccessful.Visible = false;
            }
        }
        else if (ActivatableControlPanel.GetActiveControl() == Header)
        {
            Header.Save();
            if (!Header.Validate())
            {
                ValidateSuccessful.Visible = false;
            }
        }

        // Runs even after a control failed, so both kinds of messages are collected before
        // rebinding.
        PerformValidation();

        ReDataBind();
    }

    private bool PerformValidation()
    {
        List<ValidationMessage> messages = Entity.ValidateTemplate();
        if (messages.Count > 0)
        {
            if (messages.Count > MaxErrors)
            {
                messages.RemoveRange(MaxErrors, messages.Count - MaxErrors);
                messages.Add(new ValidationMessage("TooManyErrors", MaxErrors));
            }

            var failedValidatation = new FailedValidation(messages);
            Validators.Add(failedValidatation);
            ValidateSuccessful.Visible = false;
            return false;
        }

        return true;
    }
}

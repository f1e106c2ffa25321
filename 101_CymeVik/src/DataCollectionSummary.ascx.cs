/*
 * Renders a subject's data collection summary and lets a user sign or unsign variable groups at
 * two levels: project-subject groups and encounter groups. The markup binds rows whose checkbox
 * ItemData carries either a group id, or a group id and an encounter id. CanModifyIsSignedFlag and
 * the GetVariableGroupClass overloads are called during binding to pick each row's state. Validate
 * checks the re-entered password before Save walks the visible checkboxes and signs or unsigns
 * each group. EditMode lives in ViewState, so it survives postbacks and hides the icon buttons on
 * them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Security;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.Variables;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Encryption;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Utils;
using CheckBox = CymeVik.Web.UI.Controls.Input.Generic.CheckBox;

public partial class Subjects_Controls_DataCollectionSummary : UpdateEntityUserControl<DataCollectionSummary>
{
    public bool ShowChangeReason
    {
        get
        {
            // The result is true only when the current project has UseChangeReason set; otherwise
            // it is false.
            bool result = true;

            if (ContextManager.Current.CurrentProject.UseChangeReason)
            {
                return result;
            }

            return false;
        }
    }

    protected VariableGroups_Controls_SignChangeReason ChangeReason;

    public bool EditMode
    {
        get
        {
            // A missing ViewState entry reads as false, so a fresh control starts out of edit
            // mode.
            return (ViewState["EditMode"] != null && (bool)ViewState["EditMode"]);
        }
        set
        {
            ViewState["EditMode"] = value;
        }
    }


    public Subject Subject
    {
        get
        {
            // Read from DataCache on each access rather than stored in the control; Save and the
            // role checks reach the enrollment through it.
            return DataCache.GetCachedObject(SubjectsDataLoaders.SubjectWithProjectData);
        }
    }

    public int SubjectId
    {
        get; set;
    }

    public override bool Validate()
    {
        LoginResult loginResult = SessionManager.AuthorizationContext.LoginResult;

        // The password typed into the change-reason control is hashed and compared with the hash
        // from the session's login result. On a mismatch an InvalidPassword failure is registered
        // with the page and base validation is skipped.
        if (loginResult.HashedPassword != EncryptionUtils.HashPassword(ChangeReason.Password))
        {
            Page.Validators.Add(new FailedValidation("InvalidPassword"));
            return false;
        }

        return base.Validate();
    }

    public override void Save()
    {
        // Only checkboxes inside RowsListView are gathered, so other checkboxes on the control are
        // not signed.
        IList<CheckBox> rows = RowsListView.FindAllControls<CheckBox>();

        int userId = UserId;
        string changeReason = ChangeReason.ChangeReason;

        foreach (CheckBox row in rows)
        {
            // Hidden checkboxes are rows the user may not change, because CanModifyIsSignedFlag
            // returned false for them. They are skipped so their groups are left alone.
            if (row.Visible)
            {
                // ItemData is "groupId" for a project-subject group or "groupId,encounterId" for
                // an encounter group. For example, "12" signs project group 12, and "12,40" signs
                // group 12 in encounter 40.
                string[] parts = row.ItemData.Split(",".ToCharArray());
                int variableGroupId = parts[0].ChangeType<int>();

                if (parts.Length == 1)
                {
                    // The negation of row.Checked is passed as the flag argument, and the same
                    // change reason goes to every row.
                    SubjectDataEntryManager.SignProjectSubjectVariableGroup(Subject.Enrollment.ProjectSubject.ProjectId, Subject.SubjectId, variableGroupId, userId, !row.Checked, changeReason);
                }
                else
                {
                    int encounterId = parts[1].ChangeType<int>();
                    EncounterDataEntryManager.SignEncounterVariableGroup(encounterId, variableGroupId, userId, !row.Checked, changeReason);
                }
            }
        }
    }

    void Page_Load(object sender, EventArgs e)
    {
        if (IsPostBack && EditMode)
        {
            // Hides the icon buttons only on postbacks made while in edit mode; the first render
            // keeps them.
            IList<IconButton> buttons = this.FindAllControls<IconButton>();

            foreach (IconButton button in buttons)
            {
                button.Visible = false;
            }
        }
    }

    protected string GetLabel(string resourceKey)
    {
        return ApplicationContext.ResourceProvider.GetText(ResourceType.Text, resourceKey);
    }

    protected string GetVariableGroupClass(int variableGroupId)
    {
        // The project-subject completion status for the group, turned into a string for the
        // markup.
        var result = Entity.GetProjectSubjectDataCompletionStatus(variableGroupId);
        return result.ToString();
    }

    protected string GetVariableGroupClass(ListViewDataItem container)
    {
        // The encounter item sits two naming containers below the outer list item, whose DataItem
        // is a DictionaryEntry keyed by the variable group id. The inner DataItem must be an
        // IntervalEncounter with a non-null EncounterId.
        var parentContainer = (ListViewDataItem)container.NamingContainer.NamingContainer;
        DictionaryEntry de = (DictionaryEntry)parentContainer.DataItem;
        int encounterVariableGroupId = (int)de.Key;
        var ie = (IntervalEncounter)container.DataItem;
        return Entity.GetEncounterDataCompletionStatus(ie.EncounterId.Value, encounterVariableGroupId).ToString();
    }

    protected bool CanModifyIsSignedFlag(ListViewDataItem container, bool isProjectVariableGroup)
    {
        int variableGroupId;

        if (isProjectVariableGroup)
        {
            DictionaryEntry de = (DictionaryEntry)container.DataItem;
            variableGroupId = (int)de.Key;

            // Returns true when the group is signable and either it is unsigned and the user holds
            // Signing, or it is signed and the user holds Unsigning. Both roles are checked for
            // the current project and the subject's site.
            if (Entity.IsProjectSubjectVariableGroupSignable(variableGroupId) &&
                !Entity.IsProjectSubjectVariableGroupSigned(variableGroupId) &&
                SessionManager.AuthorizationContext.HasRole(SystemRole.Signing,
                    ContextManager.Current.CurrentProjectId, Subject.Enrollment.ProjectSubject.SiteId))
            {
                return true;
            }
            else if (Entity.IsProjectSubjectVariableGroupSignable(variableGroupId) &&
                Entity.IsProjectSubjectVariableGroupSigned(variableGroupId) &&
                SessionManager.AuthorizationContext.HasRole(SystemRole.Unsigning,
                    ContextManager.Current.CurrentProjectId, Subject.Enrollment.ProjectSubject.SiteId))
            {
                return true;
            }
        }
        else
        {
            // For encounter rows the group id comes from the outer list item, and the encounter id
            // comes from Eval on the current binding item. The method therefore works only during
            // data binding.
            var parentContainer = (ListViewDataItem)container.NamingContainer.NamingContainer;
            DictionaryEntry deParent = (DictionaryEntry)parentContainer.DataItem;
            variableGroupId = (int)deParent.Key;
            int encounterId = (int)Eval("EncounterId");

            if (Entity.IsEncounterVariableGroupSignable(encounterId, variableGroupId) &&
                !Entity.IsEncounterVariableGroupSigned(encounterId, variableGroupId) &&
                SessionManager.AuthorizationContext.HasRole(SystemRole.Signing,
                    ContextManager.Current.CurrentProjectId, Subject.Enrollment.ProjectSubject.SiteId))
            {
                return true;
            }
            else if (Entity.IsEncounterVariableGroupSignable(encounterId, variableGroupId) &&
               Entity.IsEncounterVariableGroupSigned(encounterId, variableGroupId) &&
               SessionManager.AuthorizationContext.HasRole(SystemRole.Unsigning,
                   ContextManager.Current.CurrentProjectId, Subject.Enrollment.ProjectSubject.SiteId))
            {
                return true;
            }
        }

        return false; ;
    }
}

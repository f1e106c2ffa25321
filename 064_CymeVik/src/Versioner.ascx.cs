/*
 * Shows a variable group's revisions in a drop-down and turns each button click or revision change
 * into a single ItemCommand event. The command name is one of "Delete", "New", "Publish",
 * "Revert", "UnPublish" or "Change", and only "Change" carries an argument, the selected revision
 * value. Revisions come through DataCache. DataBind fills the drop-down only on the first request
 * for a versioned group, and hides delete and revert when there is at most one revision.
 */
using System;
using System.Collections.Generic;

using System.Web.UI.WebControls;

using CymeVik.Business.Variables;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using Buttons = CymeVik.Web.UI.Controls.Buttons;

public class VariableGroups_Controls_Versioner : EntityUserControl<VariableGroup>
{
    public event EventHandler<ItemCommandEventArgs> ItemCommand;

    protected DropDownList RevisionDrop;
    protected Buttons.IconButton PublishButton;

    protected Buttons.IconButton UnPublishButton;

    protected Buttons.IconButton NewVersionButton;

    protected Buttons.IconButton DeleteVersionButton;

    protected Buttons.IconButton RevertVersionButton;

    protected List<VariableGroupRevision> Revisions
    {
        get
        {
            // The loader delegate is the key under which the revision list is cached and looked
            // up.
            FunctionInvoker.Function<int, List<VariableGroupRevision>> loader = VariableGroupsDataLoaders.GetVariableGroupRevisions;

            if (!DataCache.Contains(loader))
            {
                var variableGroup = Entity;

                if (EntityIdManager.IsIdForPersistedEntity(variableGroup.VariableGroupId))
                {
                    // Only the loader's parameter is stored here; the list itself comes from the
                    // GetCachedObject call at the end.
                    DataCache.Parameters["variableGroupId"] = variableGroup.VariableGroupId;
                }
                else
                {
                    // An unsaved group can have no revisions, so an empty list is cached under the
                    // loader and Count reads as zero.
                    DataCache.AddCachedObject(loader, new List<VariableGroupRevision>(0));
                }
            }

            return DataCache.GetCachedObject<int, List<VariableGroupRevision>>(loader);
        }
    }

    public override void DataBind()
    {
        IsDataBound = false;

        base.DataBind();

        if (!IsPostBack && Entity.IsVersioned)
        {
            // With zero revisions, for example an unsaved group, the whole control is hidden.
            Visible = Revisions.Count > 0;

            RevisionDrop.DataSource = Revisions;

            if (!Entity.IsNewVariableGroup)
            {
                // The selection is set before RevisionDrop.DataBind; a new group has no identity
                // to select.
                RevisionDrop.SelectedValue = Entity.VariableGroupIdentity.ToString();
            }

            RevisionDrop.DataBind();
        }

        // Only show the delete button if they can revert and/or there is more than one version.
        DeleteVersionButton.Visible = Revisions.Count > 1 ? DeleteVersionButton.Visible : false;
        // Revert follows the same count rule. With two or more revisions, each button keeps the
        // visibility it already had.
        RevertVersionButton.Visible = Revisions.Count > 1 ? RevertVersionButton.Visible : false;
    }

    protected void DeleteVersionButton_Click(object sender, EventArgs e)
    {
        OnItemCommand("Delete", "");

    }

    protected void NewVersion_Click(object sender, EventArgs e)
    {
        OnItemCommand("New", "");
    }

    protected void Publish_Click(object sender, EventArgs e)
    {
        OnItemCommand("Publish", "");
    }

    protected void RevertVersionButton_Click(object sender, EventArgs e)
    {
        OnItemCommand("Revert", "");
    }

    protected void RevisionDrop_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Unlike the button commands, "Change" passes the chosen drop-down value as its argument.
        OnItemCommand("Change", RevisionDrop.SelectedValue);
    }

    protected void UnPublish_Click(object sender, EventArgs e)
    {
        OnItemCommand("UnPublish", "");
    }

    /// <summary>
    /// Raises ItemCommand only when a handler is attached; with none, the command is dropped.
    /// </summary>
    private void OnItemCommand(string commandName, string commandArgument)
    {
        ItemCommandEventArgs args = new ItemCommandEventArgs(commandName, commandArgument);

        if (ItemCommand != null)
        {
            ItemCommand(this, args);
        }
    }
}

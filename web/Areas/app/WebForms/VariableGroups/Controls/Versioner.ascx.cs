/*
 * Drives version handling for a variable group through a revision drop-down and buttons to
 * publish, unpublish, create, delete and revert. Every button, and any change of revision, raises
 * one ItemCommand event carrying a command name, plus the selected value for a revision change.
 * The hosting page does the actual work. Revisions are loaded through the data cache, with an
 * empty list cached for groups not yet persisted. Delete and revert are hidden when fewer than two
 * revisions exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;

using CymeVik.Business.Variables;
using CymeVik.Common.Core.Entities;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;

/// <summary>
/// Carries a command name and argument from the versioner to its listeners.
/// </summary>
public class ItemCommandEventArgs : EventArgs
{
    public string CommandArgument { get; set; }
    public string CommandName { get; set; }

    public ItemCommandEventArgs(string commandName, string commandArgument)
    {
        CommandName = commandName;
        CommandArgument = commandArgument;
    }
}

public partial class VariableGroups_Controls_Versioner : EntityUserControl<VariableGroup>
{

    public new event EventHandler<ItemCommandEventArgs> ItemCommand;

    protected DropDownList RevisionDrop;
    protected IconButton PublishButton;
    protected IconButton UnPublishButton;
    protected IconButton NewVersionButton;
    protected IconButton DeleteVersionButton;
    protected IconButton RevertVersionButton;

    protected List<VariableGroupRevision> Revisions
    {
        get
        {
            var func = VariableGroupsDataLoaders.GetVariableGroupRevisions;

            if (!DataCache.Contains(func))
            {
                var varGroup = Entity;

                // Only persisted groups have revisions to load, so their id goes into the cache
                // parameters for the loader. A new group gets an empty list cached directly.
                if (EntityIdManager.IsIdForPersistedEntity(varGroup.VariableGroupId))
                {
                    DataCache.Parameters["variableGroupId"] = varGroup.VariableGroupId;
                }
                else
                {
                    DataCache.AddCachedObject(func, new List<VariableGroupRevision>(0));
                }
            }

            return DataCache.GetCachedObject<int, List<VariableGroupRevision>>(func);
        }
    }

    public override void DataBind()
    {
        IsDataBound = false;
        base.DataBind();

        if (IsPostBack == false && Entity.IsVersioned)
        {
            // The control hides itself when the group has no revisions.
            Visible = Revisions.Count > 0;

            RevisionDrop.DataSource = Revisions;

            // A new group has no revision to preselect yet.
            if (Entity.IsNewVariableGroup == false)
                RevisionDrop.SelectedValue = Entity.VariableGroupIdentity.ToString();

            RevisionDrop.DataBind();
        }

        // With one revision or none, delete and revert are hidden; with more, their current
        // visibility is kept.
        DeleteVersionButton.Visible = Revisions.Count > 1 ? DeleteVersionButton.Visible : false;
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
        // The only command with an argument: the selected revision's value.
        OnItemCommand("Change", RevisionDrop.SelectedValue);
    }

    protected void UnPublish_Click(object sender, EventArgs e)
    {
        OnItemCommand("UnPublish", "");
    }

    private void OnItemCommand(string commandName, string commandArgument)
    {
        var args = new ItemCommandEventArgs(commandName, commandArgument);

        // Nothing happens when no handler is attached.
        if (ItemCommand != null)
            ItemCommand(this, args);
    }
}

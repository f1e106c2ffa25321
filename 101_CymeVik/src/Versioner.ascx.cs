/*
 * Provides a user control that lists a variable group's revisions and turns button clicks and
 * revision selection into named commands. Revisions come from the shared data cache, keyed by
 * their loader. Only persisted groups get the loader parameter; for an unsaved group an empty list
 * is cached instead. DataBind fills the revision drop-down on the first request and limits the
 * delete and revert buttons to groups with more than one revision. Each handler raises ItemCommand
 * with a command name, and the hosting page reacts to it.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using CymeVik.Web.UI.Core;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Entities;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;

public partial class VariableGroups_Controls_Versioner : EntityUserControl<VariableGroup>
{
    public event EventHandler<ItemCommandEventArgs> ItemCommand;

    protected List<VariableGroupRevision> Revisions
    {
        get
        {
            // The loader delegate is also the cache key, so Contains and GetCachedObject refer to
            // the same entry.
            CymeVik.Common.Core.FunctionInvoker.Function<int, List<VariableGroupRevision>> revisionsLoader =
                VariableGroupsDataLoaders.GetVariableGroupRevisions;

            if (!DataCache.Contains(revisionsLoader))
            {
                VariableGroup variableGroup = Entity;
                // A persisted group sets the id the loader reads. An unsaved group has no stored
                // revisions, so an empty list is cached under the loader key and no load runs.
                if (EntityIdManager.IsIdForPersistedEntity(variableGroup.VariableGroupId))
                    DataCache.Parameters["variableGroupId"] = variableGroup.VariableGroupId;
                else
                    DataCache.AddCachedObject(
                        revisionsLoader,
                        new List<VariableGroupRevision>(0));
            }

            return DataCache.GetCachedObject<int, List<VariableGroupRevision>>(revisionsLoader);
        }
    }

    public override void DataBind()
    {
        IsDataBound = false;

        base.DataBind();

        // The list is bound only on the first request; after that the drop-down keeps its own
        // state.
        if (!IsPostBack && Entity.IsVersioned)
        {
            Visible = Revisions.Count > 0;
            RevisionDrop.DataSource = Revisions;
            // A new group has no revision of its own to preselect.
            if (Entity.IsNewVariableGroup == false)
                RevisionDrop.SelectedValue = Entity.VariableGroupIdentity.ToString();
            RevisionDrop.DataBind();
        }

        // Each button stays visible only if it was visible already and at least two revisions
        // exist. With a single revision, neither delete nor revert is offered.
        DeleteVersionButton.Visible = Revisions.Count > 1 && DeleteVersionButton.Visible;
        RevertVersionButton.Visible = Revisions.Count > 1 && RevertVersionButton.Visible;
    }

    #region Fields

    protected DropDownList RevisionDrop;
    protected IconButton PublishButton;
    protected IconButton UnPublishButton;
    protected IconButton NewVersionButton;
    protected IconButton DeleteVersionButton;
    protected IconButton RevertVersionButton;

    #endregion

    #region Methods

    #region Event Handlers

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
        // The argument is the selected revision's identity, the same value set as SelectedValue in
        // DataBind.
        OnItemCommand("Change", RevisionDrop.SelectedValue);
    }

    protected void UnPublish_Click(object sender, EventArgs e)
    {
        OnItemCommand("UnPublish", "");
    }

    #endregion

    private void OnItemCommand(string commandName, string commandArgument)
    {
        var e = new ItemCommandEventArgs(commandName, commandArgument);

        // ItemCommand
        var handler = ItemCommand;
        if (handler != null)
        {
            handler(this, e);
        }
    }

    #endregion

}

/// <summary>
/// Carries the command name (Delete, New, Publish, Revert, Change or UnPublish) and its argument to
/// ItemCommand subscribers.
/// </summary>
public class ItemCommandEventArgs : EventArgs
{
    #region Constructors

    public ItemCommandEventArgs(string commandName, string commandArgument)
    {
        CommandName = commandName;
        CommandArgument = commandArgument;
    }

    #endregion

    #region Properties (2)

    public string CommandArgument { get; set; }

    public string CommandName { get; set; }

    #endregion

}

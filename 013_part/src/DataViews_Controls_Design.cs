/*
 * Lets users design a data view by editing the entity the base control holds. The component
 * selector and the design table both read that same entity through their GetData methods, so a
 * change made through one shows in the other after a rebind. A selector change rebinds the table.
 * Table commands delete or move group-by columns and rows on the entity, rebind, and are then
 * passed on to ItemCommand subscribers. Validation checks the group-by setup against workspace
 * export metadata.
 */
#pragma warning disable 1591

/// <summary>
///DataViews_Controls_Design 的类
///</summary>
public class DataViews_Controls_Design : CymeVik.Web.UI.Core.UserControls.UpdateEntityUserControl<CymeVik.Business.Workspaces.DataViewDefinition> {
    
    protected CymeVik.Web.UI.Controls.Input.Generic.ValidationSummary ValidationSummary;
    
    protected DataViews_Controls_ComponentSelector ComponentSelector;
    
    protected DataViews_Controls_DesignTable DesignTable;
    
    /// <summary>
    /// Backing delegate for ItemCommand. It is null while nobody subscribes, which is why the
    /// handler checks it before invoking.
    /// </summary>
    private global::System.EventHandler<global::System.Web.UI.WebControls.ListViewCommandEventArgs> _eventHandler;
    
    /// <summary>
    ///获取属于当前 ASP.NET 应用程序的配置文件的强类型 Profile 实例。
    ///</summary>
    protected global::System.Web.Profile.DefaultProfile Profile {
        get {
            return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    /// <summary>
    ///获取当前应用程序实例。
    ///</summary>
    protected global::ASP.global_asax ApplicationInstance {
        get {
            return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
    
    /// <summary>
    /// Fetched on each access through DataCache with the MetaDataForWorkspace loader. Validate uses
    /// it.
    /// </summary>
    protected CymeVik.Business.DataSets.Export.DataSetExportMetaData MetaData {
        get {
            return this.DataCache.GetCachedObject<int, int, CymeVik.Business.DataSets.Export.DataSetExportOptions, CymeVik.Common.Core.Enums.UserRoleEnum, CymeVik.Business.DataSets.Export.DataSetExportMetaData>(global::CymeVik.Web.UI.DataLoaders.DataSetDataLoaders.MetaDataForWorkspace);
        }
    }
    
    public event global::System.EventHandler<global::System.Web.UI.WebControls.ListViewCommandEventArgs> ItemCommand {
        // Synchronized locks the accessor so that concurrent subscribe and unsubscribe calls
        // cannot lose a delegate during the Combine or Remove read-then-write.
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        add {
            this._eventHandler = ((global::System.EventHandler<global::System.Web.UI.WebControls.ListViewCommandEventArgs>)(global::System.Delegate.Combine(this._eventHandler, value)));
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        remove {
            this._eventHandler = ((global::System.EventHandler<global::System.Web.UI.WebControls.ListViewCommandEventArgs>)(global::System.Delegate.Remove(this._eventHandler, value)));
        }
    }
    
    /// <summary>
    /// Hands back the live entity rather than a copy, so edits made by the selector reach the
    /// design table.
    /// </summary>
    protected CymeVik.Business.Workspaces.DataViewDefinition ComponentSelector_GetData() {
        return this.Entity;
    }
    
    /// <summary>
    /// The selector has changed the shared entity, so the table rebinds to show it.
    /// </summary>
    protected void ComponentSelector_Changed(object sender, System.EventArgs e) {
        ((CymeVik.Web.UI.Core.UserControls.ActivatableControl)(this.DesignTable)).ReDataBind();
    }
    
    /// <summary>
    /// The id comes from data key 0 of the clicked row. Command names containing "Column" address
    /// group-by variables; all other names address row items. A name the switch does not handle
    /// changes nothing and is only forwarded.
    /// </summary>
    protected void DesignTable_ItemCommand(object sender, System.Web.UI.WebControls.ListViewCommandEventArgs e) {
        System.Web.UI.WebControls.ListView listView = ((System.Web.UI.WebControls.ListView)(sender));
        int id = CymeVik.Web.UI.Utils.ControlUtils.GetDataKey<int>(listView, e.Item, 0);
        CymeVik.Business.Workspaces.DataViewItemDefinition item = null;
        CymeVik.Business.Workspaces.GroupByOutputVariable groupByVariable = null;
        if (e.CommandName.Contains("Column")) {
            groupByVariable = this.Entity.GetGroupByVariable(id);
        }
        else {
            item = this.Entity.GetItem(id);
        }
        switch (e.CommandName) {
            case "DeleteColumn":
                this.Entity.GroupByOutputVariableList.Remove(this.Entity.GetGroupByVariable(id));
                // The selector's columns are rebound as well, so its list reflects the removal.
                this.ComponentSelector.ReDataBindColumns();
                ((CymeVik.Web.UI.Core.UserControls.ActivatableControl)(this.DesignTable)).ReDataBind();
                break;
            case "DeleteRow":
                this.Entity.DataViewItemDefinitionList.Remove(item);
                this.ComponentSelector.ReDataBindColumns();
                ((CymeVik.Web.UI.Core.UserControls.ActivatableControl)(this.DesignTable)).ReDataBind();
                break;
            case "MoveColumnLeft":
                // The offset of 1.1 lands between neighbours rather than on one. For example,
                // DisplayOrder 3 gives 1.9, which places the variable after 1 and before 2.
                // GroupBys.Reorder then applies the new order.
                groupByVariable.DisplayOrderNew = (decimal)(groupByVariable.DisplayOrder - 1.1D);
                this.Entity.GroupBys.Reorder();
                ((CymeVik.Web.UI.Core.UserControls.ActivatableControl)(this.DesignTable)).ReDataBind();
                break;
            case "MoveColumnRight":
                groupByVariable.DisplayOrderNew = (decimal)(groupByVariable.DisplayOrder + 1.1D);
                this.Entity.GroupBys.Reorder();
                ((CymeVik.Web.UI.Core.UserControls.ActivatableControl)(this.DesignTable)).ReDataBind();
                break;
        }
        // Subscribers are invoked only after the entity and the bindings are updated, so they see
        // the changed state.
        if (this._eventHandler != null) {
            this._eventHandler(sender, e);
        }
    }
    
    protected CymeVik.Business.Workspaces.DataViewDefinition DesignTable_GetData() {
        return this.Entity;
    }
    
    /// <summary>
    /// Intentionally empty, because the command handlers already apply edits directly to Entity.
    /// </summary>
    public override void Save() {
    }
    
    public override bool Validate() {
        string variableName;
        bool flag = base.Entity.HasEncounterVariableWithoutIntervalInGroupBy(this.MetaData, out variableName);
        // On failure, a FailedValidation carrying the offending variable name is added to
        // Page.Validators. The method then returns false without running the base checks.
        if (flag) {
            this.Page.Validators.Add(new global::CymeVik.Web.UI.Controls.Validators.FailedValidation("EncounterVariableWithoutIntervalGrouping", new object[] {
                variableName}));
            return false;
        }
        return base.Validate();
    }
}

#pragma warning restore 1591

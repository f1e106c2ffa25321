/*
 * Wraps the Attributes child control: IsUpdate and Save are forwarded to it, so setting update
 * mode here decides whether Attributes offers unused data view items.
 */
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;

public partial class ChartItems_Controls_Update : UpdateEntityUserControl<ChartItemDefinition>
{
    #region Properties

    public bool IsUpdate
    {
        get { return this.Attributes.IsUpdate; }
        set { this.Attributes.IsUpdate = value; }
    }
    #endregion

    #region Methods

    public override void Save()
    {
        this.Attributes.Save();
    }
    #endregion
}

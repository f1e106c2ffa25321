/*
 * Exposes the name of the bound variable's group, looked up on first read and cached in a field.
 */
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Business.Variables;
using System;
using CymeVik.Common.Core.Enums;
using CymeVik.Business.Managers;
using CymeVik.Common.Core;
using Page = CymeVik.Web.UI.Core.Page;

public partial class Variables_Controls_InformationAttributes : EntityUserControl<Variable>
{
    private string _variableGroupName=String.Empty;

    public string VariableGroupName
    {
        get
        {
            // An empty cached name triggers a new lookup. System variables resolve through
            // SystemVariableManager by their group enum, while others use VariableGroupIdentity,
            // whose Value throws when it is null.
            if (string.IsNullOrEmpty(_variableGroupName))
            {
                if(SystemVariableEnum.IsSystemVariable(Entity.VariableId))
                {
                    var varGroup = SystemVariableManager.GetVariableGroup((SystemVariableGroupEnum)Entity.VariableGroupId);
                    _variableGroupName = varGroup.VariableGroupName;
                }
                else
                {
                    _variableGroupName = VariableGroupManager.GetVariableGroupName(Entity.VariableGroupIdentity.Value);
                }
            }
            return _variableGroupName;
        }
    }
}

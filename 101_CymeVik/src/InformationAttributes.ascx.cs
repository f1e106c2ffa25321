/*
 * Shows the name of the bound variable's group and caches it in a field after the first lookup.
 * System variables find their group through the system variable manager by group id. All other
 * variables ask the variable group manager, using the group identity.
 */
using CymeVik.Business.Managers;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Controls.Standard;
using CymeVik.Web.UI.Core.UserControls;

public class Variables_Controls_InformationAttributes : EntityUserControl<Variable>
{
    private string _variableGroupName;

    protected YesNoLabel YesNoLabel1;
    protected YesNoLabel YesNoLabel2;

    public string VariableGroupName
    {
        get
        {
            // An empty string counts as unset, so a group whose name is empty is looked up again
            // on every read.
            if (string.IsNullOrEmpty(_variableGroupName))
            {
                if (SystemVariableEnum.IsSystemVariable(Entity.VariableId))
                {
                    VariableGroup systemVariableGroup = SystemVariableManager.GetVariableGroup((SystemVariableGroupEnum) Entity.VariableGroupId);
                    _variableGroupName = systemVariableGroup.VariableGroupName;
                }
                else
                {
                    _variableGroupName = VariableGroupManager.GetVariableGroupName((Identity) Entity.VariableGroupIdentity);
                }
            }

            return _variableGroupName;
        }
    }
}

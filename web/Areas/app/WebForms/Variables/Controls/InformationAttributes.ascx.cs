/*
 * Works out two values for displaying a variable: whether it may be exported and the name of its
 * variable group. Non-system variables use their own export flag. System variables take their
 * export rules from project settings obtained through the GetProjectValue event, and are treated
 * as exportable when no handler or no value is available. The group name is looked up on first
 * read and kept in a field for the rest of the request.
 */
using System;

using CymeVik.Business.Managers;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using Variable = CymeVik.Business.Variables.Variable;
using VariableGroupManager = CymeVik.Business.Managers.VariableGroupManager;

public partial class Variables_Controls_InformationAttributes : CymeVik.Web.UI.Core.UserControls.EntityUserControl<Variable>
{
    #region Constructors

    #endregion Constructors

    #region Fields

    /// <summary>
    /// A null or empty value means not yet looked up, so a group whose name is empty is fetched
    /// again on every read.
    /// </summary>
    private string _variableGroupName;

    #endregion Fields

    #region Delegates and Events

    /// <summary>
    /// Supplied by the host page; with no handler attached, every system variable counts as
    /// exportable.
    /// </summary>
    public event Func<CymeVik.Core.Value.ProjectValue> GetProjectValue;

    #endregion Delegates and Events

    #region Properties

    protected bool IsExportable
    {
        get
        {
            var variable = Entity;
            if(!variable.IsSystemVariable) return variable.IsExportable;

            if (GetProjectValue == null) return true;

            var projVal = GetProjectValue();
            if (projVal == null) return true;

            // The reference id and the project-specific id each follow their own project setting.
            // Because && binds tighter than ||, the final return allows any variable that is not a
            // name part, and allows the name parts only when subject name export is allowed.
            if (variable.VariableId == SystemVariableEnum.ReferenceId.SystemVariableId)
                return projVal.IsReferenceIdExportAllowed; 
            
            if(variable.VariableId == SystemVariableEnum.ProjectSpecificId.SystemVariableId)
                return projVal.IsProjectSpecificIdExportAllowed;

            // most system variables can and should be exportable (e.g. BirthDate, Screen Date, etc)
            // but the subject name isn't among them, so we restrict it here and up in the settings, we don't save the variable for exporting
            return variable.VariableId != SystemVariableEnum.FirstName.SystemVariableId
                && variable.VariableId != SystemVariableEnum.LastName.SystemVariableId
                && variable.VariableId != SystemVariableEnum.MiddleInitial.SystemVariableId
                    || projVal.IsSubjectNameExportAllowed;
        }
    }

    protected string VariableGroupName
    {
        get
        {
            if(string.IsNullOrEmpty(_variableGroupName)) {
                // System variable ids cast VariableGroupId to the system group enum; all other
                // variables are resolved through their group identity.
                if (SystemVariableEnum.IsSystemVariable(Entity.VariableId))
                {
                    // new System Variable.
                    var sysVarGrp = SystemVariableManager.GetVariableGroup((SystemVariableGroupEnum)Entity.VariableGroupId);
                    _variableGroupName = sysVarGrp.VariableGroupName;
                }
                else
                {
                    _variableGroupName = VariableGroupManager.GetVariableGroupName((CymeVik.Common.Core.DataTypes.Identity)Entity.VariableGroupIdentity);
                }
            }
            return _variableGroupName;
        }
    }

    #endregion Properties
}

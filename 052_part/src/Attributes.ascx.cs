/*
 * Edits the display name, description, export code and missing-value flag of one output variable
 * in a data set, taken from the control's Entity. Save only copies the form values onto that
 * entity; nothing here persists it. The code validator checks the entered export code against the
 * cached data set and describes any clash it finds.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CymeVik.Business.DataSets;
using CymeVik.Web.UI.Core.UserControls;
using DataSet = CymeVik.Business.DataSets.DataSet;
using CymeVik.Common.Core.Entities;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Controls.Validators;

public partial class RecodedVariables_Controls_Attributes : UpdateEntityUserControl<DataSetOutputVariable>
{

    #region Private attributes

    private DataSet DataSet
    {
        get
        {
            // The data set comes from the shared data cache through the DataSetDataLoaders.DataSet
            // loader instead of being held in a field.
            return DataCache.GetCachedObject<int, bool, bool, bool, DataSet>(DataSetDataLoaders.DataSet);
        }
    }

    #endregion

    #region Public methods

    public override void Save()
    {
        // The fields are assigned directly on the Entity instance, so the caller sees the changes
        // on the same object.
        DataSetOutputVariable entity = Entity;

        entity.DisplayName = DisplayName.Text;
        entity.Description = Description.Text;
        entity.DataExportName = Code.Text;
        entity.IncludeMissingValues = IncludeMissingValueCheckBox.Checked;
    }

    #endregion

    #region Private methods

    protected CodeMatchResult CodeValidator_ValidateCodeUnique(string code)
    {
        // The current variable's id is passed along with the code; a null or empty match name
        // means no conflicting use was reported.
        string matchName = this.DataSet.IsDataExportNameUsed(code, this.Entity.DataSetOutputVariableId);

        if (String.IsNullOrEmpty(matchName))
        {
            // Returning null tells the validator the code is acceptable.
            return null;
        }

        return new CodeMatchResult(
            code,
            this.DataSet.DataSetName,
            "DataSet",
            matchName,
            CymeVik.Common.Core.Enums.DataSetExportableEntityType.DataSetOutputVariable);
    }
    #endregion

}

/*
 * Copies the edited fields from the form onto the output variable entity and checks a proposed
 * export code against the cached data set.
 */
using System;
using CymeVik.Business.DataSets;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Common.Core.Entities;

public partial class RecodedVariables_Controls_Attributes : UpdateEntityUserControl<DataSetOutputVariable> {
    
    private DataSet DataSet {
        get { return DataCache.GetCachedObject<int, bool, bool, bool, DataSet>(DataSetDataLoaders.DataSet); }
    }

    public override void Save() {
        DataSetOutputVariable entity = Entity;
        entity.DisplayName              = DisplayName.Text;
        entity.Description              = Description.Text;
        entity.DataExportName           = Code.Text;
        entity.IncludeMissingValues     = IncludeMissingValueCheckBox.Checked;
    }

    protected CodeMatchResult CodeValidator_ValidateCodeUnique(string code) {
        // The current variable's id is passed so that its own code does not count as a clash. A
        // null or empty result means the code is free, and null is returned.
        string dataSetName = DataSet.IsDataExportNameUsed(code, Entity.DataSetOutputVariableId);
        if (String.IsNullOrEmpty(dataSetName)) {
            return null;
        }
        return new CodeMatchResult(code, DataSet.DataSetName, "DataSet", dataSetName, CymeVik.Common.Core.Enums.DataSetExportableEntityType.Dataset);
    }
}

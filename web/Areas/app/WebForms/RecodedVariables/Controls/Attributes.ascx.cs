/*
 * A user control for editing a DataSetOutputVariable's display name, description, export code and
 * include-missing-values flag. Save copies the inputs onto the entity, and the code validator
 * calls CodeValidator_ValidateCodeUnique to reject an export code that the owning data set already
 * uses.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using CymeVik.Business.DataSets;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;

using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Controls.Input.DataBound;
using CymeVik.Web.UI.DataLoaders;

public class RecodedVariables_Controls_Attributes : UpdateEntityUserControl<DataSetOutputVariable>
{
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox DisplayName;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextArea Description;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox Code;
    protected CymeVik.Web.UI.Controls.Validators.CodeValidator CodeValidator;
    protected CymeVik.Web.UI.Controls.Input.Generic.CheckBox IncludeMissingValueCheckBox;

    /// <summary>
    /// Reads the owning data set through the page's DataCache with the DataSetDataLoaders.DataSet
    /// loader, so every use goes through that cache.
    /// </summary>
    private DataSet DataSet
    {
        get { return this.DataCache.GetCachedObject<int, bool, bool, bool, bool, DataSet>(DataSetDataLoaders.DataSet); }
    }

    /// <summary>
    /// Only assigns the input values to the entity's properties; nothing is persisted here.
    /// </summary>
    public override void Save()
    {
        DataSetOutputVariable entity = this.Entity;
        entity.DisplayName = DisplayName.Text;
        entity.Description = Description.Text;
        entity.DataExportName = Code.Text;
        entity.IncludeMissingValues = IncludeMissingValueCheckBox.Checked;
    }

    protected CodeMatchResult CodeValidator_ValidateCodeUnique(string code)
    {
        // The current entity's id is passed along with the candidate code.
        string matchedExportName = this.DataSet.IsDataExportNameUsed(code, this.Entity.DataSetOutputVariableId);
        // A null or empty match means the code is free, and a null result tells the validator
        // there is no conflict.
        if (string.IsNullOrEmpty(matchedExportName))
            return null;

        return new CodeMatchResult(code,
            this.DataSet.DataSetName,
            "DataSet",
            matchedExportName,
            DataSetExportableEntityType.Variable);
    }
}

/*
 * Binds the attribute inputs of a randomization configuration to its entity. PreValidate switches
 * block-size checking on or off by the chosen method, Validate checks the ID format text against
 * the entity, and Save copies the inputs onto the entity. Validate reads the format straight from
 * the text box because Save is not called here.
 */
using System.Linq;
using CymeVik.Business.Randomizers;
using CymeVik.Common.Core;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core.UserControls;

public partial class Randomizations_Controls_Attributes : UpdateEntityUserControl<RandomizationConfiguration> {
    public override void PreValidate() {
        var method = RandomizationMethod.SelectedValue.ChangeType<RandomizationMethod>();
        if (method == CymeVik.Business.Randomizers.RandomizationMethod.FirstOnly) {
            // For FirstOnly the block size is not required, so the required-field validator on
            // BlockSize is found by exact type and disabled. SingleOrDefault throws if more than
            // one such validator is attached.
            var blockSizeValidator = (System.Web.UI.WebControls.BaseValidator)BlockSize.Validators.Where(v => v.GetType() == typeof (System.Web.UI.WebControls.RequiredFieldValidator)).SingleOrDefault();
            blockSizeValidator.Enabled = false;
        } else {
            // Other methods push the block size text onto the entity before the base
            // pre-validation runs.
            Entity.BlockSizeList = BlockSize.Text;
        }

        base.PreValidate();
    }

    public override bool Validate() {
        var errors = Entity.GetRandomizationIdErrors(RandomizationIdFormat.Text);
        if (errors.Count > 0) {
            // The errors are registered on the page so they are shown, and returning false skips
            // the base checks.
            Page.Validators.Add(new FailedValidation(errors));
            return false;
        }

        return base.Validate();
    }

    public override void Save() {
        var seed = RandomNumberSeed.Text.ChangeType<int?>();
        var entity = Entity;
        entity.BlindingMethod = BlindingMethod.SelectedValue.ChangeType<BlindingMethod>();
        entity.TreatmentCodeFormat = RandomizationIdFormat.Text;
        // A seed with no value is stored as SqlInt32.Null rather than as zero.
        entity.RandomizationSeed = seed.HasValue ? seed.Value : System.Data.SqlTypes.SqlInt32.Null;
        entity.RandomizationMethod = RandomizationMethod.SelectedValue.ChangeType<RandomizationMethod>();
        entity.BlockSizeList = BlockSize.Text;
        entity.IsSiteSpecific = IsSiteSpecific.Checked;
        
    }
}

/*
 * Edits a randomization configuration's blinding, ID format, seed, method, block sizes and site
 * flag. PreValidate switches the block-size required check on or off by method before validation
 * runs. Validate checks the ID format through the entity, and Save copies every field onto it. A
 * method change is passed on to listeners through an event.
 */
using System;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using CymeVik.Business.Randomizers;
using CymeVik.Common.Core;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.Input.DataBound;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Core.UserControls;

public partial class Randomizations_Controls_Attributes : UpdateEntityUserControl<RandomizationConfiguration> {
    public event EventHandler<EventArgs> RandomizationMethodChanged;

    public override void PreValidate() {
        RandomizationMethod randomizationMethod = TypeConvert.ChangeType<RandomizationMethod>(RandomizationMethod.SelectedValue);
        if (randomizationMethod == CymeVik.Business.Randomizers.RandomizationMethod.Simple) {
            // Simple randomization uses no block sizes, so the required check on the block size box
            // is switched off before validation runs.
            var blockSizeValidator = BlockSize.Validators.Where(v => v.GetType() == typeof(RequiredFieldValidator)).SingleOrDefault() as BaseValidator;
            blockSizeValidator.Enabled = false;
        }
        else {
            // For the other methods, the required check is switched back on if it exists, and the
            // block sizes are copied to the entity ahead of Save.
            var blockSizeValidator = BlockSize.Validators.Where(v => v.GetType() == typeof(RequiredFieldValidator)).SingleOrDefault() as BaseValidator;
            if (blockSizeValidator != null) blockSizeValidator.Enabled = true;
            Entity.BlockSizeList = BlockSize.Text;
        }
		base.PreValidate();
    }

    public override bool Validate() {
        // The ID format is checked from the text box directly. Any errors reach the page as one
        // failed validator, and the base check is skipped.
        var messages = Entity.GetRandomizationIdErrors(RandomizationIdFormat.Text);
        if (messages.Count > 0) {
            this.Page.Validators.Add(new CymeVik.Web.UI.Controls.Validators.FailedValidation(messages));
            return false;
        }
        return base.Validate();
    }
    public override void Save() {
        // The seed is nullable, so the configuration can be left without one.
        int? randomizationSeed = TypeConvert.ChangeType<int?>(RandomNumberSeed.Text);

        RandomizationConfiguration configuration = Entity;
        configuration.BlindingMethod = TypeConvert.ChangeType<BlindingMethod>(BlindingMethod.SelectedValue);
        configuration.RandomizationIdTemplate = RandomizationIdFormat.Text;
        configuration.RandomizationSeed = randomizationSeed;
        configuration.RandomizationMethod = TypeConvert.ChangeType<RandomizationMethod>(RandomizationMethod.SelectedValue);
        configuration.BlockSizeList = BlockSize.Text;
        configuration.IsSiteSpecific = IsSiteSpecific.Checked;
        
    }
    protected void RandomizationMethod_SelectedIndexChanged(object sender, EventArgs e) {
        // Raised only when a listener has subscribed, passing along the dropdown's event args.
        if (RandomizationMethodChanged != null) {
            RandomizationMethodChanged(this, e);
        }
    }

}

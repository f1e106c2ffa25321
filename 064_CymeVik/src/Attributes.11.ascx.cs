/*
 * Edits the randomization settings of a RandomizationConfiguration entity from a user control.
 * PreValidate turns the block size required check on or off according to the chosen method.
 * Validate then checks that the ID template's prefix tag and the prefix list appear together and
 * asks the entity for prefix and ID errors, stopping at the first failure with one
 * FailedValidation added to the page. Save copies the inputs onto the entity, and changing the
 * method drop-down raises RandomizationMethodChanged for the host.
 */
using System;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Error;
using CymeVik.Common.Core.Validation;
using CymeVik.Business.Randomizers;
using CymeVik.Business.SubjectsNS;
using CymeVik.Data.Xsd.SiteDataSet;
using CymeVik.Data.Xsd.Studies;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Controls.Core.WebControls;
using System.Linq;
using CymeVik.Web.UI.Controls.Input.DataBound;
using System.Web.UI.WebControls;
using CymeVik.Web.UI.Controls.Input.Generic;

public partial class Randomizations_Controls_Attributes : UpdateEntityUserControl<RandomizationConfiguration>
{
	#region Methods

	public override void PreValidate()
	{
        // For the Simple method the block size required check is disabled so an empty box passes;
        // every other method re-enables it.
        if(TypeConvert.ChangeType<RandomizationMethod>(this.RandomizationMethod.SelectedValue) ==
            CymeVik.Business.Randomizers.RandomizationMethod.Simple)
        {
            // Only a validator of exactly RequiredFieldValidator type is matched; SingleOrDefault
            // throws if the box carries two, and with none nothing changes.
            var tbValidator = (BaseValidator)this.BlockSize.Validators.SingleOrDefault(v =>
                                      v.GetType() == typeof(RequiredFieldValidator));

            if(tbValidator != null)
                tbValidator.Enabled = false;
        }
        else
        {
            var blockValidator = (BaseValidator)this.BlockSize.Validators.SingleOrDefault(v =>
                                      v.GetType() == typeof(RequiredFieldValidator));

            if(blockValidator != null)
                blockValidator.Enabled = true;

            // The block size list reaches the entity here, before base validation, and only when
            // the method is not Simple.
            Entity.BlockSizeList = BlockSize.Text;
        }
        base.PreValidate();
    }

	public override bool Validate()
	{
        // The prefix tag and the prefix list must go together: a template containing the tag with
        // a list of only spaces fails here.
        if (IdGenerationUtils.ContainsPrefixTag(this.RandomizationIdFormat.Text) &&
            String.IsNullOrWhiteSpace(this.TemplatePrefixList.Text))
        {
            Page.Validators.Add(new FailedValidation(new CymeVik.Common.Core.Validation.ValidationMessage("TemplatePrefixListCannotBeNull")));
            return false;
        }

        // The mirror case: a non-blank prefix list is rejected when the template has no prefix tag
        // to use it.
        if (!IdGenerationUtils.ContainsPrefixTag(this.RandomizationIdFormat.Text) &&
           !String.IsNullOrWhiteSpace(this.TemplatePrefixList.Text))
        {
            Page.Validators.Add(new FailedValidation(new CymeVik.Common.Core.Validation.ValidationMessage("IdTemplateMustHavePrefix")));
            return false;
        }

        // Entity checks on the prefix list run before those on the ID format, and any error skips
        // every later check, including base validation.
        var errors = Entity.GetTemplatePrefixErrors(this.TemplatePrefixList.Text);
        if (errors.Count > 0)
        {
            Page.Validators.Add(new FailedValidation(errors));
            return false;
        }

        errors = Entity.GetRandomizationIdErrors(this.RandomizationIdFormat.Text);
        if (errors.Count > 0)
        {
            Page.Validators.Add(new FailedValidation(errors));
            return false;
        }

        return base.Validate();
	}

	public override void Save()
	{
        
        // The seed is nullable, so the entity can hold no seed at all.
        var seed = TypeConvert.ChangeType<int?>(this.RandomNumberSeed.Text);
        var config = Entity;
        config.BlindingMethod = TypeConvert.ChangeType<BlindingMethod>(this.BlindingMethod.SelectedValue);
        config.RandomizationIdTemplate = this.RandomizationIdFormat.Text;
        config.TemplatePrefixList = this.TemplatePrefixList.Text;
        config.RandomizationSeed = seed;
        config.RandomizationMethod = TypeConvert.ChangeType<RandomizationMethod>(this.RandomizationMethod.SelectedValue);
        config.BlockSizeList = this.BlockSize.Text;
        config.IsSiteSpecific = this.IsSiteSpecific.Checked;        
    }

    
    /// <summary>
    /// Forwards the drop-down change to subscribers with this control as sender; nothing happens if
    /// none are attached.
    /// </summary>
    protected void RandomizationMethod_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (this.RandomizationMethodChanged != null)
        {
            this.RandomizationMethodChanged(this, e);
        }
    }

    #endregion Methods

    #region Events

    public event EventHandler<EventArgs> RandomizationMethodChanged;
    #endregion Events
}

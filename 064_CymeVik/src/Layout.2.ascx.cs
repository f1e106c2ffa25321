/*
 * Lets an editor set a variable's layout options. Validate rejects the custom template type when
 * its template text is empty, and otherwise defers to the base checks. Save copies every form
 * field onto the bound Entity.
 */
using CymeVik.Business.Variables;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI;
using CymeVik.Web.UI.DataLoaders;
using Telerik.Web.UI;
using System;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Core;
using static CymeVik.Common.Core.TypeConvert;
using static CymeVik.Common.Core.Utils.StringUtils;

public partial class Variables_Controls_Layout : UpdateEntityUserControl<Variable>
{

    #region Properties

    public LayoutTemplateType VariableGroupLayoutTemplateType
    {
        // Looked up through the data cache on each read rather than kept in a field.
        get { return DataCache.GetCachedObject(VariableGroupsDataLoaders.GetVariableGroup, true).LayoutTemplateType; }
    }

    #endregion Properties

    #region Methods

    #region Save

    public override void Save()
    {
        var e = Entity;
        // ChangeType<int?> turns the text into a nullable int; only the indent text is trimmed
        // first.
        e.IndentLevel = ChangeType<int?>(IndentLevelText.Text.Trim());
        e.NotNumbered = NotNumberedCheckBox.Checked;
        e.DisplayRequiredFieldIndicator = DisplayRequiredFieldIndicatorCheckBox.Checked;
        e.LeftColumnWidth = ChangeType<int?>(LeftColumnWidthText.Text);
        e.RightColumnWidth = ChangeType<int?>(RightColumnWidthText.Text);
        e.AnswerWidth = ChangeType<int?>(AnswerWidthText.Text);
        e.PromptWidth = ChangeType<int?>(PromptWidthText.Text);
        e.CssClass = CssClassText.Text;
        e.SmallCssClass = SmallCssClassText.Text;
        e.MediumCssClass = MediumCssClassText.Text;
        e.LargeCssClass = LargeCssClassText.Text;
        e.ExtraLargeCssClass = ExtraLargeCssClassText.Text;
        // Assumes the drop's selected value is numeric; otherwise int.Parse throws
        // FormatException.
        e.LayoutTemplateTypeId = int.Parse(LayoutTemplateDrop.SelectedValue);
        e.LayoutTemplate = LayoutTemplateText.Text;
    }

    #endregion Save Methods

    #region Validate

    public override bool Validate()
    {
        // Choosing the custom type with a blank template adds a failed validator and returns
        // false, skipping base validation.
        if (int.Parse(LayoutTemplateDrop.SelectedValue) == (int) LayoutTemplateType.CustomLayoutTemplateType
            && IsEmpty(LayoutTemplateText.Text))
        {
            Page.Validators.Add(new CymeVik.Web.UI.Controls.Validators.FailedValidation("LayoutTemplateCannotBeNull"));
            return false;
        }

        return base.Validate();
    }

    #endregion Validate Methods

    #endregion Methods
}

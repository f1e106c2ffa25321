/*
 * Edits a variable's display, matrix and search settings. Save first has the attribute, layout,
 * missing value and pick list child controls save, then copies this control's checkboxes and text
 * boxes onto the entity. Validate rejects a categorical type that has no pick list elements before
 * falling back to the base checks.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core.UserControls;

namespace CymeVik.Web.App.Variables.Controls
{
    public class Update : UpdateEntityUserControl<Variable>
    {
        protected Variables_Controls_Attributes Attributes;
        protected CymeVik.Web.UI.Controls.Input.Generic.TextBox SubjectHelp;
        protected CymeVik.Web.UI.Controls.Input.Generic.TextBox SubjectInstructions;
        protected CymeVik.Web.UI.Controls.Input.Generic.TextBox SubjectHint;
        protected CymeVik.Web.UI.Controls.Input.Generic.TextBox InputMask;
        protected CymeVik.Web.UI.Controls.Input.Generic.TextBox PlaceholderText;
        protected CymeVik.Web.UI.Controls.Input.Generic.CheckBox PageBreakBefore;
        protected CymeVik.Web.UI.Controls.Input.Generic.CheckBox PageBreakAfter;
        protected CymeVik.Web.UI.Controls.Input.Generic.CheckBox IncludeInMatrix;
        protected CymeVik.Web.UI.Controls.Input.Generic.CheckBox MatrixFormat;
        protected CymeVik.Web.UI.Controls.Input.Generic.CheckBox SubjectSearchParameterCheckBox;
        protected Variables_Controls_PickLists PickLists;
        protected Variables_Controls_MissingValues MissingValues;
        protected Variables_Controls_Layout Layout;

        public bool IsAddingNewVariable { get; set; }

        public override void Save()
        {
            // The child controls save in this fixed order before the fields below are copied onto
            // the entity.
            Attributes.Save();
            Layout.Save();
            MissingValues.Save();
            PickLists.Save();

            Variable entity = Entity;

            // Document, signature and numeric calculation variables are always stored with
            // SubjectSearchParameter set to false, whatever the checkbox shows.
            if (entity.VariableType.IsDocumentOrSignature() || entity.VariableType == VariableType.NumericCalculation)
            {
                // this is a hard case and covered in JavaScript, but we just want to make sure this
                // value doesn't get set.)
                entity.SubjectSearchParameter = false;
            }
            else
            {
                entity.SubjectSearchParameter = SubjectSearchParameterCheckBox.Checked;
            }
            entity.IncludeInMatrix = IncludeInMatrix.Checked;
            entity.MatrixFormat = MatrixFormat.Checked;
            entity.PageBreakBefore = PageBreakBefore.Checked;
            entity.PageBreakAfter = PageBreakAfter.Checked;
            entity.Help = SubjectHelp.Text;
            entity.Hint = SubjectHint.Text;
            entity.Instructions = SubjectInstructions.Text;
            entity.InputMask = InputMask.Text;
            entity.PlaceholderText = PlaceholderText.Text;
        }

        public override bool Validate()
        {
            Variable entity = Entity;

            // The type comes from the Attributes control's NewVariableType rather than from the
            // entity, while the element count comes from the entity.
            if (Attributes.NewVariableType.IsCategorical() && entity.PickListElements.Count == 0)
            {
                // Adding a FailedValidation to Page.Validators lets the page report the
                // NoPickListElements message; the base validation is skipped in this case.
                Page.Validators.Add(new FailedValidation("NoPickListElements"));
                return false;
            }

            return base.Validate();
        }
    }
}

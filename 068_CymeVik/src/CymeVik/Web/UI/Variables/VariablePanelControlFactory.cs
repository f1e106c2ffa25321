/*
 * Builds the web controls that show or edit one variable's value on a variable panel.
 * CreateControl picks the starting value (stored value, then the variable's default, then null)
 * and dispatches on the variable type to a private builder. It then applies required, minimum and
 * maximum settings to controls that support them, and uses the variable id as the control ID.
 * CreateReadOnlyControl renders the value as encoded text in a Panel instead, showing pick-list
 * display names for categorical variables and a download link for documents. Numeric inputs with a
 * minimum or maximum get a range validator that also accepts each missing-value range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CymeVik.Business.Variables;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Core;
using CymeVik.Web.UI;
using CymeVik.Web.UI.Common;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Navigation.Pages;
using DropDownList = CymeVik.Web.UI.Controls.Input.Generic.DropDownList;
using TextBox = CymeVik.Web.UI.Controls.Input.Generic.TextBox;
using FileUpload = CymeVik.Web.UI.Controls.Input.Generic.FileUpload;

namespace CymeVik.Web.UI.Variables
{
    /// <summary>
    /// VariablePanelControlFactory
    /// </summary>
    public static class VariablePanelControlFactory
    {
        /// <summary>
        /// Base height of one text line before GetCorrectWidthForResolution adjusts it; multi-line
        /// text boxes multiply the adjusted value by their line count.
        /// </summary>
        private const int HeightOfOneLine = 16;

        /// <summary>
        /// Create a control
        /// </summary>
        public static WebControlCreationResult CreateControl(IVariableExt variable, VariableValue value)
        {
            var result = new WebControlCreationResult();

            // A stored value always wins over the default. DidSetDefaultValue and DefaultValueSet
            // are filled only when the default is used, so the caller can tell a default apart
            // from an entered value.
            string variableValue;
            if (!String.IsNullOrEmpty(value.Value))
            {
                variableValue = value.Value;
            }
            else if (!String.IsNullOrEmpty(variable.DefaultValue))
            {
                variableValue = variable.DefaultValue;
                // Only defaults are converted from the neutral date format to the current culture;
                // a stored value is used as it is.
                if (variable.VariableType == VariableType.DATE)
                {
                    // Convert the neutral variable default value to the current culture's date format for presentation
                    variableValue = DateUtils.ConvertNeutralDateToCurrentCulture(variableValue);
                }
                result.DidSetDefaultValue = true;
                result.DefaultValueSet = variableValue;
            }
            else
            {
                // Null means no value: the builders leave text empty, the checkbox unchecked and
                // the lists unselected.
                variableValue = null;
            }

            WebControl webControl;
            // Any type not listed here throws, so adding a VariableType needs a branch here too.
            if (variable.VariableType == VariableType.DROP_DOWN_LIST)
            {
                webControl = CreateDrowDownListControl(variable, variableValue);
            }
            else if (variable.VariableType == VariableType.RADIO_BUTTON_HORIZONTAL)
            {
                webControl = CreateRadioButtonControl(variable, variableValue, RepeatDirection.Horizontal);
                // Appended to whatever class the radio list already has, so earlier classes are
                // kept.
                webControl.CssClass += " HorizontalRadioButtonList";
            }
            else if (variable.VariableType == VariableType.RADIO_BUTTON_VERTICAL)
            {
                webControl = CreateRadioButtonControl(variable, variableValue, RepeatDirection.Vertical);
            }
            else if (variable.VariableType == VariableType.CHECKBOX)
            {
                webControl = CreateCheckboxControl(variableValue);
            }
            else if (variable.VariableType == VariableType.DATE)
            {
                webControl = CreateDateControl(variable, variableValue);
            }
            else if (variable.VariableType == VariableType.TEXT)
            {
                webControl = CreateTextControl(variable, variableValue);
            }
            else if (variable.VariableType == VariableType.NUMERIC)
            {
                webControl = CreateNumericControl(variable, variableValue);
            }
            else if (variable.VariableType == VariableType.NUMERIC_CALCULATION)
            {
                // The starting value is not passed, so a calculation control starts with no text
                // here.
                webControl = CreateExpressionControl();
            }
            else if (variable.VariableType == VariableType.DOCUMENT)
            {
                // Documents get the whole VariableValue because they need DocumentId as well as
                // the file name held in Value; a default value is never used for them.
                webControl = CreateDocumentControl(variable, value);
            }
            //Memos are just multi line text boxes
            else if (variable.VariableType == VariableType.MEMO)
            {
                // Memos share the text builder, but its Length limit from FieldSize applies only
                // to TEXT, so memos get none.
                webControl = CreateTextControl(variable, variableValue);
            }
            else
            {
                throw new Exception("Unexpected variable type: " + variable.VariableType);
            }

            result.Control = webControl;

            // Only controls implementing IRequiredValidatable get a required flag and a prompt
            // name; required is true only for RequiredType.Required.
            var requiredValidatable = webControl as IRequiredValidatable;
            if (requiredValidatable != null)
            {
                requiredValidatable.EntityName = variable.DataEntryPrompt;
                requiredValidatable.Required = variable.RequiredType == RequiredType.Required;
            }
            var validatable = webControl as IValidatable;
            if (validatable != null)
            {
                // Date limits are parsed as neutral dates; every other type converts its limits to
                // decimal?, so an empty limit becomes no bound.
                if (variable.VariableType == VariableType.DATE)
                {
                    validatable.MinValue = DateUtils.ParseNeutralDate(variable.MinValue);
                    validatable.MaxValue = DateUtils.ParseNeutralDate(variable.MaxValue);
                }
                else
                {
                    validatable.MinValue = TypeConvert.ChangeType<decimal?>(variable.MinValue);
                    validatable.MaxValue = TypeConvert.ChangeType<decimal?>(variable.MaxValue);
                }
            }
            // The ID and the variableId attribute both carry the variable id, set after the
            // builders so no builder's ID is kept.
            webControl.ID = variable.VariableId.ToString();
            webControl.Attributes["variableId"] = variable.VariableId.ToString();

            // Only drop-down lists are data-bound here, after their items and selection are in
            // place.
            if (webControl is DropDownList)
            {
                webControl.DataBind();
            }

            return result;
        }

        /// <summary>
        /// Display-only variant: nothing can be edited, and the raw stored value is kept in an
        /// attribute.
        /// </summary>
        public static WebControl CreateReadOnlyControl(IVariableExt variable, VariableValue value)
        {
            var panel = new Panel();

            // For categorical values this is replaced by the matching element's display name; with
            // no match the raw value is shown, e.g. stored "2" with an element of value 2 named
            // "Yes" shows "Yes".
            var variableValue = value.Value;
            string valueHtml = null;

            if (variable.VariableType.IsCategorical() && !string.IsNullOrEmpty(variableValue))
            {

                var variableValueDecimal = DataTypeConvert.ToDecimal(variableValue);
                foreach (var e in variable.PickListElements)
                {
                    var pickListElement = (PickListElementImpl) e;
                    // The first element whose value equals the parsed decimal wins; later
                    // duplicates are ignored.
                    if (pickListElement.PickListElementValue == variableValueDecimal)
                    {
                        variableValue = pickListElement.DisplayName;
                        break;
                    }
                }

            }
            else if (variable.VariableType == VariableType.DOCUMENT)
            {
                // Without a DocumentId no link is built, so the panel falls back to the encoded
                // file name in Value.
                if (value.DocumentId != null)
                {
                    var url = PageLinks.Documents.Download.UrlCreator(value.DocumentId.Value, true).Create();
                    // Both the URL and the file name are HTML-encoded before going into the
                    // single-quoted link.
                    valueHtml = String.Format("<a href='{0}'>{1}</a>", HttpUtility.HtmlEncode(url), HttpUtility.HtmlEncode(value.Value));
                }
            }

            panel.CssClass = "VariablePanelValue";
            // The attribute holds the raw stored value, not the display name shown to the user.
            panel.Attributes["variableValue"] = value.Value;
            // A built link is used as it is; any other text is HTML-encoded here.
            panel.Controls.Add(new LiteralControl(valueHtml ?? HttpUtility.HtmlEncode(variableValue)));
            return panel;
        }

        private static WebControl CreateCheckboxControl(string variableValue)
        {
            var checkboxControl = new CheckBox();
            if (variableValue != null)
            {
                // Only "1" checks the box; any other non-null value unchecks it.
                checkboxControl.Checked = variableValue == "1";
            }
            return checkboxControl;
        }

        private static WebControl CreateDateControl(IVariableExt variable, string variableValue)
        {
            // A DateTime-typed text box one line high; limits are applied later by CreateControl.
            return new CymeVik.Web.UI.Controls.Input.Generic.TextBox
                {
                    Type         = typeof(DateTime), 
                    Height       = DataEntryPanelUtils.GetCorrectWidthForResolution(HeightOfOneLine), 
                    Text         = variableValue
                };
        }

        private static WebControl CreateDocumentControl(IVariableExt variable, VariableValue variableValue)
        {
            var control = new FileUpload();
            if (!String.IsNullOrEmpty(variableValue.Value))
            {
                // A missing DocumentId is passed as 0 together with the file name.
                control.DocumentInfo = new Data.Value.BinaryDocumentInfo(variableValue.DocumentId ?? 0, variableValue.Value);
            }
            return control;
        }

        private static WebControl CreateDrowDownListControl(IVariableExt variable, string variableValue)
        {

            var dropDown = new DropDownList();
            // The blank choice is offered only when the variable has no default, so a list with a
            // default always shows a selection.
            if (StringUtils.IsEmpty(variable.DefaultValue))
            {
                dropDown.Items.Add(new ListItem("", ""));
            }

            // decimal.MinValue stands for no value, so with an empty value no element matches and
            // nothing is selected.
            var variableValueDecimal = String.IsNullOrEmpty(variableValue) ? decimal.MinValue : DataTypeConvert.ToDecimal(variableValue);

            var pickListElements = variable.PickListElements;
            if (!string.IsNullOrEmpty(variableValue))
            {
                // A stored value that matches no element is put at the front as "INVALID VALUE -
                // x", so it stays visible and selected; e.g. value "7" with elements 1 and 2 gives
                // the items blank, "INVALID VALUE - 7", 1, 2 with the 7 selected. The insert goes
                // into the list PickListElements returned.
                if (!pickListElements.Any(e => e.PickListElementValue.Value == variableValueDecimal))
                {
                    pickListElements.Insert(0, new PickListElementImpl(variable.VariableId, 0,
                                                                       (decimal) variableValueDecimal, "INVALID VALUE - " + variableValue,
                                                                       "", false));
                }

            }
            foreach (IPickListElement e in pickListElements)
                {
                    var eValue = e.PickListElementValue.Value;
                    // DataEntryOverride replaces DisplayName as the shown text when it is set.
                    var text = String.IsNullOrEmpty(e.DataEntryOverride) ? e.DisplayName : e.DataEntryOverride;
                    var listItem = new ListItem(text, eValue.ToString());
                    dropDown.Items.Add(listItem);
                    // Every item whose value equals the current value is marked selected.
                    if (eValue == (decimal)variableValueDecimal)
                    {
                        listItem.Selected = true;
                    }
                }

            return dropDown;
        }

        private static TextBox CreateExpressionControl()
        {
            return new TextBox
                {
                    BackColor = System.Drawing.Color.Transparent,
                    ReadOnly = true,
                    BorderWidth = new Unit("0px")
                };
        }

        private static WebControl CreateNumericControl(IVariableExt variable, string variableValue)
        {
            var numericControl = new CymeVik.Web.UI.Controls.Input.Generic.TextBox();
            numericControl.Type = typeof(decimal);
            numericControl.Height = DataEntryPanelUtils.GetCorrectWidthForResolution(HeightOfOneLine);

            // A range validator is added only when at least one limit is set, which
            // CreateRangeValidator and its message builder need.
            if (!String.IsNullOrEmpty(variable.MinValue) || !string.IsNullOrEmpty(variable.MaxValue))
            {
                numericControl.Validators.Add(CreateRangeValidator(variable));
            }
            // Null leaves Text unset; an empty string is never set either, since CreateControl
            // turns empty into null.
            if (variableValue != null)
            {
                numericControl.Text = variableValue;
            }
            return numericControl;
        }

        /// <summary>
        /// Creates a range validator for the given variable.  When called, it is assumed that the variable
        /// has either a min or a max value.
        /// It will also contain range values for all of the variables missing values.
        /// </summary>
        private static Controls.Validators.RangeValidator CreateRangeValidator(IVariableExt variable)
        {
            // Text is the short message shown at the field; ErrorMessage holds the full message
            // naming the prompt and limits.
            var validator = new Controls.Validators.RangeValidator();
            validator.Text = ApplicationContext.ResourceProvider.GetErrorMessage(ResourceType.ApplicationFile, "OutOfRange");
            validator.ErrorMessage = GetRangeValidatorErrorMessage(variable);

            if (!String.IsNullOrEmpty(variable.MinValue) || 
                !String.IsNullOrEmpty(variable.MaxValue))
            {
                // decimal.Parse reads the limits in the current culture, while CreateControl
                // converts the same limits with TypeConvert.
                var minValue = !String.IsNullOrEmpty(variable.MinValue) ? decimal.Parse(variable.MinValue) : (decimal?)null;
                var maxValue = !String.IsNullOrEmpty(variable.MaxValue) ? decimal.Parse(variable.MaxValue) : (decimal?)null;
                validator.AddRange(minValue, maxValue);
            }

            // Each missing-value interval is added as another range beside the min/max range,
            // matching the message part added in GetRangeValidatorErrorMessage.
            foreach (IMissingValue missing in variable.MissingValues)
            {
                validator.AddRange(missing.BeginValue, missing.EndValue);
            }            

            return validator;
        }

        /// <summary>
        /// Creates an error message for the given variable.  When called, it is assumed that the variable
        /// has either a min or a max value.
        /// </summary>
        private static string GetRangeValidatorErrorMessage(IVariableExt variable)
        {
            string message;

            // Only max set gives LessThanEqual with (prompt, max); only min set gives
            // GreaterThanEqual with (prompt, min); both set give ValueMustBeBetween with (prompt,
            // min, max).
            if (String.IsNullOrEmpty(variable.MinValue))
            {
                message = ApplicationContext.ResourceProvider.GetErrorMessage(ResourceType.ApplicationFile, "LessThanEqual");
                message = String.Format(message, variable.DataEntryPrompt, variable.MaxValue);
            }
            else if (String.IsNullOrEmpty(variable.MaxValue))
            {
                message = ApplicationContext.ResourceProvider.GetErrorMessage(ResourceType.ApplicationFile, "GreaterThanEqual");
                message = String.Format(message, variable.DataEntryPrompt, variable.MinValue);
            }
            else
            {
                message = ApplicationContext.ResourceProvider.GetErrorMessage(ResourceType.ApplicationFile, "ValueMustBeBetween"); 
                message = String.Format(message, variable.DataEntryPrompt, variable.MinValue, variable.MaxValue);
            }

            // Add a part to indicate that you're allowed to enter out of range
            // values if you want to indicate a missing data value
            // (E.g. "Value must be between 1 and 10, or a missing value".
            if (variable.MissingValues.Count > 0)
            {
                // The missing-value part is joined with one space, only when the variable has at
                // least one missing value.
                message =
                    message +
                    " " +
                    ApplicationContext.ResourceProvider.GetErrorMessage(ResourceType.ApplicationFile,
                                                                        "RangeValidatorMissingValuePart");
            }

            return message;
        }

        /// <summary>
        /// Create a radio button list as well as a default value if it exists.
        /// </summary>
        private static WebControl CreateRadioButtonControl(IVariableExt variable, string variableValue, RepeatDirection direction)
        {
            // Holds the index of the item to select; -1 means no element matched.
            var radioButtonList = new VariablePanelRadioButtonList();
            var listItemFoundAtIndex = -1;
            // A null value becomes decimal.MinValue so that no element matches.
            var variableValueDecimal = (variableValue == null) ? decimal.MinValue : DataTypeConvert.ToDecimal(variableValue);

            var pickListElements = variable.PickListElements;

            //The radio button list doesn't accept a null as a valid value by using the listItemFoundAtIndex
            //so it is manually created.

            if (!string.IsNullOrEmpty(variableValue))
            {
                // As in the drop-down, a value that matches no element is put at the front with an
                // "INVALID VALUE - " label so it stays selected.
                if (!pickListElements.Any(e => e.PickListElementValue.Value == variableValueDecimal))
                {
                    pickListElements.Insert(0, new PickListElementImpl(variable.VariableId, 0,
                                                                       (decimal)variableValueDecimal, "INVALID VALUE - " + variableValue,
                                                                       "", false));
                }

            }
            // The "null" item with an empty value takes index 0, so elements start at index 1;
            // e.g. elements 1, 2, 3 with value 2 give the items null, 1, 2, 3 and index 2.
            radioButtonList.Items.Add(new ListItem("null", ""));
            foreach (IPickListElement e in pickListElements)
            {
                decimal value = e.PickListElementValue.Value;
                var text = e.DataEntryOverride;
                if (string.IsNullOrEmpty(text))
                {
                    text = e.DisplayName;
                }
                radioButtonList.Items.Add(new ListItem(text, value.ToString()));
                if (value == variableValueDecimal)
                {
                    // Count - 1 is the index of the item just added; when values repeat, the last
                    // match wins.
                    listItemFoundAtIndex = radioButtonList.Items.Count - 1;
                }
            }
            radioButtonList.RepeatDirection = direction;
            // With no match the selection is left unset.
            if (listItemFoundAtIndex != -1)
            {
                radioButtonList.SelectedIndex = listItemFoundAtIndex;
            }

            return radioButtonList;
        }

        private static WebControl CreateTextControl(IVariableExt variable, string variableValue)
        {
            // One line unless NumberOfTextLines is set; more than one line switches to multi-line
            // mode, and the height grows with the line count, e.g. 3 lines gives three times the
            // adjusted line height.
            int numTextLines = 1;
            if (variable.NumberOfTextLines != null)
            {
                numTextLines = variable.NumberOfTextLines.Value;
            }
            var textBoxControl = new CymeVik.Web.UI.Controls.Input.Generic.TextBox();
            if (numTextLines > 1)
            {
                textBoxControl.TextMode = TextBoxMode.MultiLine;
            }
            textBoxControl.Type = typeof(String);

            textBoxControl.Height = numTextLines * DataEntryPanelUtils.GetCorrectWidthForResolution(HeightOfOneLine);
            // FieldSize limits the length only for TEXT variables, so memos built here stay
            // unlimited.
            if (variable.FieldSize != null && variable.VariableType == VariableType.TEXT)
            {
                textBoxControl.Length = variable.FieldSize.Value;
            }
            if (variableValue != null)
            {
                textBoxControl.Text = variableValue;
            }
            return textBoxControl;
        }
    }
}

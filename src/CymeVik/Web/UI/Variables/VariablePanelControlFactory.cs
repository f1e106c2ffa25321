/*
 * Builds the ASP.NET web control that edits or shows one variable's value in a variable panel.
 * CreateControl picks a starting value: the stored value, else the variable's default, with date
 * defaults converted to the current culture. It then switches on the variable type and the render
 * mode. Form mode yields blank placeholders or unselected choice lists; any other mode yields live
 * input controls filled with the value. Afterwards it copies required-ness and min/max bounds onto
 * controls that accept them, sets the control ID from the variable ID and data-binds drop-down
 * lists. CreateReadOnlyControl instead renders the value as encoded text, a pick-list display name
 * or a download link.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security.AntiXss;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.Documents;
using CymeVik.Business.Variables;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.Validators;
using static CymeVik.Web.UI.Navigation.Pages.PageLinks.Documents;
using DateUtils = CymeVik.Common.Core.Utils.DateUtils;
using IRequiredValidatable = CymeVik.Web.UI.Controls.Input.Generic.IRequiredValidatable;
using IValidatable = CymeVik.Web.UI.Controls.Input.Generic.IValidatable;
using DataTypeConvert = CymeVik.Core.DataTypeConvert;
using PickListElementImpl = CymeVik.Business.Variables.PickListElementImpl;
using TextBox = CymeVik.Web.UI.Controls.Input.Generic.TextBox;
using DropDownList = CymeVik.Web.UI.Controls.Input.Generic.DropDownList;
using FileUpload = CymeVik.Web.UI.Controls.Input.Generic.FileUpload;
using CheckBox = System.Web.UI.WebControls.CheckBox;
using RangeValidator = CymeVik.Web.UI.Controls.Validators.RangeValidator;

namespace CymeVik.Web.UI.Variables
{
	public static class VariablePanelControlFactory
	{
		/// <summary>
		/// Pixel height of one text line; text boxes multiply it by their line count, so a
		/// three-line box is 48 high.
		/// </summary>
		private const int HeightOfOneLine = 16;

        #region Create controls

	    /// <summary>
	    /// Returns the control together with whether a default was applied, so the caller can tell
	    /// a prefilled default from a stored value.
	    /// </summary>
	    public static WebControlCreationResult CreateControl(
            IVariableExt variable, 
            VariableValue value, 
            DataEntryPanelRenderMode renderMode)
	    {
	        var variableType = variable.VariableType;
	        var result = new WebControlCreationResult();
	        string variableValue;

	        // A non-empty stored value wins; an empty string counts as no value and falls through
	        // to the default.
	        if (!string.IsNullOrEmpty(value.Value))
	        {
	            variableValue = value.Value;
	        }
	        else if (!string.IsNullOrEmpty(variable.DefaultValue))
	        {
	            variableValue = variable.DefaultValue;
	            // Date defaults are kept in a culture-neutral form and converted for display here;
	            // a stored date value is used as it is.
	            if (variableType == VariableType.Date)
	            {
	                variableValue = DateUtils.ConvertNeutralDateToCurrentCulture(variableValue);
	            }

	            // Set only on the default path, so DefaultValueSet holds exactly the text that was
	            // given to the control, after any date conversion.
	            result.DidSetDefaultValue = true;
	            result.DefaultValueSet = variableValue;
	        }
	        else
	            variableValue = null;

	        // A null line count means one line; this count is used only by the Form-mode text
	        // placeholder.
	        var numLines = variable.NumberOfTextLines == null ? 1 : variable.NumberOfTextLines.Value;

	        WebControl control;
            if (renderMode == DataEntryPanelRenderMode.Form)
            {
                // Form mode draws an empty form, so any stored or default value is dropped and no
                // choice is preselected, while the default flags already set on the result are
                // kept.
                variableValue = null;

                // In Form mode a drop-down list is drawn as vertical radio buttons, so every
                // option appears on the form.
                if (variableType == VariableType.DropDownList)
                    control = CreateRadioButtonControl(variable, variableValue, RepeatDirection.Vertical );
                else if (variableType == VariableType.RadioButtonHorizontal)
                {
                    control = CreateRadioButtonControl(variable, variableValue, RepeatDirection.Horizontal);
                    control.CssClass += " HorizontalRadioButtonList";
                }
                else if (variableType == VariableType.RadioButtonVertical)
                    control = CreateRadioButtonControl(variable, variableValue, RepeatDirection.Vertical);
                else if (variableType == VariableType.Checkbox)
                    control = CreateCheckboxControl(variableValue);
                else if (variableType == VariableType.Date)
                    control = CreateFormTextControl();
                else if (variableType == VariableType.Text)
                    control = CreateFormTextControl(numLines);
                else if (variableType == VariableType.Numeric)
                    control = CreateFormTextControl();
                else if (variableType == VariableType.NumericCalculation)
                    control = CreateFormNumericCalculationControl();
                else if (variableType == VariableType.Document)
                    control = CreateFormTextControl();
                else if (variableType == VariableType.Signature)
                    control = CreateFormTextControl();
                else if (variableType == VariableType.Memo)
                    control = CreateFormTextControl(5);
                else
                    throw new Exception("Unexpected variable type: " + variableType);
            }
            else
            {
                // Other modes build editable controls that carry the value: Memo reuses the
                // text-box builder, Document and Signature both get a file upload,
                // NumericCalculation gets a read-only text box, and any other type throws.
                if (variableType == VariableType.DropDownList)
                    control = CreateDropDownListControl(variable, variableValue);
                else if (variableType == VariableType.RadioButtonHorizontal)
                {
                    control = CreateRadioButtonControl(variable, variableValue, RepeatDirection.Horizontal);
                    control.CssClass += " HorizontalRadioButtonList";
                }
                else if (variableType == VariableType.RadioButtonVertical)
                    control = CreateRadioButtonControl(variable, variableValue, RepeatDirection.Vertical);
                else if (variableType == VariableType.Checkbox)
                    control = CreateCheckboxControl(variableValue);
                else if (variableType == VariableType.Date)
                    control = CreateDateControl(variable, variableValue);
                else if (variableType == VariableType.Text)
                    control = CreateTextControl(variable, variableValue);
                else if (variableType == VariableType.Numeric)
                    control = CreateNumericControl(variable, variableValue);
                else if (variableType == VariableType.NumericCalculation)
                    control = CreateExpressionControl();
                else if (variableType == VariableType.Document)
                    control = CreateDocumentControl(variable, value);
                else if (variableType == VariableType.Signature)
                    control = CreateDocumentControl(variable, value);
                else if (variableType == VariableType.Memo)
                    control = CreateTextControl(variable, variableValue);
                else
                    throw new Exception("Unexpected variable type: " + variableType);
            }

            // The control is stored before the validation set-up below, which works on the same
            // instance.
            result.Control = control;

            //add validation to the control
            var requiredValidatable = control as IRequiredValidatable;
            if (requiredValidatable != null)
            {
                // The name used in messages is the data-entry prompt when set, otherwise the
                // variable name.
                requiredValidatable.EntityName = string.IsNullOrEmpty(variable.DataEntryPrompt) ? variable.Name : variable.DataEntryPrompt;
                // Only the YesValueCanNotBeNull setting makes the field required; every other
                // required type leaves it optional.
                requiredValidatable.Required = variable.RequiredType == RequiredType.YesValueCanNotBeNull;
            }
            
            // Bounds are applied only to controls implementing the validatable interface; others
            // ignore MinValue and MaxValue.
            var validatable = control as IValidatable;

            if (validatable != null)
            {
                //use nullable type instead of double so missing value of null will not occure without values
                if (variableType == VariableType.Date)
                {
                    // Date bounds are parsed from the culture-neutral date text rather than as
                    // numbers.
                    validatable.MinValue = DateUtils.ParseNullableNeutralDate(variable.MinValue);
                    validatable.MaxValue = DateUtils.ParseNullableNeutralDate(variable.MaxValue);
                }
                else
                {
                    // Every non-date type converts its bound text to a nullable double.
                    validatable.MinValue = TypeConvert.ChangeType<double?>(variable.MinValue);
                    validatable.MaxValue = TypeConvert.ChangeType<double?>(variable.MaxValue);
                }
            }

            //set the control ID
            control.ID = variable.VariableId.ToString();
            // The ID and the variableId attribute both carry the variable ID, so the control can
            // be matched back to its variable.
            control.Attributes["variableId"] = variable.VariableId.ToString();

            if (control is DropDownList)
            {
                // Drop-down lists are bound here, after their items, selection and ID have been
                // set.
                control.DataBind();
            }

            return result;
	    }

		/// <summary>
		/// Read-only output is a Panel with class VariablePanelValue, the raw value
		/// XML-attribute-encoded in variableValue, and isReadOnly set to true.
		/// </summary>
		public static WebControl CreateReadOnlyControl(IVariableExt variable, VariableValue value)
	    {
            var result = new Panel();
            string variableValueAsString = value.Value;

            // For categorical types the stored number is compared with each pick-list value and
            // the first match's display name is shown; with no match the raw text is kept.
            // Example: stored 2 and an element valued 2 named Yes shows Yes.
            if (variable.VariableType.IsCategorical() && !string.IsNullOrEmpty(variableValueAsString))
            {
                var variableValue = DataTypeConvert.ToDouble(variableValueAsString);
                foreach (IPickListElement item in variable.PickListElements)
                {
                    if (item.PickListElementValue == variableValue)
                    {
                        variableValueAsString = item.DisplayName;
                        break;
                    }
                }
            }
            else if ((variable.VariableType.IsDocumentOrSignature()))
            {
                // A document or signature with a document ID becomes a download link whose text is
                // the HTML-encoded file name; without an ID the plain value is shown.
                if (value.DocumentId != null)
                {
                    string variableLinkUrl = Download.UrlCreator(
                            value.DocumentId.Value, true)
                        .Create();
                    variableValueAsString = $"<a href='{variableLinkUrl}'>{HttpUtility.HtmlEncode(value.Value)}</a>";
                }
            }

            result.CssClass = "VariablePanelValue";
            result.Attributes["variableValue"] = AntiXssEncoder.XmlAttributeEncode(value.Value);
            result.Attributes["isReadOnly"] = "true";
            // Only the link built above is written unencoded, because its text was encoded when
            // the link was built; every other value is HTML-encoded here.
            result.Controls.Add(new LiteralControl(
                variable.VariableType.IsDocumentOrSignature() && value.DocumentId != null
                    ? variableValueAsString
                    : HttpUtility.HtmlEncode(variableValueAsString)));
		    return result;
		}

        #endregion

        #region Create control methods

		/// <summary>
		/// Only the string 1 checks the box; any other non-null value leaves it unchecked, and null
		/// keeps the checkbox default.
		/// </summary>
		private static WebControl CreateCheckboxControl(string variableValue)
		{
			var checkBox = new CheckBox();

		    if (variableValue != null)
		    {
                checkBox.Checked = (variableValue == "1");
		    }

            return checkBox;
		}

	    /// <summary>
	    /// Form placeholder for a calculated value: an empty panel holding a non-breaking space.
	    /// </summary>
	    private static WebControl CreateFormNumericCalculationControl()
	    {
	        return new Panel
	        {
	            CssClass = "FormNumericCalculation", 
                Controls = { new LiteralControl("&nbsp;") }
	        };
	    }

        /// <summary>
        /// Form placeholder for text: one child panel per line, each holding the black-dot image,
        /// so 5 lines give five rows; zero or fewer lines give an empty panel.
        /// </summary>
        private static WebControl CreateFormTextControl(int numberOfLines = 1)
        {
            var blackDotImage = VirtualPathUtility.ToAbsolute("~/_content/images/blackDot.gif");
            var imageHtml = string.Format("<img src='{0}'/>", blackDotImage);

            var imagesPanel = new Panel();
            for (int i = 0; i < numberOfLines; i++)
            {
                var imagePanel = new Panel();
                imagePanel.Controls.Add(new LiteralControl(imageHtml));
                imagesPanel.Controls.Add(imagePanel);
            }
            imagesPanel.CssClass = "FormTextPanel";

            return imagesPanel;
        }

		/// <summary>
		/// Dates are edited in a one-line generic text box typed as DateTime and filled with the
		/// value text.
		/// </summary>
		private static WebControl CreateDateControl(IVariableExt variable, string variableValue)
		{
            var textBox = new TextBox
                        {
                            Type = typeof (DateTime), 
                            Height = HeightOfOneLine, 
                            Text = variableValue
                        };
            return textBox;
		}

		/// <summary>
		/// A file upload that, when the value holds a file name, shows it as the current document,
		/// with DocumentId 0 when none is stored.
		/// </summary>
		private static WebControl CreateDocumentControl(
            IVariableExt variable, 
            VariableValue variableValue)
		{
			var fileUpload = new Controls.Input.Generic.FileUpload();

	        string variableValueString = variableValue.Value;

	        if (!string.IsNullOrEmpty(variableValueString))
	        {
	            int variableValueInt = variableValue.DocumentId == null 
	                ? 0 
	                : variableValue.DocumentId.Value;
	            fileUpload.DocumentInfo = new DataEntryDocument
	            {
	                DocumentId = variableValueInt,
	                FileName = variableValueString
	            };
	        }

            return fileUpload;
		}

		/// <summary>
		/// Drop-down of pick-list elements, selecting each item whose number equals the value.
		/// </summary>
		private static WebControl CreateDropDownListControl(IVariableExt variable, string variableValue)
		{
			//control
			var dropDownList = new DropDownList();
	        // A blank first item is added only when the variable has no default value.
	        if (StringUtils.IsEmpty(variable.DefaultValue))
	        {
	            dropDownList.Items.Add(new ListItem("", ""));
	        }

			//var
            double variableValueDouble = string.IsNullOrEmpty(variableValue) ? double.MinValue : DataTypeConvert.ToDouble(variableValue);

			//find variable
            var pickListElements = variable.PickListElements;
		    // A stored value missing from the pick list stays visible: an element labelled INVALID
		    // VALUE with that number is inserted first, so it is shown and selected instead of
		    // dropped.
		    if (!string.IsNullOrEmpty(variableValue)
                && !pickListElements.Any(e => e.PickListElementValue == variableValueDouble))
		    {
                //item not found (ie. align category deleted)
                pickListElements.Insert(0, new PickListElementImpl(variable.VariableId, 0, variableValueDouble, "INVALID VALUE - " + variableValue, "", false));
		    }

            //select value
            foreach (var pickListElement in pickListElements)
            {
                // An empty value was turned into double.MinValue above, so with no value only an
                // element with that exact number is selected.
                double itemValue = pickListElement.PickListElementValue;
                // The label is the data-entry override when set, else the display name; the value
                // is the number's ToString.
                var newItem = new ListItem(
                    string.IsNullOrEmpty(pickListElement.DataEntryOverride) ? pickListElement.DisplayName : pickListElement.DataEntryOverride, 
                    itemValue.ToString());
                dropDownList.Items.Add(newItem);
                if (itemValue == variableValueDouble)
                {
                    newItem.Selected = true;
                }
            }

            return dropDownList;
		}

		/// <summary>
		/// Calculated values show in a transparent, borderless, read-only text box carrying the
		/// ignoreDirtyState attribute.
		/// </summary>
		private static TextBox CreateExpressionControl()
		{
			return new TextBox
			{
				BackColor = System.Drawing.Color.Transparent,
				ReadOnly = true,
				BorderWidth = new Unit("0px"),
				Attributes = { ["ignoreDirtyState"] = "true" }
			};
		}

		/// <summary>
		/// Numeric entry: a one-line text box typed as double, filled only with a non-null value.
		/// </summary>
		private static WebControl CreateNumericControl(IVariableExt variable, string variableValue)
		{

			var textBox = new TextBox();
            textBox.Type = typeof (double);
            textBox.Height = HeightOfOneLine;
            textBox.EntityName = variable.DataEntryPrompt;
			textBox.Required = variable.RequiredType == RequiredType.YesValueCanNotBeNull;

			if (!string.IsNullOrEmpty(variable.MinValue) || !string.IsNullOrEmpty(variable.MaxValue))
			{
				// A range validator is attached only when at least one bound is set.
				textBox.Validators.Add(CreateRangeValidator(variable));
			}

			if (variableValue != null)
			{
				textBox.Text = variableValue;
			}

			return textBox;
		}

		/// <summary>
		/// Builds a validator whose Text is the encoded OutOfRange message and whose ErrorMessage
		/// names the bounds; each AddRange call adds one range.
		/// </summary>
		private static RangeValidator CreateRangeValidator(IVariableExt variable)
		{
            var rangeValidator = new RangeValidator
            {
                Text = AntiXssEncoder.HtmlEncode(
                    ResourceContext.ResourceProvider.GetErrorMessage(ResourceType.ErrorMessage, "OutOfRange"), false),
                ErrorMessage = GetRangeValidatorErrorMessage(variable)
            };

			if (!string.IsNullOrEmpty(variable.MinValue) || !string.IsNullOrEmpty(variable.MaxValue))
			{
                // Bounds are parsed with double.Parse in the current culture and throw on
                // non-numeric text; an unset side is passed as null.
                double? beginValue = !string.IsNullOrEmpty(variable.MinValue) ? double.Parse(variable.MinValue) : (double?)null;
                double? endValue = !string.IsNullOrEmpty(variable.MaxValue) ? double.Parse(variable.MaxValue) : (double?)null;
                rangeValidator.AddRange(beginValue, endValue);
            }


            // One extra range is added per missing value, after the min-max range.
            foreach (IMissingValue missingValue in variable.MissingValues)
            {
                rangeValidator.AddRange(
                    missingValue.BeginValue, 
                    missingValue.EndValue);
            }

			return rangeValidator;
		}

	    /// <summary>
	    /// Picks the template by which bounds are set: no min uses LessThanEqual with the max, no
	    /// max uses GreaterThanEqual with the min, and both use ValueMustBeBetween, with the prompt
	    /// always first.
	    /// </summary>
	    private static string GetRangeValidatorErrorMessage(IVariableExt variable)
	    {
	        string errorMessage;
	        if (string.IsNullOrEmpty(variable.MinValue))
	        {
	            errorMessage = ResourceContext.ResourceProvider.GetErrorMessage(ResourceType.ErrorMessage, "LessThanEqual");
	            errorMessage = string.Format(errorMessage,  variable.DataEntryPrompt, variable.MaxValue);
	        }
	        else if (string.IsNullOrEmpty(variable.MaxValue))
	        {
	            errorMessage = ResourceContext.ResourceProvider.GetErrorMessage(ResourceType.ErrorMessage, "GreaterThanEqual");
	            errorMessage = string.Format(errorMessage, variable.DataEntryPrompt, variable.MinValue);
	        }
	        else
	        {
	            errorMessage = ResourceContext.ResourceProvider.GetErrorMessage(ResourceType.ErrorMessage, "ValueMustBeBetween");
	            errorMessage = string.Format(errorMessage,  variable.DataEntryPrompt, variable.MinValue, variable.MaxValue);
	        }


	        if (variable.MissingValues.Count > 0)
	        {
	            // A note about missing values is appended whenever the variable has any.
	            errorMessage += " " + ResourceContext.ResourceProvider.GetErrorMessage(ResourceType.ErrorMessage, "RangeValidatorMissingValuePart");
	        }

	        return errorMessage;
	    }

		/// <summary>
		/// Radio list built like the drop-down but always starting with an item whose text is null
		/// and value empty, which VariablePanelRadioButtonList hides.
		/// </summary>
		private static WebControl CreateRadioButtonControl(IVariableExt variable, string variableValue, RepeatDirection direction)
		{
		    var radioButtonList = new VariablePanelRadioButtonList();
			// -1 means no element matched and nothing is selected.
			int itemIndex = -1;

			//double
            double variableValueDouble = variableValue == null ? double.MinValue : DataTypeConvert.ToDouble(variableValue);

			//find variable
            var pickListElements = variable.PickListElements;
		    if (!string.IsNullOrEmpty(variableValue)
                && !pickListElements.Any(e => e.PickListElementValue == variableValueDouble))
		    {
                //item not found (ie. align category deleted)
                pickListElements.Insert(0, new PickListElementImpl(variable.VariableId, 0, variableValueDouble, "INVALID VALUE - " + variableValue, "", false));
		    }
            
            //create entries
			radioButtonList.Items.Add(new ListItem("null", ""));
		    foreach (var pickListElement in pickListElements)
		    {
		        double itemValue = pickListElement.PickListElementValue;
		        string item = pickListElement.DataEntryOverride;
		        if (string.IsNullOrEmpty(item))
		        {
		            item = pickListElement.DisplayName;
		        }

		        radioButtonList.Items.Add(new ListItem(item, itemValue.ToString()));
				if (itemValue == variableValueDouble)
				{
					// Count - 1 is the index just added; the leading hidden item shifts every
					// element by one, so the first element has index 1.
					itemIndex = radioButtonList.Items.Count - 1;
				}
		    }
			
			//set direction
			radioButtonList.RepeatDirection = direction;

			//selected
			if (itemIndex != -1)
			{
				radioButtonList.SelectedIndex = itemIndex;
			}

			return radioButtonList;
		}

		/// <summary>
		/// Text and Memo box: height is the line count times 16, so three lines give 48, and
		/// multiline mode follows the Multiline flag alone.
		/// </summary>
		private static WebControl CreateTextControl(IVariableExt variable, string variableValue)
		{
			//numLines
			int numLines = 1;		//default to 1
			
			if (variable.NumberOfTextLines.HasValue)
			{
				numLines = variable.NumberOfTextLines.Value;
			}

			var textBox = new TextBox();
			if (variable.Multiline)
			{
                textBox.TextMode = TextBoxMode.MultiLine;
			}

            textBox.Type = typeof (string);
            textBox.Height = numLines * HeightOfOneLine;

			// Only Text variables get a length limit from FieldSize; Memo does not.
			if (variable.FieldSize.HasValue && variable.VariableType == VariableType.Text)
			{
				textBox.Length = variable.FieldSize.Value;
			}

			if (variableValue != null)
			{
				textBox.Text = variableValue;
			}

			return textBox;
		}

        #endregion
    }
}

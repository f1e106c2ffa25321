/*
 * Renders the input for one variable's answer inside a data entry panel and saves edits through
 * DisplayContext.ItemProvider. DataBind gets a read-only or editable control from
 * VariablePanelControlFactory, applies the height, multiline and width settings, wraps date inputs
 * in a DateWrapper element, and attaches a change handler that fits the control's type. Each
 * handler copies the new value into Value and calls SetVariableValue. SetVariableValue saves the
 * value only when every validator passes, saves uploads as documents, and clears the stored value
 * when a required-field validator fails. The control draws no outer tag of its own.
 */
using System;
using System.Linq;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Value;
using CymeVik.Web.UI.Utils;
using CymeVik.Web.UI.Variables;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using CymeVik.Common.Core;
using FileUpload = CymeVik.Web.UI.Controls.Input.Generic.FileUpload;
using VariableValue = CymeVik.Web.UI.Variables.VariableValue;

namespace App_Code.Controls.DataEntryPanelCore
{
    /// <summary>
    /// Because this is a naming container, child control IDs are prefixed with this control's
    /// UniqueID.
    /// </summary>
    public class AnswerControl : VariablePanelItemBase, INamingContainer
    {
        /// <summary>
        /// Null until DataBind runs. WebControl, the handlers and SetVariableValue all depend on
        /// DataBind having created it.
        /// </summary>
        private WebControl _webControl;

        public AnswerControl(IVariablePanelContext item, VariableValue value) : base(item)
        {
            Value = value;
        }

        /// <summary>
        /// Null overrides leave the defaults from the factory and the panel context in place.
        /// </summary>
        public AnswerControl(IVariablePanelContext item, VariableValue value, string widthOverride, string heightOverride, bool? isMultiline) : base(item)
        {
            Value = value;
            WidthOverride = widthOverride;
            HeightOverride = heightOverride;
            IsMultiline = isMultiline;
        }

        public bool IsValid
        {
            get
            {
                // EnsureChildControls runs first so the validators exist before they are searched
                // for.
                EnsureChildControls();
                // A variable marked as not collected counts as valid, whatever its validators say.
                if (DisplayContext.ItemProvider.IsVariableNotCollected(VariablePanelContext.VariableId))
                    return true;
                var list = ControlUtils.FindAllControls<BaseValidator>(this);
                // Every BaseValidator under this control must pass. An empty list counts as valid.
                return list.All(v => ControlUtils.IsValidatorValid(this, v));
            }
        }

        public VariableValue Value { get; private set; }

        public string VariableControlId
        {
            get { return UniqueID + ":" + VariablePanelContext.Variable.VariableId; }
        }

        public WebControl WebControl
        {
            get { return _webControl; }
        }

        /// <summary>
        /// A percentage override is returned unchanged. A pixel override, or AnswerWidth plus "px"
        /// (for example 200 gives "200px"), is passed through GetCorrectWidthForResolution.
        /// </summary>
        private string AnswerControlWidth
        {
            get
            {
                string unit;
                if (!string.IsNullOrEmpty(WidthOverride))
                {
                    if (WidthOverride.Contains("%"))
                        return WidthOverride;
                    unit = WidthOverride;
                }
                else
                {
                    unit = VariablePanelContext.AnswerWidth + "px";
                }
                return DataEntryPanelUtils.GetCorrectWidthForResolution(unit);
            }
        }

        private string HeightOverride { get; set; }
        private bool? IsMultiline { get; set; }
        private string WidthOverride { get; set; }

        public override void DataBind()
        {
            base.DataBind();
            // Clearing the children first stops a second DataBind from adding the input twice.
            Controls.Clear();
            var variable = VariablePanelContext.Variable;
            if (ReadOnly)
            {
                _webControl = VariablePanelControlFactory.CreateReadOnlyControl(variable, Value);
            }
            else
            {
                var control = VariablePanelControlFactory.CreateControl(variable, Value, CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore.DataEntryPanelRenderMode.Normal);
                _webControl = control.Control;
                // When the factory filled in a default, it is saved right away so the stored value
                // matches what is shown.
                if (control.DidSetDefaultValue)
                {
                    SetVariableValue(control.DefaultValueSet);
                }
            }

            if (!string.IsNullOrEmpty(HeightOverride))
            {
                _webControl.Height = new Unit(HeightOverride);
            }
            // Applies only to TextBox inputs. A null setting keeps the text mode the factory
            // chose.
            if (IsMultiline != null && _webControl is TextBox)
            {
                var textBox = _webControl as TextBox;
                textBox.TextMode = IsMultiline.Value ? TextBoxMode.MultiLine : TextBoxMode.SingleLine;
            }
            // The handler goes on the newly created control, so it is attached again on every
            // DataBind.
            AddValueChangedHandler();
            _webControl.Attributes["variableId"] = variable.VariableId.ToString();
            var w = AnswerControlWidth;
            if (VariablePanelContext.Variable.VariableType == VariableType.Date)
            {
                
                string newWidth;
                string wrapperWidth;
                if (w.Contains("%"))
                {
                    newWidth = w;
                    wrapperWidth = w;
                }
                else
                {
                    // For pixel widths, 25px is kept for the date picker. "200px" gives an input
                    // of 175px in a 200px wrapper. "20px" gives an input of 0px in a 25px wrapper.
                    int original = TypeConvert.ChangeType<int>(w.Replace("px", ""));
                    int narrowed = original - 25; // 25 is the number of pixels of space required by the date picker
                    newWidth = narrowed <= 0 ? "0px" : narrowed + "px";
                    wrapperWidth = original > 25 ? original + "px" : 25 + "px";
                }

                _webControl.Width = new Unit(newWidth);
                // The parameterless HtmlGenericControl renders as a span.
                var datePickerWrapper = new HtmlGenericControl();
                datePickerWrapper.Attributes["class"] = "DateWrapper";
                datePickerWrapper.Style[HtmlTextWriterStyle.Width] = wrapperWidth;
                datePickerWrapper.Controls.Add(_webControl);
                Controls.Add(datePickerWrapper);

            }
            else
            {
                _webControl.Width = new Unit(w);
                Controls.Add(_webControl);
            }
        }

        /// <summary>
        /// The empty begin and end tag overrides stop the base div from being rendered, so only the
        /// children appear.
        /// </summary>
        public override void RenderBeginTag(HtmlTextWriter writer)
        {
        }

        public override void RenderEndTag(HtmlTextWriter writer)
        {
        }

        /// <summary>
        /// The order of the checks matters. The generic DropDownList is tested before the standard
        /// one and before ListControl, and all three share one handler. Control types that match
        /// none of these get no handler, so their edits are never saved.
        /// </summary>
        private void AddValueChangedHandler()
        {
            if (WebControl is TextBox)
                ((TextBox)WebControl).TextChanged += VariablePanelControl_TextChanged;
            else if (WebControl is CymeVik.Web.UI.Controls.Input.Generic.DropDownList)
                ((CymeVik.Web.UI.Controls.Input.Generic.DropDownList)WebControl).SelectedIndexChanged +=
                    VariablePanelControl_SelectedIndexChanged;
            else if (WebControl is DropDownList)
                ((DropDownList)WebControl).SelectedIndexChanged +=
                    VariablePanelControl_SelectedIndexChanged;
            else if (WebControl is ListControl)
                ((ListControl)WebControl).SelectedIndexChanged += VariablePanelControl_SelectedIndexChanged;
            else if (WebControl is CheckBox)
                ((CheckBox)WebControl).CheckedChanged += VariablePanelControl_CheckedChanged;
            else if (WebControl is FileUpload)
            {
                ((FileUpload)WebControl).FileUploaded += VariablePanelControl_FileUploaded;
                ((FileUpload)WebControl).Delete += VariablePanelControl_FileUpload_Delete;
            }
        }

        private void SetVariableValue(string value)
        {
            // When validation fails, only a failing RequiredFieldValidator clears the stored value
            // to null. Any other failure leaves the stored value as it was.
            if (!IsValid)
            {
                var validators = ControlUtils.FindAllControls<BaseValidator>(this);
                var invalidValidators = validators.Where(v => !v.IsValid).ToList();
                foreach (var validator in invalidValidators)
                {
                    // if a RequiredFieldValidator is present, clear out the stored value so that value is seen a clear value which will not then pass the "!IsValid" check
                    // this is necessary to show the instructor and participant the message when logging back in.
                    if (validator is RequiredFieldValidator)
                    {
                        DisplayContext.ItemProvider.SetVariableValue(VariablePanelContext.VariableId, null);
                        break;
                    }
                }
            
            }
            else if (WebControl is FileUpload)
                {
                var upload = (FileUpload)WebControl;
                var document = upload.DocumentInfo;
                document.VariableId = VariablePanelContext.VariableId;
                DisplayContext.ItemProvider.SetVariableDocumentValue(document);
            }
            else
            {
                DisplayContext.ItemProvider.SetVariableValue(VariablePanelContext.VariableId, value);
            }

        }

        private void VariablePanelControl_CheckedChanged(object sender, EventArgs e)
        {
            var check = (CheckBox)sender;
            // A checkbox is stored as "1" or "0".
            Value.Value = check.Checked ? "1" : "0";

            SetVariableValue(Value.Value);
        }

        private void VariablePanelControl_FileUpload_Delete(object sender, EventArgs e)
        {
            SetVariableValue(null);
        }

        private void VariablePanelControl_FileUploaded(object sender, EventArgs e)
        {
            // For uploads, the stored value is the uploaded file's name.
            Value.Value = ((FileUpload)sender).DocumentInfo.FileName;
            SetVariableValue(Value.Value);
        }

        private void VariablePanelControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            var dropDown = (ListControl)sender;
            // SelectedValue returns an empty string when nothing is selected.
            Value.Value = dropDown.SelectedValue;
            SetVariableValue(Value.Value);
        }

        private void VariablePanelControl_TextChanged(object sender, EventArgs e)
        {
            var textBox = (TextBox)sender;
            Value.Value = textBox.Text;
            SetVariableValue(Value.Value);
        }
    }
}

/*
 * Builds the one input control that edits a variable's answer, and writes each edit back through
 * the display context's item provider. DataBind gets an editable or read-only control from the
 * factory, applies the size overrides, wraps date inputs in a sized div and hooks the control's
 * change event. Each handler copies the new value into Value and calls SetVariableValue, which
 * saves only when every validator passes.
 */
using System;
using System.Linq;
using System.Web.Security.AntiXss;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using CymeVik.Business.Documents;
using CymeVik.Business.Variables;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Utils;
using CymeVik.Web.UI.Variables;
using DropDownList = CymeVik.Web.UI.Controls.Input.Generic.DropDownList;
using CheckBox = System.Web.UI.WebControls.CheckBox;
using TextBox = System.Web.UI.WebControls.TextBox;
using VariableValue = CymeVik.Web.UI.Variables.VariableValue;

namespace CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore
{
	using FileUpload = CymeVik.Web.UI.Controls.Input.Generic.FileUpload;

	public class AnswerControl : VariablePanelItemBase, INamingContainer
	{
		/// <summary>
		/// Optional overrides from the longer constructor; when null, the variable's width, the
		/// control's height and the text box mode stay as they are.
		/// </summary>
		private string WidthOverride { get; set; }
		private string HeightOverride { get; set; }
		private bool? IsMultiline { get; set; }
		private WebControl _webControl;
		public WebControl WebControl { get { return _webControl; } }

		public string VariableControlId
		{
			// Joins the control's UniqueID and the variable id, e.g. a UniqueID of p1 and variable
			// 42 give "p1:42".
			get { return UniqueID + ":" + VariablePanelContext.Variable.VariableId; }
		}

		public VariableValue Value { get; private set; }

		public AnswerControl(IVariablePanelContext item, VariableValue value)
			: base(item)
		{
			Value = value;
		}

		public AnswerControl(IVariablePanelContext item, VariableValue value, string widthOverride, string heightOverride, bool? isMultiline)
			: base(item)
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
				EnsureChildControls();
				// A variable marked as not collected counts as valid whatever its validators say;
				// otherwise every validator under this control must pass, and having none counts
				// as valid.
				if (DisplayContext.ItemProvider.IsVariableNotCollected(VariablePanelContext.VariableId))
					return true;
				return this.FindAllControls<BaseValidator>().All(v => this.IsValidatorValid(v));
			}
		}

		private string AnswerControlWidth
		{
			get
			{
				// A percentage override is returned unchanged and skips the resolution adjustment;
				// a pixel override, or the variable's AnswerWidth (200 becomes "200px"), is
				// adjusted for the screen resolution.
				if (!string.IsNullOrEmpty(WidthOverride) && WidthOverride.Contains("%"))
					return WidthOverride;
				var width = !string.IsNullOrEmpty(WidthOverride) ?
					WidthOverride : VariablePanelContext.AnswerWidth + "px";
				return DataEntryPanelUtils.GetCorrectWidthForResolution(width);
			}
		}

		public override void DataBind()
		{
			base.DataBind();
			// Clearing first lets DataBind run again without leaving the previous control in the
			// tree.
			Controls.Clear();

			var variable = VariablePanelContext.Variable;

			if (ReadOnly)
				_webControl = VariablePanelControlFactory.CreateReadOnlyControl(variable, Value);
			else
			{
				var result = VariablePanelControlFactory.CreateControl(variable, Value, DisplayContext.RenderMode);
				_webControl = result.Control;
				// A default that the factory filled in is saved at once, through the same
				// validated path as a user edit.
				if (result.DidSetDefaultValue)
					SetVariableValue(result.DefaultValueSet);
			}

			if (!string.IsNullOrEmpty(HeightOverride))
				_webControl.Height = new Unit(HeightOverride);
			if (IsMultiline != null && _webControl as TextBox != null)
				(_webControl as TextBox).TextMode = IsMultiline.Value ? TextBoxMode.MultiLine : TextBoxMode.SingleLine;

			AddValueChangedHandler();

			_webControl.Attributes["variableId"] = variable.VariableId.ToString();

			var width = AnswerControlWidth;
			if (VariablePanelContext.Variable.VariableType == VariableType.Date && DisplayContext.RenderMode == DataEntryPanelRenderMode.Normal)
			{
				//Whenever there's a date with its calendar, we need to modify the width
				//so that the calendar fits perfectly, we need to put some important divs in there
				//(table wont cut it)
				string controlWidth;
				string wrapperWidth;
				if (width.Contains("%"))
				{
					controlWidth = width;
					wrapperWidth = width;
				}
				else
				{
					// The adjusted pixel width must parse as an integer: "200px" gives a 175px
					// input in a 200px wrapper, while "20px" gives a 0px input in a 25px wrapper,
					// the width of the icon.
					var widthInt = width.Replace("px", "").ChangeType<int>();
					var insideWidth = widthInt - 25; //25 is the width of the calendar icon
					controlWidth = insideWidth <= 0 ? "0px" : insideWidth + "px";
					wrapperWidth = (widthInt > 25 ? widthInt : 25) + "px"; //make sure the wrapper is not less than the calendar
				}
				_webControl.Width = new Unit(controlWidth);
				var wrapperDiv = new HtmlGenericControl();
				wrapperDiv.Attributes["class"] = "DateWrapper";
				wrapperDiv.Style[HtmlTextWriterStyle.Width] = AntiXssEncoder.HtmlEncode(wrapperWidth, false);
				wrapperDiv.Controls.Add(_webControl);
				Controls.Add(wrapperDiv);
			}
			else
			{
				_webControl.Width = new Unit(width);
				Controls.Add(_webControl);
			}
		}

		/// <summary>
		/// The empty overrides drop this control's own outer tag, so only the input or its date
		/// wrapper reaches the markup.
		/// </summary>
		public override void RenderBeginTag(HtmlTextWriter writer)
		{
			//do nothing
		}

		public override void RenderEndTag(HtmlTextWriter writer)
		{
			//do nothing
		}

		private void AddValueChangedHandler()
		{
			// The tests run in order, so the project's DropDownList matches before the framework
			// one and before the general ListControl case; all three share a handler that casts
			// the sender to ListControl. A control of any other type gets no handler.
			if (WebControl as TextBox != null)
				((TextBox)WebControl).TextChanged += VariablePanelControl_TextChanged;
			else if (WebControl as DropDownList != null)
				((DropDownList)WebControl).SelectedIndexChanged += VariablePanelControl_SelectedIndexChanged;
            else if (WebControl as System.Web.UI.WebControls.DropDownList != null)
                ((System.Web.UI.WebControls.DropDownList)WebControl).SelectedIndexChanged += VariablePanelControl_SelectedIndexChanged;
            else if (WebControl as ListControl != null)
				((ListControl)WebControl).SelectedIndexChanged += VariablePanelControl_SelectedIndexChanged;
			else if (WebControl as CheckBox != null)
				((CheckBox)WebControl).CheckedChanged += VariablePanelControl_CheckedChanged;
			else if (WebControl as FileUpload != null)
			{
				((FileUpload)WebControl).FileUploaded += VariablePanelControl_FileUploaded;
				((FileUpload)WebControl).Delete += VariablePanelControl_FileUpload_Delete;
			}
		}

		private void SetVariableValue(string value)
		{
			// When validation fails nothing is saved, except that a failing RequiredFieldValidator
			// clears the stored value to null; other failures leave the stored value as it was.
			if (!IsValid)
			{
				foreach (var validator in this.FindAllControls<BaseValidator>().Where(v => !v.IsValid).ToList())
					if (validator is RequiredFieldValidator)
					{
						DisplayContext.ItemProvider.SetVariableValue(VariablePanelContext.VariableId, null);
						break;
					}
				return;
			}
			// For a file upload the value argument is ignored: the control's DocumentInfo is
			// stamped with this variable id and saved, also on delete, where null is passed.
			if (WebControl as FileUpload != null)
			{
				var documentInfo = ((FileUpload)WebControl).DocumentInfo;
				documentInfo.VariableId = VariablePanelContext.VariableId;
				DisplayContext.ItemProvider.SetVariableDocumentValue(documentInfo);
			}
			else
				DisplayContext.ItemProvider.SetVariableValue(VariablePanelContext.VariableId, value);
		}

		private void VariablePanelControl_CheckedChanged(object sender, EventArgs e)
		{
			var control = (CheckBox)sender;
			// A checkbox is stored as "1" when checked and "0" otherwise; Value changes even when
			// validation then blocks the save.
			Value.Value = control.Checked ? "1" : "0";
			SetVariableValue(Value.Value);
		}

		private void VariablePanelControl_FileUpload_Delete(object sender, EventArgs e)
		{
			SetVariableValue(null);
		}

		private void VariablePanelControl_FileUploaded(object sender, EventArgs e)
		{
			Value.Value = (((FileUpload)sender).DocumentInfo).FileName;
			SetVariableValue(Value.Value);
		}

		private void VariablePanelControl_SelectedIndexChanged(object sender, EventArgs e)
		{
			var control = (ListControl)sender;
			Value.Value = control.SelectedValue;
			SetVariableValue(Value.Value);
		}

		private void VariablePanelControl_TextChanged(object sender, EventArgs e)
		{
			var control = (TextBox)sender;
			Value.Value = control.Text;
			SetVariableValue(Value.Value);
		}
	}
}

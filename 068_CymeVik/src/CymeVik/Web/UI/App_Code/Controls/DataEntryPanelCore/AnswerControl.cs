/*
 * Builds the one input control for a single variable in a data entry panel and keeps the stored
 * answer in step with it. DataBind asks VariablePanelControlFactory for a read-only or editable
 * control, applies the height, multiline and width settings, wraps date inputs in a sized div, and
 * hooks the control's change event. On postback each change handler copies the control's new
 * content into Value and passes it to SetVariableValue. SetVariableValue checks the validators
 * under this control and then writes to DisplayContext.ItemProvider as a plain value, as a
 * document, or as a cleared value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using CymeVik.Business;
using CymeVik.Business.Collections;
using CymeVik.Business.Variables;
using CymeVik.Business.Variables.ValueProcessor;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Value;
using CymeVik.Web.UI.Extensions;
using CymeVik.Web.UI.Utils;
using CymeVik.Web.UI.Variables;

using DropDownList = System.Web.UI.WebControls.DropDownList;
using FileUpload = CymeVik.Web.UI.Controls.Input.Generic.FileUpload;
using GenericDropDownList = CymeVik.Web.UI.Controls.Input.Generic.DropDownList;

namespace CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore
{
	/// <summary>
	/// Being a naming container, this control prefixes its children's IDs with its own UniqueID.
	/// </summary>
	public class AnswerControl : VariablePanelItemBase, INamingContainer
	{
		/// <summary>
		/// Holds the control created by the latest DataBind; it stays null until DataBind has run.
		/// </summary>
		private WebControl _webControl;

		public bool IsValid
		{
			get
			{
				// Child controls are ensured first so the validator search below has a built tree
				// to walk.
				EnsureChildControls();

				// A variable marked as not collected counts as valid whatever its validators say.
				if (DisplayContext.ItemProvider.IsVariableNotCollected(VariablePanelContext.VariableId))
				{
					return true;
				}

				IList<BaseValidator> validators = ControlUtils.FindAllControls<BaseValidator>(this);
				// With no validators found, All returns true, so the answer counts as valid.
				return validators.All(v => ControlUtils.IsValidatorValid(this, v));
			}
		}

		public VariableValue Value { get; private set; }

		public string VariableControlId
		{
			get
			{
				// For example, UniqueID "panel$ctl01" and variable 42 give "panel$ctl01:42".
				return this.UniqueID + ":" + VariablePanelContext.Variable.VariableId;
			}
		}

		public WebControl WebControl
		{
			get { return _webControl; }
		}
		/// <summary>
		/// A width override containing "%" is returned untouched. Any other override, or the
		/// context's AnswerWidth with "px" added (200 becomes "200px"), is passed through
		/// GetCorrectWidthForResolution.
		/// </summary>
		private string AnswerControlWidth
		{
			get
			{
				string width;

				if (!String.IsNullOrEmpty(WidthOverride))
				{
					if (WidthOverride.Contains("%"))
					{
						return WidthOverride;
					}

					width = WidthOverride;
				}
				else
				{
					width = VariablePanelContext.AnswerWidth + "px";
				}

				return DataEntryPanelUtils.GetCorrectWidthForResolution(width);
			}
		}

		/// <summary>
		/// The three overrides below stay null unless the five-argument constructor is used, and
		/// null or empty means the factory's setting is kept.
		/// </summary>
		private string HeightOverride { get; set; }

		private bool? IsMultiline { get; set; }

		private string WidthOverride { get; set; }

		public AnswerControl(IVariablePanelContext item, VariableValue value)
			: base(item)
		{
			Value = value;
		}

		public AnswerControl(IVariablePanelContext item, VariableValue value, string widthOverride, string heightOverride, bool? isMultiline)
			: this(item, value)
		{
			WidthOverride = widthOverride;
			HeightOverride = heightOverride;
			IsMultiline = isMultiline;
		}

		public override void DataBind()
		{
			base.DataBind();

			// Clearing first keeps a repeated DataBind from stacking a second control next to the
			// old one.
			Controls.Clear();

			IVariableExt variable = VariablePanelContext.Variable;

			if (ReadOnly)
			{
				_webControl = VariablePanelControlFactory.CreateReadOnlyControl(variable, Value);
			}
			else
			{
				var res = VariablePanelControlFactory.CreateControl(variable, Value, DisplayContext.RenderMode);
				_webControl = res.Control;
				// When the factory applied a default value, it is pushed to the item provider at
				// once so the stored value matches what is shown.
				if (res.DidSetDefaultValue)
				{
					SetVariableValue(res.DefaultValueSet);
				}
			}

			if (!String.IsNullOrEmpty(HeightOverride))
			{
				_webControl.Height = new Unit(HeightOverride);
			}

			// A null IsMultiline leaves the factory's TextMode alone, and the setting is ignored
			// for controls other than TextBox.
			if (IsMultiline != null && _webControl is TextBox)
			{
				TextBox textBox = _webControl as TextBox;
				textBox.TextMode = IsMultiline.Value ? TextBoxMode.MultiLine : TextBoxMode.SingleLine;
			}

			AddValueChangedHandler();

			// The variable id is exposed as a markup attribute on the rendered control.
			_webControl.Attributes["variableId"] = variable.VariableId.ToString();

			string width = AnswerControlWidth;

			// Only date variables in Normal render mode get the wrapper div with a narrower box.
			// Every other case takes the plain width branch.
			if (VariablePanelContext.Variable.VariableType == VariableType.Date &&
				 DisplayContext.RenderMode == DataEntryPanelRenderMode.Normal)
			{
				string dateBoxWidth;
				string wrapDivWidth;

				if (width.Contains("%"))
				{
					// We cannot do math calculations with percentage values
					dateBoxWidth = width;
					wrapDivWidth = width;
				}
				else
				{
					// We ahve to account for the date picker control - make sure
					// we don't make the date box bigger than its parent

					int root = TypeConvert.ChangeType<int>(width.Replace("px", ""));
					// The box is 25px narrower than the wrapper. "200px" gives a 175px box in a
					// 200px wrapper, and "20px" gives a 0px box in a 25px wrapper.
					int dateBoxWidthVal = root - 25;

					dateBoxWidth = dateBoxWidthVal <= 0 ? "0px" : dateBoxWidthVal + "px";
					wrapDivWidth = root > 25 ? root + "px" : 25 + "px";
				}

				_webControl.Width = new Unit(dateBoxWidth);

				var wrap = new HtmlGenericControl();
				wrap.Attributes["class"] = "DateWrapper";
				wrap.Style[HtmlTextWriterStyle.Width] = wrapDivWidth;
				wrap.Controls.Add(_webControl);

				Controls.Add(wrap);
			}
			else
			{
				_webControl.Width = new Unit(width);
				Controls.Add(_webControl);
			}
		}

		/// <summary>
		/// The empty tag overrides mean no outer element of this control is written, only its child
		/// markup.
		/// </summary>
		public override void RenderBeginTag(System.Web.UI.HtmlTextWriter writer) { }
		public override void RenderEndTag(System.Web.UI.HtmlTextWriter writer) { }

		/// <summary>
		/// The first matching branch wins, so the two dropdown types are caught before the general
		/// ListControl. A control of any other type gets no handler.
		/// </summary>
		private void AddValueChangedHandler()
		{
			if (WebControl is TextBox)
			{
				(WebControl as TextBox).TextChanged += VariablePanelControl_TextChanged;
			}
			else if (WebControl is GenericDropDownList)
			{
				(WebControl as GenericDropDownList).SelectedIndexChanged += VariablePanelControl_SelectedIndexChanged;
			}
			else if (WebControl is DropDownList)
			{
				(WebControl as DropDownList).SelectedIndexChanged += VariablePanelControl_SelectedIndexChanged;
			}
			else if (WebControl is ListControl)
			{
				(WebControl as ListControl).SelectedIndexChanged += VariablePanelControl_SelectedIndexChanged;
			}
			else if (WebControl is CheckBox)
			{
				(WebControl as CheckBox).CheckedChanged += VariablePanelControl_CheckedChanged;
			}
			else if (WebControl is FileUpload)
			{
				(WebControl as FileUpload).FileUploaded += VariablePanelControl_FileUploaded;
				(WebControl as FileUpload).Delete += VariablePanelControl_FileUpload_Delete;
			}
		}

		/// <summary>
		/// Has three outcomes: clear the stored value on a failed required check, store the
		/// upload's document, or store the given string.
		/// </summary>
		private void SetVariableValue(string value)
		{
			if (!IsValid)
			{
				// The validators are not valid, so we will only ignore the required field validators: If any other validators
				// are invalid, we consider the proposed value invalid.

				IList<BaseValidator> validators = ControlUtils.FindAllControls<BaseValidator>(this);
				// The stored value is set to null only if a RequiredFieldValidator failed. A
				// failure of any other validator leaves the stored value unchanged, and break
				// stops after the first match.
				List<BaseValidator> invalidControls = validators.Where(v => !v.IsValid).ToList();

				foreach (BaseValidator validator in invalidControls)
				{
					if (validator is RequiredFieldValidator)
					{
						DisplayContext.ItemProvider.SetVariableValue(VariablePanelContext.VariableId, null);
						break;
					}
				}
			}
			else if (WebControl is FileUpload)
			{
				// The string argument is not used here; the upload's DocumentInfo is stamped with
				// this variable's id and stored as a document.
				FileUpload fileUpload = (FileUpload)WebControl;
				BinaryDocumentInfo docInfo = fileUpload.DocumentInfo;
				docInfo.VariableId = VariablePanelContext.VariableId;
				DisplayContext.ItemProvider.SetVariableDocumentValue(docInfo);
			}
			else
			{
				DisplayContext.ItemProvider.SetVariableValue(VariablePanelContext.VariableId, value);
			}
		}

		private void VariablePanelControl_CheckedChanged(object sender, EventArgs e)
		{
			CheckBox chk = (CheckBox)sender;
			// A checkbox answer is stored as "1" when checked and "0" when unchecked.
			Value.Value = chk.Checked ? "1" : "0";

			SetVariableValue(Value.Value);
		}

		private void VariablePanelControl_FileUpload_Delete(object sender, EventArgs e)
		{
			// Null is passed, but when the validators pass, SetVariableValue takes its FileUpload
			// branch and sends the control's current DocumentInfo.
			SetVariableValue(null);
		}

		private void VariablePanelControl_FileUploaded(object sender, EventArgs e)
		{
			// Value records the uploaded file's name.
			Value.Value = ((FileUpload)sender).DocumentInfo.FileName;
			SetVariableValue(Value.Value);
		}

		private void VariablePanelControl_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The sender is read through the ListControl base type, whichever dropdown or list
			// raised the event.
			ListControl ddl = (ListControl)sender;
			Value.Value = ddl.SelectedValue;
			SetVariableValue(Value.Value);
		}

		private void VariablePanelControl_TextChanged(object sender, EventArgs e)
		{
			TextBox txt = (TextBox)sender;
			Value.Value = txt.Text;
			SetVariableValue(Value.Value);
		}
	}
}

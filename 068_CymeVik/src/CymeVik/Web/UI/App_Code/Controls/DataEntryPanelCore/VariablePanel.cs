/*
 * Renders one variable as a div holding its number, required marker, prompt and answer, laid out
 * by the variable's effective layout template. DataBind first builds the CSS classes and then
 * takes one of three paths. User-defined templates hand off to a UserDefinedVariablePanelLayout,
 * headings show the prompt with a hidden answer, and every other template builds two containers
 * whose widths come from GetDecoratorWidth. A static counter shared by all instances gives each
 * panel its Even or Odd class, and VariableGroupPanel resets it per group. After a postback,
 * Render adds an error class when the answer is invalid.
 */
namespace CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore
{
	using System;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using Business.Variables;
	using Business.Variables.ValueProcessor;
	using Common.Core.Applications;
	using Common.Core.Enums;
	using Common.Core.Utils;
	using Web.UI.Variables;

	public class VariablePanel : VariablePanelItemBase
	{
		/// <summary>
		/// Static, so every VariablePanel draws from the same value; the number each panel takes
		/// fixes its Even/Odd class.
		/// </summary>
		private static int _nextPanelNumber;
		private readonly int _panelNumber;

		public static int NextPanelNumber
		{
			get { return _nextPanelNumber; }
			set { _nextPanelNumber = value; }
		}

		public VariablePanel(DataEntryPanelDisplayContext displayContext, VariablePanelVariable variablePanelContext, bool readOnly)
			: base(displayContext, variablePanelContext, readOnly)
		{
			// Takes the current value and then increments it: starting from 0, panels get 0, 1, 2
			// and the classes Even, Odd, Even.
			_panelNumber = _nextPanelNumber++;
		}

		/// <summary>
		/// Set by DataBind for heading and standard layouts; it stays null for user-defined
		/// layouts, which Render checks before testing validity.
		/// </summary>
		private AnswerPanel AnswerPanel { get; set; }

		public override void DataBind()
		{
			base.DataBind();

			CssClass = "VariablePanel " + VariablePanelContext.Variable.CssClass;

			// CSS classes must not contain any spaces
			string variableType = VariablePanelContext.Variable.VariableType.Description;
			// For example, a description 'A (B) C' becomes the class 'ABC'.
			variableType = variableType.Replace(" ", "");
			variableType = variableType.Replace("(", "");
			variableType = variableType.Replace(")", "");
			CssClass = CssClass + " " + variableType;

			CssClass = CssClass + " " + (_panelNumber % 2 == 0 ? "Even" : "Odd");
			Attributes["code"] = VariablePanelContext.Variable.Code;
			Attributes["style"] = "page-break-inside: avoid;";

			IVariableExt variable = VariablePanelContext.Variable;
			LayoutTemplateType template = VariablePanelContext.GetEffectiveLayoutTemplateType();
			// Null when the context hides numbering, which leaves the number out of headings and
			// decorators.
			int? sequenceNumber = VariablePanelContext.DisplaySequenceNumber ? VariablePanelContext.SequenceNumber : (int?) null;

			// User-defined templates add their own layout and skip the containers; Render then
			// writes only the contents, without this div.
			if (template == LayoutTemplateType.UserDefined)
			{
				Controls.Add(CreateUserDefinedVariablePanelLayout(variable));
				return;
			}

			if (template == LayoutTemplateType.Heading)
			{
				Panel headingPanel = new Panel();
				headingPanel.CssClass = "Heading " + VariablePanelContext.Variable.CssClass;
				string prompt = StringUtils.ReplaceCarriageReturnsWithBr(VariablePanelContext.Variable.DataEntryPrompt);
				string promptText = prompt;
				if (sequenceNumber != null)
					promptText = sequenceNumber + " " + promptText;
				headingPanel.Controls.Add(new LiteralControl(promptText));

				Panel answerDiv = new Panel();
				// The answer panel is still created and bound, only hidden, so AnswerPanel is set
				// and Render can check its validity.
				answerDiv.Style[HtmlTextWriterStyle.Display] = "none";
				AnswerPanel = new AnswerPanel(this);
				AnswerPanel.DataBind();
				answerDiv.Controls.Add(AnswerPanel);

				headingPanel.Controls.Add(answerDiv);
				Controls.Add(headingPanel);
				return;
			}

			int? indentLevel = variable.IndentLevel;
			// WarnIfNoData counts as required both for the Required class and for the asterisk.
			bool isRequired = variable.RequiredType == RequiredType.Required || variable.RequiredType == RequiredType.WarnIfNoData;
			if (isRequired)
				CssClass += " Required";

			string requiredValue = VariablePanelContext.DisplayRequiredFieldIndicator && isRequired ? "*" : "";

			Panel firstContainer = new Panel();
			Panel secondContainer = new Panel();
			firstContainer.CssClass = "VariablePanelFirstContainer";
			secondContainer.CssClass = "VariablePanelSecondContainer";

			if (VariablePanelContext.LeftColumnWidth != null)
				firstContainer.Style["min-width"] = VariablePanelContext.LeftColumnWidth + "px";

			if (VariablePanelContext.RightColumnWidth != null)
				secondContainer.Style["min-width"] = VariablePanelContext.RightColumnWidth + "px";

			// The IfYes/IfNo label is built with the original indent, and then the indent grows by
			// 3 so the decorators and prompt sit under it: null becomes 3 and 2 becomes 5.
			if (template == LayoutTemplateType.IfYesNo || template == LayoutTemplateType.IfNoYes)
			{
				Controls.Add(CreateIfYesNoPanel(indentLevel));
				indentLevel = indentLevel == null ? 3 : indentLevel + 3;
			}

			// Returns the decorator width; for example, indent 5 with numbers shown gives 5*20 +
			// 15 + 30 = 145 pixels.
			int leftPanelWidth = AddVariableDecorators(firstContainer.Controls, indentLevel, VariablePanelContext.DisplayRequiredFieldIndicator, requiredValue, VariablePanelContext.VariableGroup.DisplayVariableNumbers, sequenceNumber);
			PromptPanel leftPanel = new PromptPanel(this);
			AnswerPanel = new AnswerPanel(this);

			WebControl lhPanel = leftPanel;
			WebControl rhPanel = AnswerPanel;

			// For horizontal radio buttons, make the left panel the closest fit in width, and the right panel the remainder
			if (template == LayoutTemplateType.HorizontalRadioButtons)
			{
				lhPanel = AnswerPanel;
				if (VariablePanelContext.LeftColumnWidth != null)
				{
					// See if there's room for the right panel; if there is, fiddle the widths so the right panel will fit
					int answerPanelWidth = VariablePanelContext.LeftColumnWidth.Value - leftPanelWidth;
					int minAnswerPanelWidth = DataEntryPanelUtils.GetCorrectWidthForResolution(VariablePanelContext.AnswerWidth);
					if (answerPanelWidth >= minAnswerPanelWidth)
						AnswerPanel.Style["max-width"] = answerPanelWidth + "px";
				}
				rhPanel = leftPanel;
			}

			// Only the prompt gets the indent-based width adjustment, and only while it sits in
			// the left container; for horizontal radio buttons it has moved right and gets none.
			if (leftPanel == lhPanel && indentLevel != null)
				leftPanel.WidthAdjustment = indentLevel.Value * 20;
			leftPanel.DataBind();
			AnswerPanel.DataBind();

			if (template == LayoutTemplateType.VerticalRadioButtons)
			{
				CssClass = CssClass + " Vertical";
				// Vertical radio buttons push the right-hand panel over by the decorator width so
				// it lines up past the number and indent columns.
				rhPanel.Style[HtmlTextWriterStyle.MarginLeft] = leftPanelWidth + "px";
			}

			firstContainer.Controls.Add(lhPanel);
			secondContainer.Controls.Add(rhPanel);

			Controls.Add(firstContainer);
			Controls.Add(secondContainer);

			// Clears floats inside the first container, inside the right-hand panel itself, and
			// after both containers.
			DataEntryPanelUtils.AddClearFloatsDiv(firstContainer.Controls);
			DataEntryPanelUtils.AddClearFloatsDiv(rhPanel.Controls);
			DataEntryPanelUtils.AddClearFloatsDiv(Controls);
		}

		private Panel CreateIfYesNoPanel(int? indentLevel)
		{
			// Receives the indent before DataBind adds 3, so the label lines up with the unshifted
			// decorator columns.
			int decoratorWidth = GetDecoratorWidth(indentLevel, VariablePanelContext.VariableGroup.DisplayVariableNumbers);

			LayoutTemplateType template = VariablePanelContext.GetEffectiveLayoutTemplateType();
			string yesNo = ResourceContext.ResourceProvider.GetText(ResourceType.Word, "IfYes");
			if (template == LayoutTemplateType.IfNoYes)
				yesNo = ResourceContext.ResourceProvider.GetText(ResourceType.Word, "IfNo");

			Panel panel = new Panel();
			panel.Controls.Add(new LiteralControl(yesNo));

			panel.CssClass = "IfYesNoPanel";
			panel.Style["margin-left"] = decoratorWidth + "px";
			panel.Style["min-width"] = 40 + "px";
			return panel;
		}

		protected override void Render(HtmlTextWriter writer)
		{
			// add error class to variable panel
			if (!DisplayContext.Preview && Page.IsPostBack && DisplayContext.ItemProvider.HasDataForVariableGroup(VariablePanelContext.VariableGroup.VariableGroupId))
			{
				if (AnswerPanel != null && !AnswerPanel.AnswerControl.IsValid)
					CssClass = CssClass + " VariableValidationError";
			}

			LayoutTemplateType template = VariablePanelContext.GetEffectiveLayoutTemplateType();
			if (template != LayoutTemplateType.UserDefined)
			{
				base.RenderBeginTag(writer);
				base.RenderContents(writer);
				base.RenderEndTag(writer);
				return;
			}

			// User-defined layouts write their content without this control's own div, so its CSS
			// classes and attributes do not reach the page.
			base.RenderContents(writer);
		}

		private static int AddVariableDecorators(ControlCollection controls, int? indentLevel, bool displayRequiredFieldIndicator, string requiredValue, bool displayNumber, int? sequenceNumber)
		{
			Panel indentPanel = new Panel();
			indentPanel.CssClass = "IndentPanel";
			if (indentLevel != null)
				indentPanel.CssClass += " IndentLevel" + indentLevel.Value;
			controls.Add(indentPanel);

			Panel requiredPanel = new Panel();
			requiredPanel.CssClass = "RequiredPanel";
			if (!displayRequiredFieldIndicator)
				requiredPanel.Width = 0;
			requiredPanel.Controls.Add(new LiteralControl(requiredValue));
			controls.Add(requiredPanel);

			if (displayNumber)
			{
				Panel numberPanel = new Panel();
				numberPanel.CssClass = "NumberPanel";
				if (sequenceNumber != null)
					numberPanel.Controls.Add(new LiteralControl(sequenceNumber + "."));
				controls.Add(numberPanel);
			}
			return GetDecoratorWidth(indentLevel, displayNumber);
		}

		/// <summary>
		/// Indent at 20 pixels per level, a fixed 15, and 30 more when numbers are shown; for
		/// example, a null indent without numbers gives 15.
		/// </summary>
		public static int GetDecoratorWidth(int? indentLevel, bool displayNumber)
		{
			int numberWidth = displayNumber ? 30 : 0;
			indentLevel = indentLevel == null ? 0 : indentLevel.Value;
			int indentWidth = indentLevel.Value * 20;
			int result = indentWidth + 15 + numberWidth;
			return result;
		}

		private Control CreateUserDefinedVariablePanelLayout(IVariableExt variable)
		{
			string value = DisplayContext.ItemProvider.GetVariableValue(variable.VariableId, variable.VariableType);

			// The document id is looked up only for Document variables; every other type passes
			// null alongside the value.
			int? documentId = variable.VariableType == VariableType.Document
				? DisplayContext.ItemProvider.GetDocumentId(variable.VariableId)
				: null;

			VariableValue v = new VariableValue(value, documentId);
			UserDefinedVariablePanelLayout userDefinedVariablePanelLayout = new UserDefinedVariablePanelLayout(DisplayContext, VariablePanelContext, v, ReadOnly);
			userDefinedVariablePanelLayout.DataBind();

			return userDefinedVariablePanelLayout;
		}
	}
}

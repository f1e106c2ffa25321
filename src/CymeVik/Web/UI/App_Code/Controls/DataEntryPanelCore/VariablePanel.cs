/*
 * Builds the HTML div for one variable in a data entry panel. DataBind picks a layout from the
 * variable's effective layout template type. UserDefined hands the work to a
 * UserDefinedVariablePanelLayout filled with the stored value. Heading shows the prompt with a
 * hidden answer row. Every other type builds two containers: decorators and prompt in one, the
 * answer in the other, swapped for ReverseHorizontal. DataBind must run before Render, which reads
 * the AnswerPanel it creates, adds a validation error class on postbacks, and drops the outer div
 * for user-defined layouts. A static counter numbers panels in the order they are built, which
 * gives the alternating Even/Odd classes.
 */
using System;
using System.Diagnostics;
using System.Web.UI;
using System.Web.UI.WebControls;

using CymeVik.Business.Variables;
using CymeVik.Business.Variables.ValueProcessor;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Variables;
using LayoutTemplateType = CymeVik.Business.Variables.LayoutTemplateType;
using VariableValue = CymeVik.Web.UI.Variables.VariableValue;

namespace CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore
{
    [DebuggerDisplay("{VariablePanelContext.Variable.DataEntryPrompt}")]
    public class VariablePanel : VariablePanelItemBase
    {
        /// <summary>
        /// Static, so all VariablePanel instances in the application domain share it; nothing in
        /// this class ever resets it.
        /// </summary>
        private static int _nextPanelNumber;
        private readonly int _panelNumber;

        /// <summary>
        /// Readable and writable from outside, so the counter that drives the Even/Odd classes can
        /// be read or set between panels.
        /// </summary>
        public static int NextPanelNumber
        {
            get { return _nextPanelNumber; }
            set { _nextPanelNumber = value; }
        }

        public VariablePanel(DataEntryPanelDisplayContext displayContext, VariablePanelVariable variablePanelContext, bool readOnly)
            : base(displayContext, variablePanelContext, readOnly)
        {
            // Takes the current value and then increments it: a panel built while the counter is 4
            // gets number 4 and class "Even", and the next one gets 5 and "Odd".
            _panelNumber = _nextPanelNumber++;
        }

        /// <summary>
        /// Assigned only in the Heading and default branches of DataBind, so it stays null for
        /// UserDefined layouts; Render checks for that.
        /// </summary>
        private AnswerPanel AnswerPanel { get; set; }

        public override void DataBind()
        {
            //This calls ensure child controls so don't do anything besides add controls that need to be created first
            //  --- is child controls are added after this then there data bind method won't be called
            //
            //  use the Page-Related Tasks guidelines for DataBind http://msdn2.microsoft.com/en-us/library/aa479490.aspx
            base.DataBind();

            // Assigning rather than appending starts the class list over, so classes from an
            // earlier DataBind call are not carried forward.
            CssClass = @"VariablePanel " + VariablePanelContext.Variable.CssClass;
            string variableTypeDescription = VariablePanelContext.Variable.VariableType.Description;

            // Css Class names cannot have parantheses or spaces, replacs with nothing
            variableTypeDescription = variableTypeDescription.Replace(" ", "");
            // For example, a description of "Yes No (List)" becomes the class "YesNoList".
            variableTypeDescription = variableTypeDescription.Replace("(", "");
            variableTypeDescription = variableTypeDescription.Replace(")", "");

            CssClass = CssClass + " " + variableTypeDescription;
            // Parity comes from the creation-order number, not from the variable's position in its
            // group.
            CssClass = CssClass + " " + (_panelNumber % 2 == 0 ? "Even" : "Odd");

            // Force this to base to DataEntryPanel, so that the log id div is on the same page
            Attributes["style"] = "page-break-inside: avoid;";

            var variable = VariablePanelContext.Variable;
            var layoutTemplateType = VariablePanelContext.GetEffectiveLayoutTemplateType();

            // A null value suppresses the number both in the heading text and in the number panel
            // that AddVariableDecorators builds.
            var sequenceNumber = VariablePanelContext.DisplaySequenceNumber ? (int?)VariablePanelContext.SequenceNumber : null;
            if (layoutTemplateType == LayoutTemplateType.UserDefined)
            {
                Controls.Add(CreateUserDefinedVariablePanelLayout(variable));
            }
            else if (layoutTemplateType == LayoutTemplateType.Heading)
            {
                //heading - prompt in the first row and indicator container in the 2nd row
                var firstRow = new Panel();
                firstRow.CssClass = "Heading " + VariablePanelContext.Variable.CssClass ;
                // With sequence number 3, the heading text becomes "3 " followed by the prompt,
                // whose carriage returns are now line breaks.
                string prompt = VariablePanelContext.Variable.DataEntryPrompt.ReplaceCarriageReturnsWithBr();
                if (sequenceNumber != null)
                {
                    prompt = sequenceNumber + " " + prompt;
                }
                firstRow.Controls.Add(new LiteralControl(prompt));

                var secondRow = new Panel();
                // The answer row is hidden with inline display:none, yet it is still created,
                // data-bound and added, so the answer control stays in the control tree.
                secondRow.Style[HtmlTextWriterStyle.Display] = @"none";
                AnswerPanel = new AnswerPanel(this);
                AnswerPanel.DataBind();
                secondRow.Controls.Add(AnswerPanel);
                // The answer row is nested inside the heading panel rather than added next to it.
                firstRow.Controls.Add(secondRow);
                Controls.Add(firstRow);
            }
            else
            {
                var indentLevel = variable.IndentLevel;
                // Either required type counts; it adds the "Required" class whether or not the
                // asterisk is shown.
                bool required = variable.RequiredType == RequiredType.YesValueCanBeNull || variable.RequiredType == RequiredType.YesValueCanNotBeNull;
                if (required)
                {
                    CssClass = CssClass + " Required";
                }

                // An asterisk appears only when the indicator column is on and the variable is
                // required; otherwise an empty literal is still written.
                var requiredValue = VariablePanelContext.DisplayRequiredFieldIndicator && required ? "*" : "";

                var firstContainer = new Panel();
                var secondContainer = new Panel();
     
                firstContainer.CssClass = "VariablePanelFirstContainer";
                secondContainer.CssClass = "VariablePanelSecondContainer";
                if (VariablePanelContext.LeftColumnWidth != null)
                {
                    firstContainer.Style["min-width"] = VariablePanelContext.LeftColumnWidth + "px";
                }

                if (VariablePanelContext.RightColumnWidth != null)
                {
                    secondContainer.Style["min-width"] = VariablePanelContext.RightColumnWidth + "px";
                }

                // The returned pixel width is computed from the indent level and number flag, not
                // measured from the rendered controls.
                var decoratorWidth = AddVariableDecorators(
                    firstContainer.Controls,
                    indentLevel,
                    VariablePanelContext.DisplayRequiredFieldIndicator,
                    requiredValue,
                    VariablePanelContext.VariableGroup.DisplayVariableNumbers,
                    sequenceNumber);
                var prompt = new PromptPanel(this);
                AnswerPanel = new AnswerPanel(this);

                WebControl firstTemp = prompt;
                WebControl secondTemp = AnswerPanel;

                //if the answer is supposed to go on the left then then swap the right and left controls
                if (layoutTemplateType == LayoutTemplateType.ReverseHorizontal)
                {
                    firstTemp = AnswerPanel;
                    if (VariablePanelContext.LeftColumnWidth != null)
                    {
                        // Example: a left column of 300 px with decorators of 50 px leaves 250;
                        // with an AnswerWidth of 200 the answer is capped at max-width 250px, but
                        // with 260 no cap is set.
                        var widthRemainingForLeftSide = VariablePanelContext.LeftColumnWidth.Value - decoratorWidth;
                        if (widthRemainingForLeftSide >= VariablePanelContext.AnswerWidth)
                        {
                            AnswerPanel.Style["max-width"] = widthRemainingForLeftSide + "px";
                        }
                    }
                    secondTemp = prompt;
                }

                // Only a prompt that sits in the first container next to the decorators gets the
                // indent adjustment, for instance indent level 2 gives 2 × IndentPixels.
                if (ReferenceEquals(prompt, firstTemp) && indentLevel != null)
                {
                    prompt.WidthAdjustment = indentLevel.Value * DataEntryPanelConstants.IndentPixels;
                }

                // These controls join the tree after base.DataBind has run, so they are bound
                // explicitly here, after WidthAdjustment is set.
                prompt.DataBind();
                AnswerPanel.DataBind();

                if (layoutTemplateType == LayoutTemplateType.Vertical)
                {
                    CssClass = CssClass + " Vertical";
                    // Pushes the second item right by the decorator width so it starts past the
                    // indent, required and number columns.
                    secondTemp.Style[HtmlTextWriterStyle.MarginLeft] = decoratorWidth + "px";
                }

                firstContainer.Controls.Add(firstTemp);
                secondContainer.Controls.Add(secondTemp);

                Controls.Add(firstContainer);
                Controls.Add(secondContainer);

                DataEntryPanelUtils.AddClearFloatsDiv(firstContainer.Controls);
                // The clear-floats div goes into the second item itself, not into secondContainer.
                DataEntryPanelUtils.AddClearFloatsDiv(secondTemp.Controls);
                DataEntryPanelUtils.AddClearFloatsDiv(Controls);
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            //for printer friendly version do not render a record validatation css, it messes up the printer?
            if (!DisplayContext.Preview && Page.IsPostBack && DisplayContext.ItemProvider.HasDataForVariableGroup(VariablePanelContext.VariableGroup.VariableGroupId) && AnswerPanel != null && !AnswerPanel.AnswerControl.IsValid)
            {
                CssClass = CssClass + " VariableValidationError";
            }

            if (VariablePanelContext.GetEffectiveLayoutTemplateType() == LayoutTemplateType.UserDefined)
            {
                //If each panel must be wrapped in an outer div, then we need to render the begin and end div tags ourselves
                //As a result, we cannot use the PanelWithCssClass here
                //But instead use the Panel : WebControl as a base class 

                RenderContents(writer);
            }
            else
            {
                RenderBeginTag(writer);
                RenderContents(writer);
                RenderEndTag(writer);
            }
        }

        /// <summary>
        /// Always adds an indent panel and a required panel; the number panel is added only when
        /// displayNumber is true, and it holds "N." only when a sequence number is given.
        /// </summary>
        private static int AddVariableDecorators(ControlCollection controls, int? indentLevel, bool displayRequiredFieldIndicator, string requiredValue, bool displayNumber, int? sequenceNumber)
        {
            var indentPanel = new Panel();
            indentPanel.CssClass = "IndentPanel";
            if (indentLevel != null)
            {
                indentPanel.CssClass = indentPanel.CssClass + " IndentLevel" + indentLevel.Value;
            }
            controls.Add(indentPanel);

            var requiredPanel = new Panel();
            requiredPanel.CssClass = "RequiredPanel";

            //if the required column is not displayed, set it to a very small width, so the wrap tries to use this instead trying to maintin the other width assignments
            if (!displayRequiredFieldIndicator)
            {
                // Width 0 keeps the required column from taking space when no indicator is shown.
                requiredPanel.Width = 0;
            }

            requiredPanel.Controls.Add(new LiteralControl(requiredValue));
            controls.Add(requiredPanel);


            if (displayNumber)
            {
                var numberPanel = new Panel();
                numberPanel.CssClass = "NumberPanel";
                if (sequenceNumber != null)
                {
                    numberPanel.Controls.Add(new LiteralControl(sequenceNumber + "."));
                }
                controls.Add(numberPanel);
            }
            return GetDecoratorWidth(indentLevel, displayNumber);
        }

        /// <summary>
        /// With indent level 2 and numbers shown the result is 2 × IndentPixels +
        /// RequiredIndicatorWidth + NumberPanelWidth; a null indent counts as 0.
        /// </summary>
        public static int GetDecoratorWidth(int? indentLevel, bool displayNumber)
        {
            var numberPanelWidth = displayNumber ? DataEntryPanelConstants.NumberPanelWidth : 0;
            indentLevel = indentLevel ?? 0; //if the indent level is not set, set it to 0
            return indentLevel.Value*DataEntryPanelConstants.IndentPixels + DataEntryPanelConstants.RequiredIndicatorWidth + numberPanelWidth;
        }

        private Control CreateUserDefinedVariablePanelLayout(IVariableExt variable)
        {
            var value = DisplayContext.ItemProvider.GetVariableValue(variable.VariableId, variable.VariableType);
            // A document id is looked up only for document or signature types; for every other
            // type it is null.
            var documentId = variable.VariableType.IsDocumentOrSignature() ? DisplayContext.ItemProvider.GetDocumentId(variable.VariableId) : null;

            var variableValue = new VariableValue(value, documentId);

            // The layout gets the same display context, variable and read-only flag as this panel.
            var userDefinedVariablePanelLayout = new UserDefinedVariablePanelLayout(DisplayContext, VariablePanelContext, variableValue, ReadOnly);
            userDefinedVariablePanelLayout.DataBind();

            return userDefinedVariablePanelLayout;
        }

    }
}

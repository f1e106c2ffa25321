/*
 * Builds the control tree for one data-entry variable and picks one of three layouts from the
 * effective layout template type: a user-defined layout control, a standalone-question heading
 * with a hidden answer panel, or the default two-column layout of decorators, prompt and answer.
 * DataBind must run before Render, because DataBind is what fills Controls. Render leaves out this
 * panel's own wrapping tag only for the user-defined layout. A static counter shared by every
 * instance numbers panels in construction order, and its parity gives each panel an Even or Odd
 * class. GetDecoratorWidth gives the pixel width of the indent, required-marker and number
 * columns, which the IfYes/IfNo margin, the answer-left cap and the vertical offset all reuse.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Utils;
using CymeVik.Web.UI.Controls.DataEntryPanelCore;
using CymeVik.Web.UI.Enums;
using CymeVik.Web.UI.Utils;
using CymeVik.Web.UI.Variables;


namespace App_Code.Controls.DataEntryPanelCore
{
    public class VariablePanel : VariablePanelItemBase
    {
        /// <summary>
        /// Static, so one counter is shared by every instance in the application domain; nothing in
        /// this class resets it.
        /// </summary>
        private static int _nextPanelNumber;

        /// <summary>
        /// This panel's place in construction order, fixed in the constructor; DataBind uses only
        /// its parity.
        /// </summary>
        private int _panelNumber;

        /// <summary>
        /// Lets callers read or reset the shared counter; setting it to 0 makes the next panel
        /// built Even.
        /// </summary>
        public static int NextPanelNumber
        {
            get { return _nextPanelNumber; }
            set { _nextPanelNumber = value; }
        }

        public VariablePanel(DataEntryPanelDisplayContext displayContext, VariablePanelVariable variablePanelContext,
                             bool readOnly)
            : base(displayContext, variablePanelContext, readOnly)
        {
            // Post-increment: if the counter holds 4, this panel takes 4 (Even) and the counter
            // becomes 5 for the next panel.
            _panelNumber = _nextPanelNumber++;
        }

        public override void DataBind()
        {
            base.DataBind();

            // Assigns rather than appends, so any earlier class list is replaced, starting with
            // VariablePanel and the variable's own class.
            CssClass = "VariablePanel " + VariablePanelContext.Variable.CssClass;

            // Parity of the construction number, e.g. panel 3 gives "VariablePanel x Odd", which
            // alternates styling down the page.
            CssClass += " " + (_panelNumber%2 == 0 ? "Even" : "Odd");

            // Asks the browser not to split this panel across printed pages.
            Attributes["style"] = "page-break-inside: avoid;";

            IVariableExt variableExt = VariablePanelContext.Variable;
            LayoutTemplateType layoutTemplateType = VariablePanelContext.GetEffectiveLayoutTemplateType();
            // Null when the context hides sequence numbers, which suppresses both the heading
            // prefix and the number text.
            int? sequenceNumber = VariablePanelContext.DisplaySequenceNumber ? (int?) VariablePanelContext.SequenceNumber : null;

            if (layoutTemplateType == LayoutTemplateType.UserDefined)
            {
                // The user-defined layout replaces every standard decorator, and Render then
                // writes no wrapping tag for this panel.
                this.Controls.Add(CreateUserDefinedVariablePanelLayout(variableExt));
            }
            else if (layoutTemplateType == LayoutTemplateType.StandaloneQuestion)
            {
                Panel headingPanel = new Panel();
                headingPanel.CssClass = "Heading " + VariablePanelContext.Variable.CssClass;

                // The prompt goes into a LiteralControl, which writes text as is, so the br markup
                // produced here renders as line breaks.
                string text = VariablePanelContext.Variable.DataEntryPrompt.ReplaceCarriageReturnsWithBr();

                string textToDisplay = text;

                if (sequenceNumber != null)
                {
                    // E.g. sequence number 7 and prompt "Age" give "7 Age".
                    textToDisplay = sequenceNumber + " " + textToDisplay;
                }

                headingPanel.Controls.Add(new LiteralControl(textToDisplay));

                Panel hiddenValuePanel = new Panel();

                // display none keeps the answer panel in the control tree and rendered output
                // while only the heading is visible.
                hiddenValuePanel.Style[HtmlTextWriterStyle.Display] = "none";

                AnswerPanel hiddenAnswerPanel = new AnswerPanel(this);
                hiddenAnswerPanel.DataBind();

                hiddenValuePanel.Controls.Add(hiddenAnswerPanel);

                headingPanel.Controls.Add(hiddenValuePanel);

                this.Controls.Add(headingPanel);
            }
            else
            {
                int? indentLevel = variableExt.IndentLevel;

                // Both Required and AlertWhenMissing count as required for the marker.
                bool variableHasRequiredField = (variableExt.RequiredType == RequiredType.Required ||
                                                 variableExt.RequiredType == RequiredType.AlertWhenMissing);
                // The asterisk needs both the context flag and a required variable; otherwise an
                // empty string still goes into RequiredPanel.
                string requiredValue = VariablePanelContext.DisplayRequiredFieldIndicator && variableHasRequiredField
                                           ? "*"
                                           : "";

                Panel firstContainerPanel = new Panel();
                Panel secondContainerPanel = new Panel();

                // Set this variable so if a variable group toggle adjusts it width.
                firstContainerPanel.CssClass = "VariablePanelFirstContainer";
                secondContainerPanel.CssClass = "VariablePanelSecondContainer";

                // Set any fixed widths if they came from the server
                if (VariablePanelContext.LeftColumnWidth != null)
                {
                    // Context widths are pixel counts, e.g. 250 becomes "250px"; min-width lets
                    // the column grow past it.
                    firstContainerPanel.Style["min-width"] = VariablePanelContext.LeftColumnWidth + "px";
                }

                if (VariablePanelContext.RightColumnWidth != null)
                {
                    secondContainerPanel.Style["min-width"] = VariablePanelContext.RightColumnWidth + "px";
                }

                if (layoutTemplateType == LayoutTemplateType.IfYes || layoutTemplateType == LayoutTemplateType.IfNo)
                {
                    // The label row is added before the containers, so it renders above them, and
                    // its margin uses the indent from before the increase below.
                    this.Controls.Add(CreateIfYesNoPanel(indentLevel));
                    // Later decorators are pushed three levels deeper, e.g. null becomes 3 and 2
                    // becomes 5, which at 20px per level is 60px further right.
                    indentLevel = (indentLevel ?? 0) + 3;
                }

                // Decorators go into the first container ahead of the left-column panel; the
                // returned width is computed from the same indent and number flag, not measured.
                int displayedWidth = AddVariableDecorators(firstContainerPanel.Controls, indentLevel,
                                             VariablePanelContext.DisplayRequiredFieldIndicator, requiredValue,
                                             VariablePanelContext.VariableGroup.DisplayVariableNumbers,
                                             sequenceNumber);

                PromptPanel promptPanel = new PromptPanel(this);
                AnswerPanel answerPanel = new AnswerPanel(this);

                // By default the prompt sits in the left column and the answer in the second
                // container.
                Panel panelForLeftColumn = promptPanel;
                Panel panelForContainerLayout = answerPanel;

                if (layoutTemplateType == LayoutTemplateType.AnswerLeft)
                {
                    panelForLeftColumn = answerPanel;

                    if (VariablePanelContext.LeftColumnWidth != null)
                    {
                        // E.g. LeftColumnWidth 300 and decorator width 55 (indent 2, numbers
                        // hidden) leave 245. The cap is set only when 245 is at least the
                        // resolution-corrected answer width, so the cap is never narrower than
                        // that width.
                        var answerColumnWidthValue = VariablePanelContext.LeftColumnWidth.Value - displayedWidth;
                        var answerPanelValue = DataEntryPanelUtils.GetCorrectWidthForResolution(VariablePanelContext.AnswerWidth);
                        if (answerColumnWidthValue >= answerPanelValue)
                        {
                            answerPanel.Style["max-width"] = answerColumnWidthValue + "px";
                        }
                    }
                                      
                    panelForContainerLayout = promptPanel;
                }
                 
                // Adjust the width of the prompt panel for any indented items.
                // Required for IE7
                if (panelForLeftColumn == promptPanel && indentLevel != null)
                {
                    // 20px per level, matching GetDecoratorWidth, e.g. indent 3 gives 60; skipped
                    // when the answer is in the left column.
                    promptPanel.WidthAdjustment = indentLevel.Value*20;
                }

                // Both panels are bound after WidthAdjustment and the answer's max-width are set,
                // and before they are placed in containers.
                promptPanel.DataBind();
                answerPanel.DataBind();

                if (layoutTemplateType == LayoutTemplateType.Vertical)
                {
                    CssClass += " Vertical";
                    // The second-column panel is shifted right by the decorator width, e.g. 85px
                    // for indent 2 with numbers shown.
                    panelForContainerLayout.Style[HtmlTextWriterStyle.MarginLeft] = displayedWidth + "px";
                }

                firstContainerPanel.Controls.Add(panelForLeftColumn);
                secondContainerPanel.Controls.Add(panelForContainerLayout);

                this.Controls.Add(firstContainerPanel);
                this.Controls.Add(secondContainerPanel);

                // The clear-float divs are appended last, after the content they follow: inside
                // the first container, inside the second-column panel itself, and in this panel.
                DataEntryPanelUtils.AddClearFloatsDiv(firstContainerPanel.Controls);
                DataEntryPanelUtils.AddClearFloatsDiv(panelForContainerLayout.Controls);
                DataEntryPanelUtils.AddClearFloatsDiv(this.Controls);
            }
        }

        private Panel CreateIfYesNoPanel(int? indentLevel)
        {
            // Uses the indent as passed in, before the +3 applied by DataBind, e.g. null indent
            // with numbers shown gives 0+15+30 = 45px margin.
            int widthInPixels = GetDecoratorWidth(indentLevel, VariablePanelContext.VariableGroup.DisplayVariableNumbers);

            LayoutTemplateType layoutTemplateType = VariablePanelContext.GetEffectiveLayoutTemplateType();

            // The label text comes from the core resource keys IfYes or IfNo, with IfYes unless
            // the effective template is IfNo.
            string ifValue = ApplicationContext.ResourceProvider.GetText(ResourceType.Core, "IfYes");

            if (layoutTemplateType == LayoutTemplateType.IfNo)
            {
                ifValue = ApplicationContext.ResourceProvider.GetText(ResourceType.Core, "IfNo");
            }

            Panel panel = new Panel();
            panel.Controls.Add(new LiteralControl(ifValue));

            panel.CssClass = "IfYesNoPanel";
            panel.Style["margin-left"] = widthInPixels + "px";
            panel.Style["min-width"] = 40 + "px";
            return panel;
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // For UserDefined only the children are written, so the CSS classes and page-break
            // style set in DataBind do not appear in the output.
            LayoutTemplateType layoutTemplateType = VariablePanelContext.GetEffectiveLayoutTemplateType();

            if (layoutTemplateType != LayoutTemplateType.UserDefined )
            {
                RenderBeginTag(writer);
                RenderContents(writer);
                RenderEndTag(writer);
            }
            else
            {
                RenderContents(writer);
            }
        }
        
        /// <summary>
        /// Appends, in this order, an indent panel, a required panel and, when numbers are shown, a
        /// number panel, then returns their nominal pixel width.
        /// </summary>
        private static int AddVariableDecorators(ControlCollection controls, int? indentLevel,
                                                 bool displayRequiredFieldIndicator, string requiredValue,
                                                 bool displayNumber, int? sequenceNumber)
        {
            Panel indentPanel = new Panel();
            indentPanel.CssClass = "IndentPanel";
            if (indentLevel != null)
            {
                // E.g. level 2 gives "IndentPanel IndentLevel2"; level 0 still gets IndentLevel0,
                // and null gets no level class.
                indentPanel.CssClass += " IndentLevel" + indentLevel.Value;
            }
            controls.Add(indentPanel);

            Panel requiredPanel = new Panel();
            requiredPanel.CssClass = "RequiredPanel";
            if (!displayRequiredFieldIndicator)
            {
                // Collapses the column to zero width when the indicator is off; the literal is
                // still added and is empty in that case.
                requiredPanel.Width = new Unit(0);
            }
            requiredPanel.Controls.Add(new LiteralControl(requiredValue));

            controls.Add(requiredPanel);

            if (displayNumber)
            {
                Panel numberPanel = new Panel();
                numberPanel.CssClass = "NumberPanel";
                // When numbers are shown but the sequence number is null, the number panel is
                // still added, empty, so the column keeps its place.
                if (sequenceNumber != null)
                {
                    numberPanel.Controls.Add(new LiteralControl(sequenceNumber + "."));
                }
                controls.Add(numberPanel);
            }

            return GetDecoratorWidth(indentLevel, displayNumber);
        }

        public static int GetDecoratorWidth(int? indentLevel, bool displayNumber)
        {
            // 30px for the number column only when numbers are shown.
            int displayNumberPixels = displayNumber ? 30 : 0;

            indentLevel = indentLevel == null ? 0 : indentLevel.Value;
            int indentPixels = indentLevel.Value*20;

            // 20px per indent level, plus a fixed 15 for the required column, plus the number
            // column, e.g. indent 2 with numbers shown gives 40+15+30 = 85.
            return indentPixels + +15 + displayNumberPixels;
        }

        private Control CreateUserDefinedVariablePanelLayout(IVariableExt variable)
        {
            // The value is fetched from the item provider by variable id and type; a document id
            // is looked up only for DOCUMENT variables and stays null otherwise.
            string value = DisplayContext.ItemProvider.GetVariableValue(variable.VariableId, variable.VariableType);
            int? documentId = null;
            if (variable.VariableType.Equals(VariableType.DOCUMENT))
            {
                documentId = DisplayContext.ItemProvider.GetDocumentId(variable.VariableId);
            }

            VariableValue variableValue = new VariableValue(value, documentId);

            UserDefinedVariablePanelLayout panelLayout = new UserDefinedVariablePanelLayout(DisplayContext,
                                                                                            VariablePanelContext,
                                                                                            variableValue, ReadOnly);
            // The layout is bound here before being returned, so DataBind only adds an
            // already-bound control.
            panelLayout.DataBind();

            return panelLayout;
        }
    }
}

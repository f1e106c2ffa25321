/*
 * Upgrades an exported XML tree from before version 300 to the version 300 layout, editing the
 * nodes in place. It stamps version 300 on the root and renames system-variable tokens throughout
 * the subtree. It then updates each variable group and each variable in that group. The
 * constructor flag chooses between two input shapes. In a project document, settings sit as
 * attributes on the ...Ext elements, which are found by OID through XPath. In a variable-group
 * export, settings are child elements. For both groups and variables, new layout fields are first
 * added empty; then old layout template ids are mapped to new ones and widths, indents and
 * numbering are filled in. Variables also have hyperlink types turned into text, date range values
 * converted, and <br> tags turned into newlines. The document given to the constructor only
 * creates new nodes, so it must own the element being upgraded.
 */
using System;
using System.Text.RegularExpressions;
using System.Xml;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.ImportExport.Pre33.ImportExportVersioning
{
    public class UpgradePreVersion300
    {
        /// <summary>
        /// These widths are stored as text. The vertical pair is used when the final layout
        /// template id is "3"; the other pair is used for every other id.
        /// </summary>
        private const string DefaultAnswerWidth = "250";
        private const string DefaultPromptWidth = "425";
        private const string DefaultVerticalPromptWidth = "600";
        private const string DefaultVerticalAnswerWidth = "600";
        /// <summary>
        /// This document only creates nodes (elements and attributes), which are then attached
        /// under the element being upgraded.
        /// </summary>
        private readonly XmlDocument _document;
        /// <summary>
        /// When true, new fields become attributes on ...Ext elements; when false, they become
        /// child elements of the group or variable itself.
        /// </summary>
        private readonly bool _isProject;

        /// <summary>
        /// The negative lookahead matches "&amp;nbsp" only when no ';' follows, so "a&amp;nbspb"
        /// becomes "a&amp;nbsp;b" and an existing "&amp;nbsp;" is left as it is.
        /// </summary>
        private const string MissingSemiColonInNbspRegex = "&nbsp(?!;)";
        /// <summary>
        /// Matches &lt;br&gt;, &lt;br/&gt;, &lt;br /&gt; and &lt;BR&gt; in any case. The lazy
        /// whitespace and the optional slash both allow the bare form.
        /// </summary>
        readonly Regex _brReplace = new Regex(@"<br\s*?/??>", RegexOptions.IgnoreCase);

        public UpgradePreVersion300(XmlDocument document, bool isProject)
        {
            _document = document;
            _isProject = isProject;
        }

        /// <summary>
        /// The element must be the root of the exported content. In a project, the XPath lookups
        /// below are relative to it and start at Study/MetaDataVersion.
        /// </summary>
        public void UpgradePre300Version(XmlElement element)
        {
            // Stamping 300 here lets the caller see this version and go on to the next upgrade
            // step in the same pass.
            element.SetAttribute("version", 300.ToString());
            // This must run before any node references are collected. It rewrites InnerXml, which
            // throws away and rebuilds every descendant, so nodes taken earlier would be left
            // detached.
            UpdateSystemVariableDataExportNames(element);

            if (_isProject)
            {
                foreach (XmlElement intervalNode in element.GetElementsByTagName("StudyEventDefExt"))
                {
                    UpgradeInterval(intervalNode);
                }

                // This runs after UpgradeInterval, so any Expression and UserDefinedFunctions text
                // it moves into Screening elements already has the .parentNode rewrite.
                UpdateProjectAttributes(element);
                UpdateProjectManagementRole(element);
            }


            if(_isProject)
            {
                foreach(XmlElement variableGroup in element.GetElementsByTagName("ItemGroupDef"))
                {
                    var variableGroupOid = variableGroup.GetAttribute("OID");
                    // The OID from ItemGroupDef is used to find the matching ItemGroupDefExt,
                    // which holds the layout settings for the group.
                    var variableGroupXpath = String.Format("Study/MetaDataVersion/{0}[@OID='{1}']",
                                                "ItemGroupDefExt", variableGroupOid);
                    var variableGroupExt = (XmlElement)element.SelectSingleNode(variableGroupXpath);
                    // The group must be updated before DisplayVariableNumbers is read, because
                    // that attribute is created and given "True" or "False" inside this call.
                    UpdateVariableGroupForProject(variableGroupExt);

                    var displayVariableNumbers = Boolean.Parse(variableGroupExt.GetAttribute("DisplayVariableNumbers"));

                    foreach (XmlElement variablesNode in variableGroup.GetElementsByTagName("ItemRef"))
                    {
                        // Each ItemRef gives an ItemOID. The same OID is used to find both the
                        // ItemDef (data type and length) and the ItemDefExt (layout settings).
                        var variableOid = variablesNode.GetAttribute("ItemOID");
                        var itemDefXPath = string.Format("Study/MetaDataVersion/{0}[@OID='{1}']", "ItemDef", variableOid);
                        var itemDefExtXPath = string.Format("Study/MetaDataVersion/{0}[@OID='{1}']", "ItemDefExt", variableOid);
                        var variable = (XmlElement)element.SelectSingleNode(itemDefXPath);
                        var variableExt = (XmlElement)element.SelectSingleNode(itemDefExtXPath);

                        // Hyperlink conversion runs first, so later type checks already see Text.
                        // For example, length 200 then gives 200/80+1 = 3 text lines.
                        ChangeHyperLinkDataTypeToTextForProjectImport(variable, variableExt);
                        UpdateVariableLayoutData(variable, variableExt, displayVariableNumbers);
                        ChangeVariablesMinMaxDateForProjectImport(variable);
                        FixLineBreaksInDataEntryPrompt(variable);
                    }
                }
            }
            else
            {
                // Here the element is the group itself, so its new fields become child elements
                // rather than attributes.
                UpdateVariableGroupExportFile(element);

                // This reads the child element that UpdateVariableGroupExportFile has just filled
                // with "True" or "False".
                var displayVariableNumbers  = Boolean.Parse(element["DisplayVariableNumbers"].InnerText);
                var variableNodes = element.GetElementsByTagName("Variable");

                foreach (XmlElement variableNode in variableNodes)
                {
                    // The order matches the project branch: type conversion first, so FieldSize
                    // 200 turns into 3 text lines in UpdateVariableLayoutData.
                    ChangeHyperLinkDataTypeToTextForVariableGroupImport(variableNode);
                    UpdateVariableLayoutData(variableNode, null, displayVariableNumbers);
                    ChangeVariablesMinMaxDateForVariableGroupImport(variableNode);
                    FixLineBreaksInDataEntryPrompt(variableNode);
                }
            }
        }

        /// <summary>
        /// In a project the prompt is the first Question/TranslatedText below the ItemDef; in a
        /// group export it is the DataEntryPrompt child.
        /// </summary>
        private void FixLineBreaksInDataEntryPrompt(XmlElement variable)
        {
            if(_isProject)
            {
                var questionPromptNode = variable.SelectSingleNode("descendant::Question/TranslatedText");
                var oldVal = questionPromptNode.InnerText;
                questionPromptNode.InnerText = FixLineBreaks(oldVal);
            }
            else
            {
                var oldVal = variable["DataEntryPrompt"].InnerText;
                variable["DataEntryPrompt"].InnerText = FixLineBreaks(oldVal);
            }
        }

        /// <summary>
        /// Existing CR and LF are removed first, so only &lt;br&gt; tags produce newlines. For
        /// example, "A\r\n&lt;br/&gt;B" becomes "A&lt;br/&gt;B" and then "A\nB".
        /// </summary>
        private string FixLineBreaks(string value)
        {
            value = value.Replace("\n", "");
            value = value.Replace("\r", "");
            value = _brReplace.Replace(value, "\n");
            return value;
        }

        /// <summary>
        /// LayoutTemplate holds HTML markup as plain text, so the fix is a string replacement on
        /// InnerText rather than a change to XML nodes.
        /// </summary>
        private static void FixNbspWithoutSemiColon(XmlElement variable)
        {
            string layout = variable["LayoutTemplate"].InnerText;
            string fixedHtml = Regex.Replace(layout, MissingSemiColonInNbspRegex, "&nbsp;");
            variable["LayoutTemplate"].InnerText = fixedHtml;
        }

        private static void UpgradeInterval(XmlElement studyEventDef)
        {
            UpdateExpression(studyEventDef);
        }

        private void UpdateVariableGroupExportFile(XmlElement element)
        {
            UpdateVariableGroupLayoutData(element);
            UpdateVaribleGroupExpression(element);
        }

        private void UpdateVariableGroupForProject(XmlElement variableGroupExt)
        {
            UpdateVariableGroupLayoutData(variableGroupExt);
            UpdateVaribleGroupExpression(variableGroupExt);
        }

        private static void UpdateVaribleGroupExpression(XmlElement element)
        {
            UpdateExpression(element);
        }

        /// <summary>
        /// A null element is accepted and skipped. Script text in Expression and
        /// UserDefinedFunctions has every ".parentElement" rewritten to ".parentNode".
        /// </summary>
        private static void UpdateExpression(XmlElement element)
        {
            if (element == null) return;
            ReplaceNode(element, "Expression", ".parentElement", ".parentNode");
            ReplaceNode(element, "UserDefinedFunctions", ".parentElement", ".parentNode");
        }

        /// <summary>
        /// The element indexer returns the first child element with that name, or null, so an
        /// absent child is left alone. String.Replace changes every occurrence, not just the first.
        /// </summary>
        private static void ReplaceNode(XmlElement element, string nodeName, string find, string replace)
        {
            if (element[nodeName] == null)
                return;
            var nodeText = element[nodeName].InnerText;
            nodeText = nodeText.Replace(find, replace);
            element[nodeName].InnerText = nodeText;
        }

        /// <summary>
        /// Empty DataEntryCss and DataEntryScript elements are added under ProtocolExt. Then, for
        /// each interval whose IntervalUsageTypeId is 1, the Expression and UserDefinedFunctions
        /// are moved into Screening-named elements.
        /// </summary>
        private void UpdateProjectAttributes(XmlElement project)
        {
            XmlElement protocolExt = (XmlElement)project.SelectSingleNode("Study/MetaDataVersion/ProtocolExt");

            XmlElement inputCss = _document.CreateElement("DataEntryCss");
            XmlElement inputScript = _document.CreateElement("DataEntryScript");

            protocolExt.AppendChild(inputCss);
            protocolExt.AppendChild(inputScript);

            foreach (XmlElement intervalExt in project.GetElementsByTagName("StudyEventDefExt"))
            {
                var intervalUsageTypeId = intervalExt.GetAttribute("IntervalUsageTypeId");
                // A missing attribute comes back as an empty string, which Int32.Parse rejects
                // with a FormatException.
                if (Int32.Parse(intervalUsageTypeId) == 1)
                {
                    XmlElement originalExpression = intervalExt["Expression"];
                    if (originalExpression != null)
                    {
                        XmlElement originalUDF = intervalExt["UserDefinedFunctions"];
                        string originalExpressionText = originalExpression.InnerText;
                        // Both texts are copied before the old elements are removed. The new
                        // elements are appended at the end of the Ext, so their position among the
                        // children changes.
                        string originalUDFText = originalUDF.InnerText;
                        
                        intervalExt.RemoveChild(originalExpression);
                        intervalExt.RemoveChild(originalUDF);

                        XmlElement expression = _document.CreateElement("ScreeningExpression");
                        XmlElement udf = _document.CreateElement("ScreeningUserDefinedFunctions");

                        intervalExt.AppendChild(expression);
                        intervalExt.AppendChild(udf);

                        expression.InnerText = originalExpressionText;
                        udf.InnerText = originalUDFText;
                    }
                }
            }
        }

        /// <summary>
        /// Each Role under a User whose RoleId attribute is "5" has it rewritten to "16". Other
        /// roles are left unchanged.
        /// </summary>
        private static void UpdateProjectManagementRole(XmlElement project)
        {
            const int RoleId_Management = 16;
            const string roleIdAttribute = "RoleId";
            XmlNodeList roleElements = project.SelectNodes("descendant::User/Role[@RoleId='5']");
            if(roleElements == null) return;

            foreach (XmlElement role in roleElements)
            {
                role.SetAttribute(roleIdAttribute, RoleId_Management.ToString());
            }
        }

        /// <summary>
        /// Fields must be added before values are set. In the element form, the setter writes
        /// through the element indexer, which needs the child to exist already.
        /// </summary>
        private void UpdateVariableGroupLayoutData(XmlElement variableGroup)
        {
            AddNewVariableGroupFields(variableGroup);
            SetValuesOnVariableGroupLayoutFields(variableGroup);
        }


        /// <summary>
        /// LayoutTemplateId and LayoutTemplate are read as child elements in both shapes; only the
        /// new width and flag fields differ between attribute and element form.
        /// </summary>
        private void SetValuesOnVariableGroupLayoutFields(XmlElement variableGroup)
        {
            string displayVariableNumber = "False";
            var layoutTemplateIdNode = variableGroup["LayoutTemplateId"];
            var layoutId = layoutTemplateIdNode.InnerText;

            // An empty id marks a custom template. It gets id 99, and number display is inferred
            // from the template text.
            if (String.IsNullOrEmpty(layoutId))
            {
                layoutTemplateIdNode.InnerXml = "99";

                var layout = variableGroup["LayoutTemplate"].InnerText;

                // The template is markup stored as text, so the tag name appears literally. For
                // example, "...<VariableSequenceNumber>..." leads to True.
                if (layout.IndexOf("<VariableSequenceNumber>") >= 0 || layout.IndexOf("showVariableSequenceNumber") >= 0)
                {
                    displayVariableNumber = "True";
                }
                else
                {
                    displayVariableNumber = "False";
                }

                // Both HTML fixes apply only to custom templates, since the numbered templates
                // carry no stored markup to fix.
                FixNbspWithoutSemiColon(variableGroup);
                AddInlineBlockToSpans(variableGroup);
            }
            else
            {
                int id = int.Parse(layoutId);

                // This maps old ids to new ones. Some mappings also turn on number display; for
                // example, 4 becomes 3 with numbers shown. Ids not listed here, such as 0, 1 or 3,
                // keep their value and display stays False.
                if (id == 2)
                {
                    layoutTemplateIdNode.InnerText = "0";
                }
                else if (id == 4)
                {
                    layoutTemplateIdNode.InnerText = "3";
                    displayVariableNumber = "True";
                }
                else if (id == 5)
                {
                    layoutTemplateIdNode.InnerText = "1";
                }
                else if (id == 6)
                {
                    layoutTemplateIdNode.InnerText = "1";
                    displayVariableNumber = "True";
                }
                else if (id == 7 || id == 8)
                {
                    layoutTemplateIdNode.InnerText = "1";
                }
                else if (id == 9)
                {
                    layoutTemplateIdNode.InnerText = "1";
                    displayVariableNumber = "True";
                }
                else if (id == 10)
                {
                    layoutTemplateIdNode.InnerText = "4";
                }
                else if (id == 11)
                {
                    layoutTemplateIdNode.InnerText = "4";
                    displayVariableNumber = "True";
                }
                else if (id == 22)
                {
                    layoutTemplateIdNode.InnerText = "5";
                    displayVariableNumber = "True";
                }
            }

            // In the project form, the attributes created empty by AddNewVariableGroupFields are
            // filled in. Otherwise, the child elements created there get their text.
            if(_isProject)
            {
                // The test uses the final id. An old 4 mapped to "3", or an unlisted 3, both get
                // the 600/600 vertical widths; every other id gets 250 and 425.
                if (layoutTemplateIdNode.InnerText == "3")
                {
                    variableGroup.SetAttribute("DefaultAnswerWidth", DefaultVerticalAnswerWidth);
                    variableGroup.SetAttribute("DefaultPromptWidth", DefaultVerticalPromptWidth);
                }
                else
                {
                    variableGroup.SetAttribute("DefaultAnswerWidth", DefaultAnswerWidth);
                    variableGroup.SetAttribute("DefaultPromptWidth", DefaultPromptWidth);                    
                }
                variableGroup.SetAttribute("DisplayRequiredFieldIndicators", "True");
                variableGroup.SetAttribute("DisplayVariableNumbers", displayVariableNumber);
            }
            else
            {
                if (layoutTemplateIdNode.InnerText == "3")
                {
                    variableGroup["DefaultAnswerWidth"].InnerText = DefaultVerticalAnswerWidth;
                    variableGroup["DefaultPromptWidth"].InnerText = DefaultVerticalPromptWidth;
                }
                else
                {
                    variableGroup["DefaultAnswerWidth"].InnerText = DefaultAnswerWidth;
                    variableGroup["DefaultPromptWidth"].InnerText = DefaultPromptWidth;                    
                }
                variableGroup["DisplayRequiredFieldIndicators"].InnerText = "True";
                variableGroup["DisplayVariableNumbers"].InnerText = displayVariableNumber;
            }
        }

        

        /// <summary>
        /// Appending an attribute whose name is already present replaces the old one, so on the
        /// project form any earlier value is cleared until it is set again. The element form adds
        /// an extra Description child. Both forms get an empty Layout child element.
        /// </summary>
        private void AddNewVariableGroupFields(XmlElement variableGroup)
        {

            if (_isProject)
            {
                variableGroup.Attributes.Append(_document.CreateAttribute("DefaultAnswerWidth"));
                variableGroup.Attributes.Append(_document.CreateAttribute("DefaultPromptWidth"));
                variableGroup.Attributes.Append(_document.CreateAttribute("DefaultLeftColumnWidth"));
                variableGroup.Attributes.Append(_document.CreateAttribute("DefaultRightColumnWidth"));
                variableGroup.Attributes.Append(_document.CreateAttribute("DisplayRequiredFieldIndicators"));
                variableGroup.Attributes.Append(_document.CreateAttribute("DisplayVariableNumbers"));
                variableGroup.Attributes.Append(_document.CreateAttribute("CssClass"));
            }
            else
            {
                variableGroup.AppendChild(_document.CreateElement("DefaultAnswerWidth"));
                variableGroup.AppendChild(_document.CreateElement("DefaultPromptWidth"));
                variableGroup.AppendChild(_document.CreateElement("DefaultLeftColumnWidth"));
                variableGroup.AppendChild(_document.CreateElement("DefaultRightColumnWidth"));
                variableGroup.AppendChild(_document.CreateElement("DisplayRequiredFieldIndicators"));
                variableGroup.AppendChild(_document.CreateElement("DisplayVariableNumbers"));
                variableGroup.AppendChild(_document.CreateElement("CssClass"));
                variableGroup.AppendChild(_document.CreateElement("Description"));
            }
            
            variableGroup.AppendChild(_document.CreateElement("Layout"));
        }

        /// <summary>
        /// Steps run in order: add fields, map the layout id, set text lines, then numbering.
        /// SetNotNumbered reads the id after it has been mapped.
        /// </summary>
        private void UpdateVariableLayoutData(XmlElement variable, XmlElement variableExt, bool isVariableGroupNumbered)
        {
            AddNewVariableFields(variable, variableExt);
            SetValuesOnVariableLayoutFields(variable, variableExt);
            SetNumberOfTextLines(variable, variableExt);
            if (isVariableGroupNumbered)
            {
                SetNotNumbered(variable, variableExt);
            }
        }

        /// <summary>
        /// Reads the mapped LayoutTemplateId. Id 0 keeps the default NotNumbered of False. Id 99
        /// gets True only when the template has neither sequence-number marker. Any other id gets
        /// True.
        /// </summary>
        private void SetNotNumbered(XmlElement variable, XmlElement variableExt)
        {
            XmlElement attributeLocationNode = _isProject ? variableExt : variable;
            // For example, an old id of 13 is mapped to "1" earlier, so the variable becomes
            // NotNumbered whenever its group displays numbers.
            int id = int.Parse(attributeLocationNode["LayoutTemplateId"].InnerText);

            if (id == 0)
            {
                return;
            }
            else if (id == 99)
            {

                var layout = attributeLocationNode["LayoutTemplate"].InnerText;

                if (layout.IndexOf("<VariableSequenceNumber>") == -1 && layout.IndexOf("showVariableSequenceNumber") == -1)
                {
                    if (_isProject)
                    {
                        attributeLocationNode.SetAttribute("NotNumbered", "True");
                    }
                    else
                    {
                        attributeLocationNode["NotNumbered"].InnerText = "True";
                    }
                }
            }
            else
            {
                if (_isProject)
                {
                    attributeLocationNode.SetAttribute("NotNumbered", "True");
                }
                else
                {
                    attributeLocationNode["NotNumbered"].InnerText = "True";
                }
            }
        }

        /// <summary>
        /// Text variables get one line per full 80 characters plus one, using integer division: 79
        /// gives 1, 80 gives 2, 200 gives 3. Memo variables get 8 lines. Other types keep the empty
        /// field.
        /// </summary>
        private void SetNumberOfTextLines(XmlElement variable, XmlElement variableExt)
        {
            var variableType = GetVariableType(variable, variableExt);
            if (variableType == VariableType.Text)
            {
                // The project form reads the Length attribute on the ItemDef; the export form
                // reads the FieldSize child. An empty value counts as 1, giving 1 line.
                var length = _isProject ? variable.GetAttribute("Length") : variable["FieldSize"].InnerText;

                var length2 = string.IsNullOrEmpty(length) ? 1 : Int32.Parse(length);
                int lines = (length2 / 80) + 1;

                if (_isProject)
                {
                    // The line count is written to the Ext, not the ItemDef, because the Ext is
                    // where AddNewVariableFields created it.
                    variableExt.SetAttribute("NumberOfTextLines", lines.ToString());
                }
                else
                {
                    variable["NumberOfTextLines"].InnerText = lines.ToString();
                }

            }
            else if (variableType == VariableType.Memo)
            {
                if (_isProject)
                {
                    variableExt.SetAttribute("NumberOfTextLines", "8");
                }
                else
                {
                    variable["NumberOfTextLines"].InnerText = "8";
                }
            }
        }

        /// <summary>
        /// A null indent or width means that field stays as AddNewVariableFields left it. Only
        /// values derived here are written.
        /// </summary>
        private void SetValuesOnVariableLayoutFields(XmlElement variable, XmlElement variableExt)
        {
            string indentLevel = null;
            string answerWidth = null;

            var layoutNode = _isProject ? variableExt : variable;
            var layoutTemplateIdNode = layoutNode["LayoutTemplateId"];
            var layoutId = layoutTemplateIdNode.InnerText;

            // An empty id with an empty template becomes 0. An empty id with a non-empty template
            // becomes custom id 99, and the answer width is taken from its <answer width> tag.
            if (String.IsNullOrEmpty(layoutId))
            {
                if (String.IsNullOrEmpty(layoutNode["LayoutTemplate"].InnerText))
                {
                    layoutTemplateIdNode.InnerText = "0";
                }
                else
                {
                    layoutTemplateIdNode.InnerText = "99";
                    VariableType variableType = GetVariableType(variable, variableExt);
                    // On success, the answer tags are replaced in the template and a scaled width
                    // is returned. When no tag matches, the result is an empty string and the
                    // template is unchanged.
                    string answerWidthXml = GetAnswerWidthFromLayoutTemplateAndRemoveTag(layoutNode, variableType);
                    if (!String.IsNullOrEmpty(answerWidthXml))
                    {
                        answerWidth = answerWidthXml;
                    }
                    FixNbspWithoutSemiColon(layoutNode);
                    AddInlineBlockToSpans(layoutNode);
                }
            }
            else
            {
                // This maps old variable ids to new ones, some adding an indent. For example, 15
                // becomes "1" with indent "4", and 20 becomes "2" with answer width 35 for
                // checkboxes.
                int id = int.Parse(layoutId);

                if (id == 12)
                {
                    layoutTemplateIdNode.InnerText = "3";
                }
                else if (id == 13)
                {
                    layoutTemplateIdNode.InnerText = "1";
                }
                else if (id == 14)
                {
                    layoutTemplateIdNode.InnerText = "1";
                }
                else if (id == 15)
                {
                    layoutTemplateIdNode.InnerText = "1";
                    indentLevel = "4";
                }
                else if (id == 16)
                {
                    layoutTemplateIdNode.InnerText = "6";
                    indentLevel = "4";
                }
                else if (id == 17)
                {
                    layoutTemplateIdNode.InnerText = "7";
                    indentLevel = "4";
                }
                else if (id == 18)
                {
                    layoutTemplateIdNode.InnerText = "1";
                    indentLevel = "8";
                }
                else if (id == 19)
                {
                    layoutTemplateIdNode.InnerText = "8";
                }
                else if (id == 20)
                {
                    layoutTemplateIdNode.InnerText = "2";
                    if (GetVariableType(variable, variableExt) == VariableType.Checkbox)
                        answerWidth = "35";
                }
                else if (id == 21)
                {
                    layoutTemplateIdNode.InnerText = "2";
                    indentLevel = "4";
                    if (GetVariableType(variable, variableExt) == VariableType.Checkbox)
                        answerWidth = "35";
                }
            }
            
            // Only a final id of "3" gets the vertical prompt width. Its answer width defaults to
            // 600 only when nothing earlier set one.
            if (_isProject)
            {
                if (layoutTemplateIdNode.InnerText == "3")
                {
                    variableExt.SetAttribute("PromptWidth", DefaultVerticalPromptWidth);
                    answerWidth = answerWidth ?? DefaultVerticalAnswerWidth;
                }
                if (indentLevel != null)
                {
                    variableExt.SetAttribute("IndentLevel", indentLevel);
                }
                if (answerWidth != null)
                {
                    variableExt.SetAttribute("AnswerWidth", answerWidth);
                }
            }
            else
            {
                if (layoutTemplateIdNode.InnerText == "3")
                {
                    variable["PromptWidth"].InnerText = DefaultVerticalPromptWidth;
                    answerWidth = answerWidth ?? DefaultVerticalAnswerWidth;
                }
                if(indentLevel != null)
                {
                    variable["IndentLevel"].InnerText = indentLevel;
                }
                if(answerWidth != null)
                {
                    variable["AnswerWidth"].InnerText = answerWidth;
                }
            }
        }

        /// <summary>
        /// Reads the width from the first &lt;answer width=...&gt; tag and scales it by 1.2,
        /// truncating. Dates get 25 more. For example, 120 gives 144, or 169 for a date. Every
        /// matching tag is then replaced with "&lt;Answer&gt;".
        /// </summary>
        private static string GetAnswerWidthFromLayoutTemplateAndRemoveTag(XmlElement variable, VariableType variableType)
        {
            string layout = variable["LayoutTemplate"].InnerText;

            const string widthNum = "width";
            // The lazy \d+? still takes all the digits, because only px, a quote, whitespace or
            // '>' may follow. For example, width='75px' captures "75".
            const string findAnswerWidthPattern = "<answer\\s+width=['\"]?(?<" + widthNum + ">\\d+?)(px)??['\"]?\\s*?>";
            var reg = new Regex(findAnswerWidthPattern, RegexOptions.IgnoreCase | RegexOptions.Multiline);
            var m = reg.Match(layout);

            // When there is no match, the group value is empty, Int32.Parse throws, and the catch
            // returns that empty string with the layout untouched.
            var width = m.Groups[widthNum].ToString();

            try
            {
                var widthInt = Int32.Parse(width);
                // The cast truncates: 33 * 1.2 = 39.6 becomes 39.
                widthInt = (int) (widthInt*1.2);
                
                if(variableType == VariableType.Date)
                {
                    widthInt = widthInt + 25;
                }
                
                width = widthInt.ToString();
                var newLayout = reg.Replace(layout, "<Answer>");
                variable["LayoutTemplate"].InnerText = newLayout;

            }
            catch { }

            return width;
        }

        /// <summary>
        /// Only spans whose style is just a width qualify, such as &lt;span style="width:
        /// 100px"&gt;. That one becomes &lt;span style="display: inline-block; width: 100px"&gt;.
        /// </summary>
        private static void AddInlineBlockToSpans(XmlElement variable)
        {
            var layout = variable["LayoutTemplate"].InnerText;
            // The character class [0-9px%] allows digits, 'p', 'x' and '%', so values like 50% or
            // 120px match.
            var updatedLayout = Regex.Replace(layout, "<span\\s+style=['\"]width:\\s*[0-9px%]+['\"]\\s*>", AddInlineBlockToSpans_StyleMatch, RegexOptions.Singleline | RegexOptions.IgnoreCase);
            variable["LayoutTemplate"].InnerText = updatedLayout;
        }

        private static string AddInlineBlockToSpans_StyleMatch(Match match)
        {
            var span = match.Value;
            // Every regex match contains "width:" in some letter case, so this case-insensitive
            // search finds it. The first occurrence is the one inside the style attribute.
            var widthIndex = span.IndexOf("width:", StringComparison.OrdinalIgnoreCase);
            span = span.Insert(widthIndex, "display: inline-block; ");
            return span;
        }

        /// <summary>
        /// Every new field starts empty except three defaults: DisplayRequiredFieldIndicator True,
        /// NotNumbered False and IncludeMissingValuesForExpression False. Later steps fill in the
        /// empty ones.
        /// </summary>
        private void AddNewVariableFields(XmlElement variable, XmlElement variableExt)
        {
            if (_isProject)
            {
                variableExt.Attributes.Append(_document.CreateAttribute("NumberOfTextLines"));
                variableExt.Attributes.Append(_document.CreateAttribute("AnswerControlSuffix"));
                variableExt.Attributes.Append(_document.CreateAttribute("AnswerWidth"));
                variableExt.Attributes.Append(_document.CreateAttribute("PromptWidth"));
                variableExt.Attributes.Append(_document.CreateAttribute("LeftColumnWidth"));
                variableExt.Attributes.Append(_document.CreateAttribute("RightColumnWidth"));
                variableExt.SetAttribute("DisplayRequiredFieldIndicator", "True");
                variableExt.SetAttribute("NotNumbered", "False");
                variableExt.Attributes.Append(_document.CreateAttribute("IndentLevel"));
                variableExt.Attributes.Append(_document.CreateAttribute("CssClass"));
                variableExt.SetAttribute("IncludeMissingValuesForExpression", "False");
            }
            else
            {
                variable.AppendChild(_document.CreateElement("NumberOfTextLines"));
                variable.AppendChild(_document.CreateElement("AnswerControlSuffix"));
                variable.AppendChild(_document.CreateElement("AnswerWidth"));
                variable.AppendChild(_document.CreateElement("PromptWidth"));
                variable.AppendChild(_document.CreateElement("LeftColumnWidth"));
                variable.AppendChild(_document.CreateElement("RightColumnWidth"));

                var displayRequired = _document.CreateElement("DisplayRequiredFieldIndicator");
                displayRequired.InnerXml = "True";
                var notNumbered = _document.CreateElement("NotNumbered");
                notNumbered.InnerXml = "False";

                variable.AppendChild(displayRequired);
                variable.AppendChild(notNumbered);
                variable.AppendChild(_document.CreateElement("IndentLevel"));
                variable.AppendChild(_document.CreateElement("CssClass"));

                XmlElement includeMissingValuesForExpression = _document.CreateElement("IncludeMissingValuesForExpression");
                variable.AppendChild(includeMissingValuesForExpression);
                includeMissingValuesForExpression.InnerXml = "False";
            }
        }

        /// <summary>
        /// Renames #-prefixed tokens as whole words, ignoring case, anywhere in the serialized
        /// subtree: text, attribute values and expressions. The \b boundary limits each rename to
        /// the exact token: "#Site" becomes "#SiteName", but "#SiteCode" is untouched.
        /// </summary>
        private static void UpdateSystemVariableDataExportNames(XmlElement element)
        {
            var xml = element.InnerXml;

            xml = Regex.Replace(xml, @"#RefId\b", @"#ReferenceID", RegexOptions.IgnoreCase);
            xml = Regex.Replace(xml, @"#LName\b", @"#LastName", RegexOptions.IgnoreCase);
            xml = Regex.Replace(xml, @"#MName\b", @"#MiddleInitial", RegexOptions.IgnoreCase);
            xml = Regex.Replace(xml, @"#FName\b", @"#FirstName", RegexOptions.IgnoreCase);
            xml = Regex.Replace(xml, @"#SubId\b", @"#ProjectSpecificID", RegexOptions.IgnoreCase);
            xml = Regex.Replace(xml, @"#Site\b", @"#SiteName", RegexOptions.IgnoreCase);
            xml = Regex.Replace(xml, @"#TCode\b", @"#SubjectTreatmentCode", RegexOptions.IgnoreCase);
            xml = Regex.Replace(xml, @"#TreatCode\b", @"#TreatmentCode", RegexOptions.IgnoreCase);
            xml = Regex.Replace(xml, @"#TDisp\b", @"#TreatmentDisplayName", RegexOptions.IgnoreCase);
            xml = Regex.Replace(xml, @"#TName\b", @"#TreatmentName", RegexOptions.IgnoreCase);
            xml = Regex.Replace(xml, @"#IntSq\b", @"#IntervalSequence", RegexOptions.IgnoreCase);
            xml = Regex.Replace(xml, @"#IntNm\b", @"#IntervalName", RegexOptions.IgnoreCase);
            xml = Regex.Replace(xml, @"#EncDt\b", @"#EncounterDate", RegexOptions.IgnoreCase);

            // Setting InnerXml reparses the string and replaces every child node of the element.
            element.InnerXml = xml;
        }

        /// <summary>
        /// Only ItemDefs whose DataType is exactly "date" are changed. Each RangeCheck's CheckValue
        /// text is passed through DateUtils.ConvertCurrentCultureDateToNeutral.
        /// </summary>
        private static void ChangeVariablesMinMaxDateForProjectImport(XmlElement variable)
        {
            string dataType = variable.GetAttribute("DataType");
            if (dataType != "date")
            {
                return;
            }

            var rangeNodes = variable.GetElementsByTagName("RangeCheck");
            foreach (XmlElement rangeNode in rangeNodes)
            {
                var checkValue = rangeNode["CheckValue"];
                checkValue.InnerText = DateUtils.ConvertCurrentCultureDateToNeutral(checkValue.InnerText);
            }
            
        }
        /// <summary>
        /// In the export form, date limits are stored in MinValue and MaxValue children. Empty
        /// values are skipped and not converted.
        /// </summary>
        private static void ChangeVariablesMinMaxDateForVariableGroupImport(XmlElement variable)
        {
            int variableType = Int32.Parse(variable["VariableTypeId"].InnerText); 
            if (variableType != VariableType.Date.Id)
            {
                return;
            }
            var min = variable["MinValue"].InnerText;
            var max = variable["MaxValue"].InnerText;

            if(!string.IsNullOrEmpty(min))
            {
                variable["MinValue"].InnerText = DateUtils.ConvertCurrentCultureDateToNeutral(min);
            }

            if(!string.IsNullOrEmpty(max))
            {
                variable["MaxValue"].InnerText = DateUtils.ConvertCurrentCultureDateToNeutral(max);
            }
        }

        /// <summary>
        /// Only Ext elements whose VariableTypeId attribute is the text "8" are changed. The
        /// ItemDef becomes text with length 200, and the Ext takes the Text type id.
        /// </summary>
        private static void ChangeHyperLinkDataTypeToTextForProjectImport(XmlElement variable, XmlElement variableExt)
        {
            if (variableExt.GetAttribute("VariableTypeId") != "8")
            {
                return;
            }

            variable.SetAttribute("DataType", "text");
            variable.SetAttribute("Length", "200");

            string textId = VariableType.Text.Id.ToString();
            variableExt.SetAttribute("VariableTypeId", textId);
        }

        /// <summary>
        /// In the element form, the type id is parsed as an integer, and FieldSize 200 takes the
        /// place of the project's Length attribute.
        /// </summary>
        private static void ChangeHyperLinkDataTypeToTextForVariableGroupImport(XmlElement variable)
        {
            int variableType = Int32.Parse(variable["VariableTypeId"].InnerText); 
            if (variableType != 8)
            {
                return;
            }

            string textId = VariableType.Text.Id.ToString();
            variable["VariableTypeId"].InnerText = textId;
            variable["FieldSize"].InnerText = "200";
        }

        /// <summary>
        /// The type is read fresh on each call, so it reflects any earlier change made by the
        /// hyperlink conversion. The project form reads the Ext attribute; the export form reads
        /// the child element.
        /// </summary>
        private VariableType GetVariableType(XmlElement variable, XmlElement variableExt)
        {
            if (_isProject)
            {
                var type = variableExt.GetAttribute("VariableTypeId");
                return VariableType.GetByInt(Int32.Parse(type));
            }
            var variableTypeNode = variable["VariableTypeId"];
            var val = variableTypeNode.InnerText;

            return VariableType.GetByInt(Int32.Parse(val));
        }
    }
}

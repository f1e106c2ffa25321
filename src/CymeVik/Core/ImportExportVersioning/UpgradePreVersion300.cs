/*
 * Rewrites an export stamped before version 300 into the 300 layout in place, for either a whole
 * project or a single variable group export, as chosen by the isProject flag. UpgradePre300Version
 * first stamps the version and renames system variable tokens across the raw XML. For projects it
 * then updates interval expressions, protocol fields and roles, and walks each ItemGroupDef with
 * its ItemGroupDefExt and each referenced ItemDef with its ItemDefExt; for group exports it walks
 * every Variable element. For each group and variable, new layout fields are added first and then
 * filled from the old layout template id. The flag decides, in every helper, whether new fields
 * are attributes (project) or child elements (group).
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml;

using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Core.ImportExportVersioning
{
    public class UpgradePreVersion300
    {
        /// <summary>
        /// Groups use the first width pair unless their mapped layout template id is 3; variables
        /// get the vertical pair only when their mapped id is 3.
        /// </summary>
        const string DefaultAnswerWidth = "250";
        const string DefaultPromptWidth = "425";
        const string DefaultVerticalPromptWidth = "600";
        const string DefaultVerticalAnswerWidth = "600";
        /// <summary>
        /// Matches "&amp;nbsp" only when no semicolon follows, so "a&amp;nbspb" becomes
        /// "a&amp;nbsp;b" while an existing "&amp;nbsp;" is left alone.
        /// </summary>
        const string MissingSemiColonInNbspRegex = "&nbsp(?!;)";

        /// <summary>
        /// Matches &lt;br&gt;, &lt;br/&gt; and &lt;br /&gt; in any case; the lazy quantifiers still
        /// have to reach the closing &gt;, so each of these forms is consumed whole.
        /// </summary>
        readonly Regex _brReplace = new Regex(@"<br\s*?/??>", RegexOptions.IgnoreCase);

        readonly XmlDocument _document;
        readonly bool _isProject;

        /// <summary>
        /// The document is the factory for every new element and attribute, so it must be the
        /// document that owns the elements passed in later; the flag picks project or group storage
        /// for all helpers.
        /// </summary>
        public UpgradePreVersion300(XmlDocument document, bool isProject)
        {
            _document = document;
            _isProject = isProject;
        }

        public void UpgradePre300Version(XmlElement element)
        {
            // The version stamp is written first; ProjectUpgrader and VariableGroupUpgrader read
            // the version again after this call to decide whether the 300 step follows.
            element.SetAttribute("CymeVikVersion", 300.ToString(CultureInfo.InvariantCulture));

            // This replaces the element's whole InnerXml, which reparses every descendant, so it
            // must run before any child element is fetched; references taken earlier would point
            // at detached nodes.
            UpdateSystemVariableDataExportNames(element);

            if (_isProject)
            {
                // Interval expressions are rewritten before UpdateProjectAttributes, which may
                // move the Expression text into ScreeningExpression, so the moved text already
                // carries the replacement.
                foreach (XmlElement studyEventDef in element.GetElementsByTagName("StudyEventDefExt"))
                {
                    UpgradeInterval(studyEventDef);
                }
                UpdateProjectAttributes(element);
                UpdateProjectManagementRole(element);
            }

            if (_isProject)
            {
                foreach (XmlElement itemGroupDef in element.GetElementsByTagName("ItemGroupDef"))
                {
                    // Each ItemGroupDef needs an ItemGroupDefExt with the same OID under
                    // Study/MetaDataVersion; without one the lookup gives null and the update
                    // below throws NullReferenceException.
                    string variableGroupOID = itemGroupDef.GetAttribute("OID");

                    //set up XPath to pull associated variable group from the document
                    string xPath = String.Format("Study/MetaDataVersion/{0}[@OID='{1}']", "ItemGroupDefExt", variableGroupOID);

                    //get associated variable group (wrapper for ItemGroupDef)
                    var variableGroupExt = (XmlElement)element.SelectSingleNode(xPath);

                    UpdateVariableGroupForProject(variableGroupExt);

                    // DisplayVariableNumbers is read only after the update above has written it as
                    // "True" or "False", so bool.Parse sees a value this pass produced; for
                    // example, an old id of 4 maps to 3 and yields true.
                    bool displayVariableNumbers = bool.Parse(variableGroupExt.GetAttribute("DisplayVariableNumbers"));

                    //ItemRef in each ItemGroupDef is a variable
                    foreach (XmlElement itemRef in itemGroupDef.GetElementsByTagName("ItemRef"))
                    {
                        // GetElementsByTagName searches all descendants of the group, so every
                        // ItemRef below it is visited; an ItemDef and an ItemDefExt with that OID
                        // are both expected to exist.
                        string variableOID = itemRef.GetAttribute("ItemOID");

                        //Assemble XPath query to retrieve variable from variable group
                        string variablePath = String.Format("Study/MetaDataVersion/{0}[@OID='{1}']", "ItemDef", variableOID);
                        string variableExtPath = String.Format("Study/MetaDataVersion/{0}[@OID='{1}']", "ItemDefExt", variableOID);

                        var variable = (XmlElement)element.SelectSingleNode(variablePath);
                        var variableExt = (XmlElement)element.SelectSingleNode(variableExtPath);

                        // The type change runs before the layout step so that GetVariableType sees
                        // the Text id; a changed variable then has Length 200 and gets 200 / 80 +
                        // 1 = 3 text lines.
                        ChangeHyperLinkDataTypeToTextForProjectImport(variable, variableExt);


                        UpdateVariableLayoutData(variable, variableExt, displayVariableNumbers);
                        ChangeVariablesMinMaxDateForProjectImport(variable);
                        FixLineBreaksInDataEntryPrompt(variable);

                    }
                }
            }
            else
            {
                // In a group export the root element is the group itself, so its new fields are
                // added as child elements and read back through element indexers.
                UpdateVariableGroupExportFile(element);

                // The DisplayVariableNumbers child exists and holds "True" or "False" only because
                // the call above created and filled it, so that call must come before this parse.
                bool displayVariableNumbers = bool.Parse(element["DisplayVariableNumbers"].InnerText);

                XmlNodeList variableNodeList = element.GetElementsByTagName("Variable");
                foreach (XmlElement variable in variableNodeList)
                {
                    ChangeHyperLinkDataTypeToTextForVariableGroupImport(variable);

                    // The extension element is null here because group variables keep every field
                    // on the Variable element itself.
                    UpdateVariableLayoutData(variable, null, displayVariableNumbers);
                    ChangeVariablesMinMaxDateForVariableGroupImport(variable);
                    FixLineBreaksInDataEntryPrompt(variable);
                }

            }
        }

        void FixLineBreaksInDataEntryPrompt(XmlElement variable)
        {
            if (_isProject)
            {
                // Only the first Question/TranslatedText below the ItemDef is rewritten; an
                // ItemDef without one gives null and throws.
                XmlNode prompt = variable.SelectSingleNode("descendant::Question/TranslatedText");
                string oldPrompt = prompt.InnerText;
                prompt.InnerText = FixLineBreaks(oldPrompt);
            }
            else
            {
                // Group exports keep the prompt in a DataEntryPrompt child element, which must
                // exist.
                string oldPrompt = variable["DataEntryPrompt"].InnerText;
                variable["DataEntryPrompt"].InnerText = FixLineBreaks(oldPrompt);
            }
        }

        /// <summary>
        /// Raw CR and LF are stripped before &lt;br&gt; tags become "\n", so the only breaks left
        /// come from tags: "a\r\nb&lt;br/&gt;c" ends as "ab\nc". In the reverse order the new
        /// breaks would be stripped too.
        /// </summary>
        string FixLineBreaks(string value)
        {
            value = value.Replace("\n", "");
            value = value.Replace("\r", "");
            value = _brReplace.Replace(value, "\n");
            return value;
        }

        /// <summary>
        /// Works on the text of the LayoutTemplate child, which holds markup as text:
        /// "x&amp;nbsp&amp;nbsp;y" becomes "x&amp;nbsp;&amp;nbsp;y".
        /// </summary>
        static void FixNbspWithoutSemiColon(XmlElement variable)
        {
            string layoutTemplate = variable["LayoutTemplate"].InnerText;
            string result = Regex.Replace(layoutTemplate, MissingSemiColonInNbspRegex, "&nbsp;");

            variable["LayoutTemplate"].InnerText = result;
        }

        /// <summary>
        /// Study event intervals only get the expression text rewrite that variable groups also
        /// use.
        /// </summary>
        static void UpgradeInterval(XmlElement studyEventDef)
        {
            UpdateExpression(studyEventDef);
        }

        /// <summary>
        /// Group exports and project groups run the same two steps; the element passed in is the
        /// export root for a group file and the ItemGroupDefExt for a project.
        /// </summary>
        void UpdateVariableGroupExportFile(XmlElement element)
        {
            UpdateVariableGroupLayoutData(element);
            UpdateVaribleGroupExpression(element);
        }

        void UpdateVariableGroupForProject(XmlElement variableGroupExt)
        {
            UpdateVariableGroupLayoutData(variableGroupExt);
            UpdateVaribleGroupExpression(variableGroupExt);
        }

        static void UpdateVaribleGroupExpression(XmlElement element)
        {
            UpdateExpression(element);
        }

        /// <summary>
        /// A null element is skipped. Otherwise ".parentElement" becomes ".parentNode" in the
        /// Expression and UserDefinedFunctions text, and either of those children may be missing.
        /// </summary>
        static void UpdateExpression(XmlElement element)
        {
            if (element == null)
                return;
            ReplaceNode(element, "Expression", ".parentElement", ".parentNode");
            ReplaceNode(element, "UserDefinedFunctions", ".parentElement", ".parentNode");
        }

        /// <summary>
        /// Only the first child element named nodeName is changed. The change is a plain substring
        /// replacement, so every occurrence in its text is replaced, including inside longer words.
        /// </summary>
        static void ReplaceNode(XmlElement element, string nodeName, string find, string replace)
        {
            if (element[nodeName] == null)
                return;
            string value = element[nodeName].InnerText;
            value = value.Replace(find, replace);
            element[nodeName].InnerText = value;
        }

        void UpdateProjectAttributes(XmlElement project)
        {
            // ProtocolExt must exist; empty DataEntryCss and DataEntryScript children are appended
            // to it.
            var node = (XmlElement)project.SelectSingleNode("Study/MetaDataVersion/ProtocolExt");
            node.AppendChild(_document.CreateElement("DataEntryCss"));
            node.AppendChild(_document.CreateElement("DataEntryScript"));

            foreach (XmlElement studyEventDef in project.GetElementsByTagName("StudyEventDefExt"))
            {
                string intervalUsageTypeIdString = studyEventDef.GetAttribute("IntervalUsageTypeId");
                // IntervalUsageTypeId must be present and numeric on every StudyEventDefExt, since
                // GetAttribute returns an empty string for a missing attribute and int.Parse
                // throws on it.
                int intervalUsageTypeId = int.Parse(intervalUsageTypeIdString);
                if (intervalUsageTypeId == 1)
                {
                    XmlElement expression = studyEventDef["Expression"];
                    // For usage type 1 with an Expression, the Expression and UserDefinedFunctions
                    // text moves into new ScreeningExpression and ScreeningUserDefinedFunctions
                    // children at the end. A UserDefinedFunctions child must then exist, and any
                    // attributes on the old pair are not carried over.
                    if (expression != null)
                    {
                        XmlElement udfNode = studyEventDef["UserDefinedFunctions"];
                        string expressionInnerText = expression.InnerText;
                        string udfNodeInnerText = udfNode.InnerText;

                        studyEventDef.RemoveChild(expression);
                        studyEventDef.RemoveChild(udfNode);

                        XmlElement newScreeningExpression = _document.CreateElement("ScreeningExpression");
                        XmlElement newScreeningUserDefinedFunctions = _document.CreateElement("ScreeningUserDefinedFunctions");

                        studyEventDef.AppendChild(newScreeningExpression);
                        studyEventDef.AppendChild(newScreeningUserDefinedFunctions);

                        newScreeningExpression.InnerText = expressionInnerText;
                        newScreeningUserDefinedFunctions.InnerText = udfNodeInnerText;
                    }
                }

            }
        }

        static void UpdateProjectManagementRole(XmlElement project)
        {
            // Every Role with RoleId 5 under any User element below the project is given RoleId
            // 16.
            XmlNodeList projectManagerList = project.SelectNodes("descendant::User/Role[@RoleId='5']");
            if (projectManagerList == null)
                return;
            foreach (XmlElement role in projectManagerList)
                role.SetAttribute("RoleId", "16");
        }

        //We do not regenerate LayoutTemplate here, because those that use the defaults will be re-generated when they get to the ImportAccess/ImportLive step.
        void UpdateVariableGroupLayoutData(XmlElement variableGroup)
        {
            // Fields are added before values are set because the group path writes through element
            // indexers, which return null until the children exist.
            AddNewVariableGroupFields(variableGroup);
            SetValuesOnVariableGroupLayoutFields(variableGroup);
        }

        void SetValuesOnVariableGroupLayoutFields(XmlElement variableGroup)
        {
            // Stays "False" for any old id not handled below.
            string displayVariableNumbers = "False";
            XmlElement layoutTemplateId = variableGroup["LayoutTemplateId"];
            string layoutTemplateIdValue = layoutTemplateId.InnerText;

            // An empty id marks a custom template: it becomes 99, keeps the template, and shows
            // numbers only if the template contains a VariableSequenceNumber tag or a
            // showVariableSequenceNumber token. Its markup also gets the &nbsp and inline-block
            // rewrites.
            if (string.IsNullOrEmpty(layoutTemplateIdValue))
            {
                layoutTemplateId.InnerXml = "99";
                string layoutTemplate = variableGroup["LayoutTemplate"].InnerText;
                if (layoutTemplate.IndexOf("<VariableSequenceNumber>") >= 0 || layoutTemplate.IndexOf("showVariableSequenceNumber") >= 0)
                {
                    displayVariableNumbers = "True";
                }
                else
                {
                    displayVariableNumbers = "False";
                }
                FixNbspWithoutSemiColon(variableGroup);
                AddInlineBlockToSpans(variableGroup);
            }
            else
            {
                // Old ids are remapped, and some turn numbering on: 4, 6, 9, 11 and 22 set it,
                // while 2, 5, 7, 8 and 10 do not. Any other id is kept as it is with numbering
                // off, and a non-numeric id makes int.Parse throw.
                int value = int.Parse(layoutTemplateIdValue);
                if (value == 2)
                    layoutTemplateId.InnerText = "0"; //tabular
                else if (value == 4)
                {
                    layoutTemplateId.InnerText = "3";    //vertical
                    displayVariableNumbers = "True";
                }
                else if (value == 5)
                    layoutTemplateId.InnerText = "1"; //inline
                else if (value == 6)
                {
                    layoutTemplateId.InnerText = "1"; //inline
                    displayVariableNumbers = "True";
                }
                else if (value == 7 || value == 8)
                        layoutTemplateId.InnerText = "1"; //inline
                else if (value == 9)
                {
                    layoutTemplateId.InnerText = "1"; //inline
                    displayVariableNumbers = "True";
                }
                else if (value == 10)
                    layoutTemplateId.InnerText = "4"; //bulleted
                else if (value == 11)
                {
                    layoutTemplateId.InnerText = "4"; //bulleted
                    displayVariableNumbers = "True";
                }
                else if (value == 22)
                {
                    layoutTemplateId.InnerText = "5"; //custom
                    displayVariableNumbers = "True";
                }
            }

            // Widths follow the mapped id, so an old 4 (now 3) gets 600 and 600 while an old 2
            // (now 0) gets 250 and 425; required field indicators are switched on in both
            // branches.
            if (_isProject)
            {
                if (layoutTemplateId.InnerText == "3")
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
                variableGroup.SetAttribute("DisplayVariableNumbers", displayVariableNumbers);
            }
            else
            {
                if (layoutTemplateId.InnerText == "3")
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
                variableGroup["DisplayVariableNumbers"].InnerText = displayVariableNumbers;
            }
        }

        void AddNewVariableGroupFields(XmlElement variableGroup)
        {
            if (_isProject)
            {
                // XmlAttributeCollection.Append replaces any attribute with the same name, so an
                // existing value here is reset to empty before the setter fills it; the column
                // widths and CssClass stay empty.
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
                // Group exports get the same fields as child elements, plus a Description element;
                // appending adds children even when ones with that name exist, and the later
                // indexers read the first.
                variableGroup.AppendChild(_document.CreateElement("DefaultAnswerWidth"));
                variableGroup.AppendChild(_document.CreateElement("DefaultPromptWidth"));
                variableGroup.AppendChild(_document.CreateElement("DefaultLeftColumnWidth"));
                variableGroup.AppendChild(_document.CreateElement("DefaultRightColumnWidth"));
                variableGroup.AppendChild(_document.CreateElement("DisplayRequiredFieldIndicators"));
                variableGroup.AppendChild(_document.CreateElement("DisplayVariableNumbers"));
                variableGroup.AppendChild(_document.CreateElement("CssClass"));
                variableGroup.AppendChild(_document.CreateElement("Description"));
            }
            // Both forms get an empty Layout child element.
            variableGroup.AppendChild(_document.CreateElement("Layout"));
        }

        void UpdateVariableLayoutData(XmlElement variable, XmlElement variableExt, bool isVariableGroupNumbered)
        {
            // Order matters: the fields must exist before SetValuesOnVariableLayoutFields writes
            // them, and SetNotNumbered reads the layout template id only after it has been
            // remapped.
            AddNewVariableFields(variable, variableExt);
            SetValuesOnVariableLayoutFields(variable, variableExt);
            SetNumberOfTextLines(variable, variableExt);
            //Layout template was updated to handle not numbered variables,
            //so we don't need to regenerate it here.
            //But in other cases we set flags on the variable to control
            //how and if it is numbered (readonly screens, e-forms, etc.)
            //So we need to regenerate those flags based on the variable
            //Group settings where the variable group is numbered
            if (isVariableGroupNumbered)
            {
                SetNotNumbered(variable, variableExt);
            }
        }

        void SetNotNumbered(XmlElement variable, XmlElement variableExt)
        {
            // Project variables keep their layout fields on ItemDefExt; group variables keep them
            // on the Variable element itself.
            XmlElement variableRoot = _isProject ? variableExt : variable;
            int layoutTemplateId = int.Parse(variableRoot["LayoutTemplateId"].InnerText);
            // Runs only for numbered groups. A custom template (99) marks the variable NotNumbered
            // when it has neither numbering token, id 0 keeps the "False" set by
            // AddNewVariableFields, and any other id is marked NotNumbered; for example, an old 13
            // maps to 1 and is marked.
            if (layoutTemplateId == 99)
            {
                string layoutTemplate = variableRoot["LayoutTemplate"].InnerText;
                if (layoutTemplate.IndexOf("<VariableSequenceNumber>") == -1 && layoutTemplate.IndexOf("showVariableSequenceNumber") == -1)
                {
                    if (_isProject)
                        variableRoot.SetAttribute("NotNumbered", "True");
                    else
                        variableRoot["NotNumbered"].InnerText = "True";
                }
            }
            else if (layoutTemplateId != 0)
            {
                if (_isProject)
                    variableRoot.SetAttribute("NotNumbered", "True");
                else
                    variableRoot["NotNumbered"].InnerText = "True";
            }
        }

        void SetNumberOfTextLines(XmlElement variable, XmlElement variableExt)
        {
            VariableType variableType = GetVariableType(variable, variableExt);
            if (variableType == VariableType.Text)
            {
                // Projects take the size from the ItemDef Length attribute, groups from the
                // FieldSize child.
                string fieldSizeString = _isProject ? variable.GetAttribute("Length") : variable["FieldSize"].InnerText;
                // An empty size counts as 1. Integer division then gives one line per full 80
                // characters plus one: 1 or 79 gives 1 line, 80 gives 2 and 200 gives 3. Memo
                // variables get a fixed 8, and other types are left unchanged.
                int fieldSize = string.IsNullOrEmpty(fieldSizeString) ? 1 : int.Parse(fieldSizeString);
                int numberOfTextLines = (fieldSize / 80 + 1);
                if (_isProject)
                    variableExt.SetAttribute("NumberOfTextLines", numberOfTextLines.ToString(CultureInfo.InvariantCulture));
                else
                    variable["NumberOfTextLines"].InnerText = numberOfTextLines.ToString(CultureInfo.InvariantCulture);
            }
            else if (variableType == VariableType.Memo)
            {
                if (_isProject)
                    variableExt.SetAttribute("NumberOfTextLines", "8");
                else
                    variable["NumberOfTextLines"].InnerText = "8";
            }
        }

        void SetValuesOnVariableLayoutFields(XmlElement variable, XmlElement variableExt)
        {
            string indentLevel = null;
            string answerWidth = null;

            XmlElement variableRoot = _isProject ? variableExt : variable;
            XmlElement layoutTemplateId = variableRoot["LayoutTemplateId"];
            string layoutTemplateIdValue = layoutTemplateId.InnerText;

            // An empty id with an empty template becomes 0. With a template it becomes 99, the
            // answer width is taken from the template's answer tag, and the markup gets the &nbsp
            // and inline-block rewrites.
            if (string.IsNullOrEmpty(layoutTemplateIdValue))
            {
                if (string.IsNullOrEmpty(variableRoot["LayoutTemplate"].InnerText))
                    layoutTemplateId.InnerText = "0";
                else
                {
                    layoutTemplateId.InnerText = "99";
                    VariableType variableType = GetVariableType(variable, variableExt);
                    string answerWidthValue = GetAnswerWidthFromLayoutTemplateAndRemoveTag(variableRoot, variableType);
                    if (!string.IsNullOrEmpty(answerWidthValue))
                        answerWidth = answerWidthValue;

                    FixNbspWithoutSemiColon(variableRoot);
                    AddInlineBlockToSpans(variableRoot);
                }
            }
            else
            {
                // Variable ids 12 to 21 map to new ids, some with an indent level of 4 or 8, and
                // 20 and 21 give checkbox variables an answer width of 35. Any other id is kept,
                // and indent and width stay null, so those fields are left empty.
                int value = int.Parse(layoutTemplateIdValue);
                if (value == 12)
                    layoutTemplateId.InnerText = "3";
                else if (value == 13)
                    layoutTemplateId.InnerText = "1";
                else if (value == 14)
                    layoutTemplateId.InnerText = "1";
                else if (value == 15)
                {
                    layoutTemplateId.InnerText = "1";
                    indentLevel = "4";
                }
                else if (value == 16)
                {
                    layoutTemplateId.InnerText = "6";
                    indentLevel = "4";
                }
                else if (value == 17)
                {
                    layoutTemplateId.InnerText = "7";
                    indentLevel = "4";
                }
                else if (value == 18)
                {
                    layoutTemplateId.InnerText = "1";
                    indentLevel = "8";
                }
                else if (value == 19)
                    layoutTemplateId.InnerText = "8";
                else if (value == 20)
                {
                    layoutTemplateId.InnerText = "2";
                    if (GetVariableType(variable, variableExt) == VariableType.Checkbox)
                        answerWidth = "35";
                }
                else if (value == 21)
                {
                    layoutTemplateId.InnerText = "2";
                    indentLevel = "4";
                    if (GetVariableType(variable, variableExt) == VariableType.Checkbox)
                        answerWidth = "35";
                }
            }

            // A final id of 3 sets the vertical prompt width and, when no width was found, the
            // vertical answer width; null values leave their fields empty, as they were added.
            if (_isProject)
            {
                if (layoutTemplateId.InnerText == "3")
                {
                    variableRoot.SetAttribute("PromptWidth", DefaultVerticalPromptWidth);
                    answerWidth = answerWidth ?? DefaultVerticalAnswerWidth;
                }
                if (indentLevel != null)
                    variableRoot.SetAttribute("IndentLevel", indentLevel);
                if (answerWidth != null)
                    variableRoot.SetAttribute("AnswerWidth", answerWidth);
            }
            else
            {
                if (layoutTemplateId.InnerText == "3")
                {
                    variableRoot["PromptWidth"].InnerText = DefaultVerticalPromptWidth;
                    answerWidth = answerWidth ?? DefaultVerticalAnswerWidth;
                }
                if (indentLevel != null)
                    variableRoot["IndentLevel"].InnerText = indentLevel;
                if (answerWidth != null)
                    variableRoot["AnswerWidth"].InnerText = answerWidth;
            }
        }

        static string GetAnswerWidthFromLayoutTemplateAndRemoveTag(XmlElement variable, VariableType variableType)
        {
            string layoutTemplate = variable["LayoutTemplate"].InnerText;
            // Matches tags such as <answer width="100px"> or <answer width=100>; backtracking past
            // the lazy digits and the optional px leaves only the digits in the capture.
            var answerWidthRegex = new Regex(@"<answer\s+width=['""]?(?<width>\d+?)(px)??['""]?\s*?>", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match match = answerWidthRegex.Match(layoutTemplate);
            string answerWidth = match.Groups["width"].ToString();
            // When nothing matches, the capture is empty and int.Parse throws. The empty catch
            // swallows it, so the template is left unchanged and an empty string is returned,
            // which the caller ignores.
            try
            {
                int value = int.Parse(answerWidth);
                // The width is scaled by 1.2 and truncated, plus 25 for date variables: 100 gives
                // 120, or 145 for a date. Every matching tag is then replaced by <Answer>.
                value = (int)(value * 1.2);
                if (variableType == VariableType.Date)
                    value += 25; //account for the size of the datepicker image
                answerWidth = value.ToString(CultureInfo.InvariantCulture);

                string newLayoutTemplate = answerWidthRegex.Replace(layoutTemplate, "<Answer>");
                variable["LayoutTemplate"].InnerText = newLayoutTemplate;
            }
            catch
            { }
            return answerWidth;
        }

        static void AddInlineBlockToSpans(XmlElement variable)
        {
            string layoutTemplate = variable["LayoutTemplate"].InnerText;
            // Only spans whose style is just a width made of digits, p, x or % are matched. Each
            // gets "display: inline-block; " inserted before "width:", so <span
            // style="width:100px"> becomes <span style="display: inline-block; width:100px">.
            string result = Regex.Replace(layoutTemplate, @"<span\s+style=['""]width:\s*[0-9px%]+['""]\s*>", AddInlineBlockToSpans_StyleMatch, RegexOptions.IgnoreCase | RegexOptions.Singleline);

            variable["LayoutTemplate"].InnerText = result;
        }

        static string AddInlineBlockToSpans_StyleMatch(Match match)
        {
            string value = match.Value;
            int startOfWidth = value.IndexOf("width:", StringComparison.OrdinalIgnoreCase);
            value = value.Insert(startOfWidth, "display: inline-block; ");
            return value;
        }

        void AddNewVariableFields(XmlElement variable, XmlElement variableExt)
        {
            if (_isProject)
            {
                // Project variables get the new fields as ItemDefExt attributes. Three get
                // defaults here and the rest start empty; an existing attribute with the same name
                // is replaced by the empty one.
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
                // Group variables get the same fields as child elements, with the same three
                // defaults set as element text.
                variable.AppendChild(_document.CreateElement("NumberOfTextLines"));
                variable.AppendChild(_document.CreateElement("AnswerControlSuffix"));
                variable.AppendChild(_document.CreateElement("AnswerWidth"));
                variable.AppendChild(_document.CreateElement("PromptWidth"));
                variable.AppendChild(_document.CreateElement("LeftColumnWidth"));
                variable.AppendChild(_document.CreateElement("RightColumnWidth"));
                XmlElement displayRequiredFieldIndicator = _document.CreateElement("DisplayRequiredFieldIndicator");
                displayRequiredFieldIndicator.InnerXml = "True";
                variable.AppendChild(displayRequiredFieldIndicator);
                XmlElement notNumbered = _document.CreateElement("NotNumbered");
                notNumbered.InnerXml = "False";
                variable.AppendChild(notNumbered);
                variable.AppendChild(_document.CreateElement("IndentLevel"));
                variable.AppendChild(_document.CreateElement("CssClass"));
                XmlElement includeMissingValuesForExpression = _document.CreateElement("IncludeMissingValuesForExpression");
                variable.AppendChild(includeMissingValuesForExpression);
                includeMissingValuesForExpression.InnerXml = "False";
            }
        }

        static void UpdateSystemVariableDataExportNames(XmlElement element)
        {
            // The whole inner XML is rewritten as one string, so tokens are renamed in text,
            // attribute values and names alike. The result is reparsed, which detaches any child
            // element fetched earlier.
            string xml = element.InnerXml;
            // Each pattern is case-insensitive and ends at a word boundary, so "#Site" becomes
            // "#SiteName" but an existing "#SiteName" or "#Sites" is not touched; a second run of
            // all thirteen patterns changes nothing further.
            xml = Regex.Replace(xml, @"#RefId\b", "#ReferenceID", RegexOptions.IgnoreCase);
            xml = Regex.Replace(xml, @"#LName\b", "#LastName", RegexOptions.IgnoreCase);
            xml = Regex.Replace(xml, @"#MName\b", "#MiddleInitial", RegexOptions.IgnoreCase);
            xml = Regex.Replace(xml, @"#FName\b", "#FirstName", RegexOptions.IgnoreCase);
            xml = Regex.Replace(xml, @"#SubId\b", "#ProjectSpecificID", RegexOptions.IgnoreCase);
            xml = Regex.Replace(xml, @"#Site\b", "#SiteName", RegexOptions.IgnoreCase);
            xml = Regex.Replace(xml, @"#TCode\b", "#SubjectTreatmentCode", RegexOptions.IgnoreCase);
            xml = Regex.Replace(xml, @"#TreatCode\b", "#TreatmentCode", RegexOptions.IgnoreCase);
            xml = Regex.Replace(xml, @"#TDisp\b", "#TreatmentDisplayName", RegexOptions.IgnoreCase);
            xml = Regex.Replace(xml, @"#TName\b", "#TreatmentName", RegexOptions.IgnoreCase);
            xml = Regex.Replace(xml, @"#IntSq\b", "#IntervalSequence", RegexOptions.IgnoreCase);
            xml = Regex.Replace(xml, @"#IntNm\b", "#IntervalName", RegexOptions.IgnoreCase);
            xml = Regex.Replace(xml, @"#EncDt\b", "#EncounterDate", RegexOptions.IgnoreCase);
            element.InnerXml = xml;
        }

        static void ChangeVariablesMinMaxDateForProjectImport(XmlElement variable) 
        {
            // Only ItemDefs whose DataType is exactly "date" are touched; the first CheckValue of
            // each RangeCheck is passed through DateUtils.ConvertCurrentCultureDateToNeutral.
            string type = variable.GetAttribute("DataType");
            if (type != "date")
                return;
            XmlNodeList rangeChecks = variable.GetElementsByTagName("RangeCheck");
            foreach (XmlElement rangeCheck in rangeChecks)
            {
                XmlElement minCheckValue = rangeCheck["CheckValue"];
                minCheckValue.InnerText = DateUtils.ConvertCurrentCultureDateToNeutral(minCheckValue.InnerText);
            }
        }

        static void ChangeVariablesMinMaxDateForVariableGroupImport(XmlElement variable) 
        {
            // Group variables compare the numeric type id with VariableType.Date.Id and convert
            // MinValue and MaxValue only when they are non-empty.
            int type = int.Parse(variable["VariableTypeId"].InnerText);
            if (type != VariableType.Date.Id)
                return;

            string min = variable["MinValue"].InnerText;
            string max = variable["MaxValue"].InnerText;

            if (!string.IsNullOrEmpty(min))
                variable["MinValue"].InnerText = DateUtils.ConvertCurrentCultureDateToNeutral(min);
            
            if (!string.IsNullOrEmpty(max))
                variable["MaxValue"].InnerText = DateUtils.ConvertCurrentCultureDateToNeutral(max);
        }

        static void ChangeHyperLinkDataTypeToTextForProjectImport(XmlElement variable, XmlElement variableExt)
        {
            // Only a VariableTypeId attribute of exactly "8" on the ItemDefExt triggers the
            // change: the ItemDef becomes text with Length 200, and the type id becomes the Text
            // id.
            if (variableExt.GetAttribute("VariableTypeId") != "8")
                return;
            variable.SetAttribute("DataType", "text");
            variable.SetAttribute("Length", "200");
            string textId = VariableType.Text.Id.ToString(CultureInfo.InvariantCulture);
            variableExt.SetAttribute("VariableTypeId", textId);
        }

        static void ChangeHyperLinkDataTypeToTextForVariableGroupImport(XmlElement variable)
        {
            // The group form parses the id, so a missing or non-numeric VariableTypeId child
            // throws; type 8 becomes the Text id with FieldSize 200.
            int type = int.Parse(variable["VariableTypeId"].InnerText);
            if (type != 8)
                return;
            variable["VariableTypeId"].InnerText = VariableType.Text.Id.ToString(CultureInfo.InvariantCulture);
            variable["FieldSize"].InnerText = "200";
        }

        VariableType GetVariableType(XmlElement variable, XmlElement variableExt)
        {
            // Projects read the type id from the ItemDefExt attribute and groups from the
            // VariableTypeId child; both parse it with int.Parse and map it through
            // VariableType.GetByInt.
            if (_isProject)
            {
                int typeId = int.Parse(variableExt.GetAttribute("VariableTypeId"));
                return VariableType.GetByInt(typeId);
            }
            XmlElement variableTypeId = variable["VariableTypeId"];
            string typeIdValue = variableTypeId.InnerText;
            return VariableType.GetByInt(int.Parse(typeIdValue));
        }
    }
}

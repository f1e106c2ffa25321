/*
 * Helpers for building data entry panels: a result holder for created web controls, a div that
 * clears floats, reading an attribute from an answer tag in a layout template, scaling widths to
 * the user's page resolution, and advancing the variable sequence number.
 */
using System;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.Variables;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.Variables
{
    public class WebControlCreationResult
    {
        public WebControl Control { get; set; }
        public bool DidSetDefaultValue { get; set; }
        public string DefaultValueSet { get; set; }
    }

    public static class DataEntryPanelUtils
    {
        /// <summary>
        /// For attribute name type and a template holding &lt;answer type="text"&gt;, the lazy
        /// group stops at the first quote, space or &gt; and yields text. Only the first answer tag
        /// is read, and the name is inserted into the pattern unescaped.
        /// </summary>
        private const string AnswerAttributeRegex = "<answer\\s+{0}=['\"]?(?<attr>.+?)['\"\\s>]";

        public static void AddClearFloatsDiv(this ControlCollection controls)
        {
            controls.Add(new LiteralControl("<div class='ClearBoth'></div>"));
        }

        public static string GetAnswerAttributeValue(string template, string attributeName)
        {
            string pattern = string.Format(AnswerAttributeRegex, attributeName);
            var regex = new Regex(pattern, RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match match = regex.Match(template);
            // When nothing matches, the group's string is empty rather than null.
            string value = match.Groups["attr"].ToString();

            return value;
        }

        public static string GetCorrectWidthForResolution(string widthString)
        {
            // For "200PX" the unit is removed case-insensitively, giving 200, and at Medium
            // resolution the method returns "220px".
            int width = TypeConvert.ChangeType<int>(widthString.ToLower().Replace("px", ""));

            width = GetCorrectWidthForResolution(width);

            string widthSyntax = width + "px";

            return widthSyntax;
        }

        public static int GetCorrectWidthForResolution(double width)
        {
            PageResolution resolution = ContextManager.Current.SessionManager.UserPreference.PageResolution;
            if (resolution == PageResolution.Small)
            {
                return (int)width;
            }
            if (resolution == PageResolution.Medium)
            {
                width = width * 1.1;
            }
            else if (resolution == PageResolution.Large)
            {
                width = width * 1.2;
            }

            // The cast truncates, so 105 at Medium becomes 115 rather than 116; Small and any
            // other resolution return the width unchanged.
            return (int)width;
        }

        public static int GetSequenceNumber(IVariableGroupExt variableGroup, IVariableExt variable, int sequenceNumber)
        {
            // The incoming counter is returned plus one when this variable takes a number,
            // otherwise unchanged; raw templates take a number only if they contain the
            // <VariableSequenceNumber> tag.
            if (variable.LayoutTemplateType == LayoutTemplateType.RawTemplate)
            {
                if (variable.LayoutTemplate.IndexOf("<VariableSequenceNumber>") != -1)
                {
                    sequenceNumber++;
                }
            }
            else
            {
                if (variable.NotNumbered == false && variableGroup.DisplayVariableNumbers)
                    sequenceNumber++;
            }

            return sequenceNumber;
        }
    }
}

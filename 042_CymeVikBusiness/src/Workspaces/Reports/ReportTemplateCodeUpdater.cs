/*
 * Renames code tags in a report template. For each entry, keyed by ReportDefinitionCodeId, it
 * finds the code currently stored under that id and replaces every [[#code]] tag, with whitespace
 * allowed inside the brackets, by [[#value]].
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace CymeVik.Business.Workspaces.Reports
{
    public class ReportTemplateCodeUpdater
    {
        private readonly ICollection<ReportDefinitionCode> _allCodes;
        /// <summary>
        /// The constructor overwrites this initializer, so the field can be null; ProcessTemplate
        /// checks for that.
        /// </summary>
        private readonly IDictionary<int, string> _outdatedCodes = new Dictionary<int, string>();

        public ReportTemplateCodeUpdater(ICollection<ReportDefinitionCode> allCodes, IDictionary<int, string> outdatedCodes)
        {
            _allCodes = allCodes;
            _outdatedCodes = outdatedCodes;
        }

        public string ProcessTemplate(string template)
        {
            if (_outdatedCodes == null || _outdatedCodes.Count == 0)
            {
                return template;
            }

            ReportDefinitionCode existingCode;
            string regExPattern;
            string replaceString;

            // Entries are applied in dictionary order, each to the output of the previous one, so
            // a value written by one entry can be matched by a later entry.
            foreach (var outdatedCode in _outdatedCodes)
            {
                var reportDefinitionCodeId = outdatedCode.Key;

                // An id with no matching code is skipped, and its tags stay as they are.
                existingCode = _allCodes.Where(c => c.ReportDefinitionCodeId == reportDefinitionCodeId).FirstOrDefault();

                //It could now be blank if the user deleted it on another computer
                if (existingCode != null)
                {
                    regExPattern = string.Format(@"\[\[\s*#{0}\s*\]\]", existingCode.Code);
                    replaceString = string.Format("[[#{0}]]", outdatedCode.Value);

                    template = Regex.Replace(template, regExPattern, replaceString, ConstantsReportTemplate.RegexOptions);
                }
            }

            return template;
        }
    }
}

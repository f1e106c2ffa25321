/*
 * Rewrites code references in a report template. It receives every ReportDefinitionCode and a map
 * from ReportDefinitionCodeId to a code string. For each map entry whose id appears among the
 * codes, references to that definition's Code are replaced by [[#value]] built from the mapped
 * string.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using CymeVik.Common.Core.Workspaces;

namespace CymeVik.Business.Workspaces.Reports
{
    public class ReportTemplateCodeUpdater
    {
        private readonly ICollection<ReportDefinitionCode> _allCodes;
        private readonly IDictionary<int, string> _outdatedCodes = new Dictionary<int, string>();

        public ReportTemplateCodeUpdater(ICollection<ReportDefinitionCode> allCodes,
                                         IDictionary<int, string> outdatedCodes)
        {
            _allCodes = allCodes;
            _outdatedCodes = outdatedCodes;
        }

        /// <summary>
        /// Replace the template codes using the REGEX keys/values in the HashMap provided in the constructor.
        /// </summary>
        /// <param name="template"></param>
        /// <returns></returns>
        public string ProcessTemplate(string template)
        {
            // A null or empty map returns the template unchanged.
            if (_outdatedCodes == null || _outdatedCodes.Count == 0)
            {
                return template;
            }

            foreach (var outdatedCodeById in _outdatedCodes)
            {
                var reportDefinitionCodeId = outdatedCodeById.Key;

                var updatedReportDefinitionCode =
                    _allCodes.Where(c => c.ReportDefinitionCodeId == reportDefinitionCodeId).FirstOrDefault();
                if (updatedReportDefinitionCode != null)
                {
                    // Code goes into the pattern as regex text. Whitespace inside the brackets is
                    // tolerated, e.g. [[ #A1 ]] matches code A1.
                    var matchPattern = string.Format(ConstantsReportTemplate.EntityCodeSearchFormat,
                                                     updatedReportDefinitionCode.Code);
                    var replacementString = string.Format(ConstantsReportTemplate.EntityCodeReferenceFormat,
                                                          outdatedCodeById.Value);

                    // Replacements run in the map's enumeration order on the updated template, so
                    // text produced by one entry can be matched by a later entry.
                    template = Regex.Replace(template,
                                             matchPattern,
                                             replacementString,
                                             ConstantsReportTemplate.RegexOptions);
                }
            }

            return template;
        }
    }
}

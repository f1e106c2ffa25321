/*
 * Variable-group import settings: the target project and its versioning flag, plus overrides for
 * double data entry and category that only the full constructor sets.
 */
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.ImportExport
{
    public class VariableGroupImportOptions : ImportOptions
    {
        public bool? AllowDoubleDataEntryOverride { get; private set; }
        public VariableGroupCategory? CategoryOverride { get; private set; }
        public int? ProjectId { get; set; }
        public bool? ProjectUsesVersioning { get; set; }

        /// <summary>
        /// Copies the user and customer ids from an existing options object and leaves both
        /// overrides null.
        /// </summary>
        public VariableGroupImportOptions(ImportOptions options, int? projectId, bool? projectUsesVersioning)
            : base(options)
        {
            ProjectId = projectId;
            ProjectUsesVersioning = projectUsesVersioning;
        }

        public VariableGroupImportOptions(int userId, int customerId, int? projectId, bool allowDoubleDataEntryOverride,
            bool? projectUsesVersioning, VariableGroupCategory? categoryOverride)
            : base(userId, customerId)
        {
            ProjectId = projectId;
            // A plain bool is passed in, so this path always records an explicit double-data-entry
            // override.
            AllowDoubleDataEntryOverride = allowDoubleDataEntryOverride;
            CategoryOverride = categoryOverride;
            ProjectUsesVersioning = projectUsesVersioning;
        }
    }
}

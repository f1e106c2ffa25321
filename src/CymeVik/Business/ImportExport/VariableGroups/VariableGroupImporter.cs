/*
 * Imports variable groups from the "variableGroup" children of a "variableGroups" element, passing
 * each group to VariableGroupDataImport together with one shared variable importer. A standalone
 * import through ImportVariableGroups first checks whether the death-date and discontinuation
 * special variables are already set. A project import passes false for both checks and also
 * records each group's variables against their export ids. While the options carry a project id,
 * each imported group's "id" attribute is mapped to its new database id, so later steps can
 * resolve references with GetVariableGroupId and GetVariableId.
 */
using System.Collections.Generic;
using System.Xml;
using CymeVik.Business.Services;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.ImportExport.VariableGroups
{
	public class VariableGroupImporter
	{
		#region Private Fields

		private readonly VariableGroupImportOptions _options;
        private readonly IDictionary<string, int> _exportIdToVariableGroupIdMapping = new Dictionary<string, int>();
        private readonly VariableDataImport _variableImporter = new VariableDataImport();

		#endregion

        #region Constructors

        public VariableGroupImporter(VariableGroupImportOptions options)
        {
	        _options = options;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Only ids captured during an import on this instance resolve; any other export id throws.
        /// </summary>
        public int GetVariableGroupId(string exportId)
        {
            int variableGroupId;
            if (_exportIdToVariableGroupIdMapping.TryGetValue(exportId, out variableGroupId))
            {
                return variableGroupId;
            }

            throw new System.Exception("Attempted to get Variable Group Id for an unknown Export Id: " + exportId);
        }

        public int GetVariableId(string exportId)
        {
            return _variableImporter.GetVariableId(exportId);
        }

		public object ImportVariableGroups(XmlElement cymeVikNode)
        {
			// The death-date check is made at customer level with a null project; the
			// discontinuation check runs only when the options carry a project id and is otherwise
			// false.
			bool isDeathDateSet = VariableManager.HasSpecialVariableBeenSet(_options.CustomerId, null, SpecialVariableType.DeathDate);
            bool isDiscontinuationDateSet = _options.ProjectId.HasValue && VariableManager.HasSpecialVariableBeenSet(_options.CustomerId, _options.ProjectId, SpecialVariableType.Discontinuation);

			Import(false, isDeathDateSet, isDiscontinuationDateSet, cymeVikNode);

            return null;
        }

        public void ImportFromProject(XmlElement projectNode)
        {
            Import(true, false, false, projectNode);
        }

        private void Import(bool projectImport, bool isDeathDateSet, bool isDiscontinuationDateSet, XmlElement parentNode)
        {
            XmlElement variableGroupParentNode = parentNode["variableGroups"];
            if (variableGroupParentNode == null)
            {
                return;
            }

            XmlNodeList variableGroupNodes = variableGroupParentNode.SelectNodes("variableGroup");
            if (variableGroupNodes == null || variableGroupNodes.Count == 0)
            {
                return;
            }

			// The second argument is true for standalone imports and false for project imports.
			VariableGroupDataImport importer = new VariableGroupDataImport(_options, !projectImport, isDeathDateSet, isDiscontinuationDateSet);

            foreach (XmlElement variableGroupNode in variableGroupNodes)
            {
                VariableGroup variableGroup = importer.ImportData(variableGroupNode, _variableImporter);
                // The group-id mapping is captured before the variable mappings; with no project
                // id in the options, nothing is recorded for the group.
                CaptureVariableGroupIdToExportId(variableGroup.VariableGroupId, variableGroupNode);
                if (projectImport)
                {
                    _variableImporter.PopulateExportIdToVariableIdMappings(variableGroup.Variables, variableGroupNode);
                }
            }
        }

        /// <summary>
        /// Public so that callers can register a mapping directly; a null or empty export id
        /// throws.
        /// </summary>
        public void CaptureVariableGroupIdToExportId(int variableGroupId, string exportId)
        {
            if (string.IsNullOrEmpty(exportId))
            {
                throw new System.Exception("Export ID is required for a variable group when doing a project import.");
            }

            // The first group seen with an export id keeps it; a later duplicate is ignored rather
            // than replacing the entry or throwing.
            if (!_exportIdToVariableGroupIdMapping.ContainsKey(exportId))
            {
                _exportIdToVariableGroupIdMapping.Add(exportId, variableGroupId);
            }
        }

        private void CaptureVariableGroupIdToExportId(int variableGroupId, XmlElement variableGroupNode)
        {
            string exportId = variableGroupNode.GetAttribute("id");
	        // GetAttribute returns an empty string for a missing attribute, but without a project
	        // id the method returns before checking it, so a missing id throws only for imports
	        // bound to a project.
	        if (!_options.ProjectId.HasValue)
	        {
		        return;
	        }

            CaptureVariableGroupIdToExportId(variableGroupId, exportId);
        }
        #endregion
    }
}

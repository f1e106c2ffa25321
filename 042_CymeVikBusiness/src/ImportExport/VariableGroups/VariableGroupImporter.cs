/*
 * Reads the variableGroup elements under a variableGroups child and imports each one through a
 * single VariableGroupDataImport. For project imports it records each element's export id against
 * the new variable group id, which later steps resolve with GetVariableGroupId.
 * ImportVariableGroups is the standalone path: it checks special variables, lets variable codes
 * change, and requires the node. ImportFromProject passes false for every flag and accepts a
 * missing node.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using CymeVik.Business.ImportExport.Common;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Enums;
using CymeVik.Business.ImportExport.Variables;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Business.ImportExport.VariableGroups
{
    public class VariableGroupImporter
    {
        private readonly VariableGroupImportOptions _options;
        /// <summary>
        /// Filled only when the options carry a project id. Each key is an element's "id"
        /// attribute.
        /// </summary>
        private readonly IDictionary<string, int> _exportIdToVariableGroupIdMapping = new Dictionary<string, int>();
        
        public VariableGroupImporter(VariableGroupImportOptions options)
        {
            _options = options;
        }

        /// <summary>
        /// Throws for an export id that was not captured during this importer's run.
        /// </summary>
        public int GetVariableGroupId(string exportId)
        {
            int variableGroupId;
            if (_exportIdToVariableGroupIdMapping.TryGetValue(exportId, out variableGroupId))
            {
                return variableGroupId;
            }
            throw new Exception("Attempted to get Variable Group Id for an unknown Export Id: " + exportId);
        }

        /// <summary>
        /// Always returns null.
        /// </summary>
        public object ImportVariableGroups(XmlElement cymeVikNode)
        {
            var hasDeathDateVariableBeenSet = VariableManager.HasSpecialVariableBeenSet(_options.CustomerId, null, SpecialVariableType.Death);
            // The death variable check is customer-wide, with a null project. The discontinuation
            // check runs only when a project id is set and is false otherwise.
            var hasDiscontinuationDateVariableBeenSet = _options.ProjectId != null && VariableManager.HasSpecialVariableBeenSet(_options.CustomerId, _options.ProjectId, SpecialVariableType.DiscontinuationDate);
            Import(true, hasDeathDateVariableBeenSet, hasDiscontinuationDateVariableBeenSet, cymeVikNode);
            return null;
        }

        public void ImportFromProject(XmlElement projectNode)
        {
            Import(false, false, false, projectNode, false);
        }

        /// <summary>
        /// errorOnMissingNode decides between throwing and silently returning when there is no
        /// variableGroups child. An existing but empty node returns quietly on both paths.
        /// </summary>
        private void Import(bool allowVariableCodesToChange, bool isDeathDateSet, bool isDiscontinuationDateSet, XmlElement parentNode, bool errorOnMissingNode = true)
        {
            var variableGroupsNode = parentNode["variableGroups"];
           
            if (variableGroupsNode == null)
            {
                if (errorOnMissingNode)
                {
                    throw new CymeVikException("No variable group node found", new ValidationMessage(CommonErrorCode.RequiredItemsNotFoundFormat, "Variable Group")) ;
                }
                return;
            }

            var variableGroupNodes = variableGroupsNode.SelectNodes("variableGroup");
            if (variableGroupNodes == null || variableGroupNodes.Count == 0)
            {
                return;
            }

            // One data importer serves every group, so its flags are the same for all of them.
            var variableGroupDataImport = new VariableGroupDataImport(_options, allowVariableCodesToChange, isDeathDateSet, isDiscontinuationDateSet);
            foreach (XmlElement variableGroupNode in variableGroupNodes)
            {

                var variableGroupId = variableGroupDataImport.ImportData(variableGroupNode);
                CaptureVariableGroupIdToExportId(variableGroupId, variableGroupNode);
            }
        }

        /// <summary>
        /// A missing or empty "id" throws on project imports. A repeated export id makes
        /// Dictionary.Add throw after that group has already been saved.
        /// </summary>
        private void CaptureVariableGroupIdToExportId(int variableGroupId, XmlElement variableGroupNode)
        {
            //the variable group id is only relevant for projects, so no need to capture it for variable group imports
            if (_options.ProjectId == null) { return; }

            var exportId = variableGroupNode.GetAttribute("id");
            if (String.IsNullOrEmpty(exportId))
            {
                throw new Exception("Export ID is required for a variable group when doing a project import.");
            }
            _exportIdToVariableGroupIdMapping.Add(exportId, variableGroupId);
        }
    }
}

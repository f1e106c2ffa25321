/*
 * Writes variable groups as XML under a "variableGroups" element, giving each an export id of the
 * form "VGID-n". ExportProjectData and ExportVariableGroups take ids from a per-instance counter
 * and record variable group id to export id. GetExportId later serves those ids to other exporters
 * that reference groups, so groups must be exported first. The static single-group Export and the
 * category Export number ids locally and record nothing. Database queries use the user and
 * customer ids given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.ImportExport.VariableGroups
{
    public class VariableGroupExporter
    {
        /// <summary>
        /// With the parameterless constructor both ids stay 0. Only methods that query
        /// VariableGroupManager use them.
        /// </summary>
        private readonly int _customerId;
        private readonly int _userId;
        /// <summary>
        /// Filled by GetNextExportId. Exporting the same group id twice on one instance makes
        /// Dictionary.Add throw.
        /// </summary>
        private readonly IDictionary<int, string> _variableGroupIdToExportIdMapping = new Dictionary<int, string>();
        /// <summary>
        /// Shared across calls on one instance, so ids keep rising: two groups from one call then
        /// one from another get VGID-1, VGID-2 and VGID-3.
        /// </summary>
        private int _nextExportId = 1;

        public VariableGroupExporter() {}

        public VariableGroupExporter(int userId, int customerId)
        {
            _userId = userId;
            _customerId = customerId;
        }

        /// <summary>
        /// A lone group is always "VGID-1" under a VariableGroup root.
        /// </summary>
        public static XmlDocument Export(VariableGroup variableGroup)
        {
            var document = new XmlDocument();
            var cymevikNode = ImportExportUtils.CreateCymeVikNode(document, ImportExportType.VariableGroup);
            var variableGroupsNode = XmlUtils.CreateNewElement(document, cymevikNode, "variableGroups");
            VariableGroupDataExport.ExportData(variableGroup, "VGID-1", document, variableGroupsNode);
            return document;
        }

        /// <summary>
        /// Numbers the current published groups of one category from VGID-1 in each call, without
        /// recording them, so GetExportId cannot resolve these ids.
        /// </summary>
        public XmlDocument Export(int? projectId, VariableGroupCategory category)
        {
            var document = new XmlDocument();
            var cymevikNode = ImportExportUtils.CreateCymeVikNode(document, ImportExportType.VariableGroupSet);
            var variableGroupsNode = XmlUtils.CreateNewElement(document, cymevikNode, "variableGroups");
            VariableGroupLinkDataSet.VariableGroupDataTable dataTable = VariableGroupManager.SelectCurrentPublishedVariableGroupsByCategory(_customerId, projectId, category);
            int i = 1;
            foreach (VariableGroupLinkDataSet.VariableGroupRow row in dataTable)
            {
                Identity variableGroupIdentity = row.VariableGroupIdentity;
                VariableGroup variableGroup = VariableGroupManager.SelectWithChildData(_userId, variableGroupIdentity);
                VariableGroupDataExport.ExportData(variableGroup, "VGID-" + i++, document, variableGroupsNode);
            }
            return document;
        }

        /// <summary>
        /// Writes nothing, not even the variableGroups element, when the project has no published
        /// subject or followup groups.
        /// </summary>
        public void ExportProjectData(int projectId, XmlDocument document, XmlElement variableGroupParentNode)
        {
            IList<Identity> variableGroupIdenties = GetVariableGroupIdenties(projectId);

            if (variableGroupIdenties.Count == 0)
            {
                return;
            }

            var variableGroupsNode = XmlUtils.CreateNewElement(document, variableGroupParentNode, "variableGroups");
            foreach (Identity variableGroupIdentity in variableGroupIdenties)
            {
                VariableGroup variableGroup = VariableGroupManager.SelectWithChildData(_userId, variableGroupIdentity);
                string exportId = GetNextExportId(variableGroup.VariableGroupId);
                VariableGroupDataExport.ExportData(variableGroup, exportId, document, variableGroupsNode);
            }
        }

        /// <summary>
        /// Always creates the variableGroups element, even for an empty list.
        /// </summary>
        public void ExportVariableGroups(XmlDocument document, XmlElement variableGroupParentNode, IList<VariableGroup> variableGroups)
        {
            var variableGroupsNode = XmlUtils.CreateNewElement(document, variableGroupParentNode, "variableGroups");
            foreach (VariableGroup variableGroup in variableGroups)
            {
                string exportId = GetNextExportId(variableGroup.VariableGroupId);
                VariableGroupDataExport.ExportData(variableGroup, exportId, document, variableGroupsNode);
            }
        }

        /// <summary>
        /// Throws for a group id that was never exported through this instance.
        /// </summary>
        public string GetExportId(int variableGroupId)
        {
            string exportId;
            if (_variableGroupIdToExportIdMapping.TryGetValue(variableGroupId, out exportId))
            {
                return exportId;
            }
            throw new Exception("Could not find ExportId for Variable Group Id: " + variableGroupId);
        }

        /// <summary>
        /// The first call returns "VGID-1" and leaves the counter at 2.
        /// </summary>
        private string GetNextExportId(int variableGroupId)
        {
            var exportId = "VGID-" + _nextExportId++;
            _variableGroupIdToExportIdMapping.Add(variableGroupId, exportId);
            return exportId;
        }

        /// <summary>
        /// Subject groups are listed before followup groups, so subject groups get the lower export
        /// ids.
        /// </summary>
        private IList<Identity> GetVariableGroupIdenties(int projectId)
        {
            IList<Identity> variableGroupIdenties = new List<Identity>();
            VariableGroupLinkDataSet.VariableGroupDataTable dataTable = VariableGroupManager.SelectCurrentPublishedVariableGroupsByCategory(_customerId, projectId, VariableGroupCategory.Subject);
            foreach (VariableGroupLinkDataSet.VariableGroupRow row in dataTable)
            {
                variableGroupIdenties.Add(row.VariableGroupIdentity);
            }
            dataTable = VariableGroupManager.SelectCurrentPublishedVariableGroupsByCategory(_customerId, projectId, VariableGroupCategory.Followup);
            foreach (VariableGroupLinkDataSet.VariableGroupRow row in dataTable)
            {
                variableGroupIdenties.Add(row.VariableGroupIdentity);
            }
            return variableGroupIdenties;
        }
    }
}

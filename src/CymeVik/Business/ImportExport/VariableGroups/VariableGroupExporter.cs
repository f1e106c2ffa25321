/*
 * Builds XML exports of variable groups, each written by VariableGroupDataExport under a
 * "variableGroups" element with an id of the form VGID-n. The static Export writes one group as
 * VGID-1 into a new document. The instance methods share one variable exporter and one map from
 * group id to export id. This keeps ids stable across calls on the same instance, and other parts
 * of a project export can later look up a group's or variable's id through GetExportId and
 * GetExportIdForVariable. The user and customer ids given to the constructor are used for the
 * manager lookups; the parameterless constructor leaves both at zero.
 */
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
        #region Private Fields

        private readonly int _customerId;
		private readonly int _userId;
		private readonly VariableDataExport _variableExporter = new VariableDataExport();
        /// <summary>
        /// Filled only by GetNextExportId; a group id receives its export id once and keeps it for
        /// the life of this instance.
        /// </summary>
        private readonly IDictionary<int, string> _variableGroupIdToExportIdMapping = new Dictionary<int, string>();
        private int _nextExportId = 1;

        #endregion

        #region Constructors

        public VariableGroupExporter()
        {
        }

        public VariableGroupExporter(int userId, int customerId)
        {
            _userId = userId;
            _customerId = customerId;
        }


        #endregion

        public static XmlDocument Export(VariableGroup variableGroup)
        {
            XmlDocument document = new XmlDocument();

            XmlElement cymeVikNode = ImportExportUtils.CreateCymeVikNode(document, ImportExportType.VariableGroup);
            XmlElement variableGroupParentNode = XmlUtils.CreateElement(document, cymeVikNode, "variableGroups");

            VariableGroupDataExport.ExportData(variableGroup, "VGID-1", new VariableDataExport(), document, variableGroupParentNode);

            return document;
        }

        /// <summary>
        /// Numbers groups with a local counter starting at 1 and never touches the id map, so
        /// GetExportId cannot find groups written here and each call restarts at VGID-1.
        /// </summary>
        public XmlDocument Export(int? projectId, VariableGroupCategory category)
		{
			XmlDocument document = new XmlDocument();

			XmlElement cymeVikNode = ImportExportUtils.CreateCymeVikNode(document, ImportExportType.VariableGroupSet);
			XmlElement variableGroupParentNode = XmlUtils.CreateElement(document, cymeVikNode, "variableGroups");

			var dataSet = VariableGroupManager.SelectCurrentPublishedVariableGroupsByCategory(_customerId, projectId, category);
			int index = 1;
			foreach (VariableGroupLinkDataSet.VariableGroupRow row in dataSet)
			{
				Identity identity = (Identity)row.VariableGroupIdentity;
				VariableGroup group = VariableGroupManager.SelectWithChildData(_userId, identity);
				VariableGroupDataExport.ExportData(group, "VGID-" + index++, _variableExporter, document, variableGroupParentNode);
			}

			return document;
		}

        /// <summary>
        /// Writes nothing, not even the variableGroups element, when the project has no published
        /// subject or interval groups; each group is reloaded with child data using the
        /// constructor's user id.
        /// </summary>
        public void ExportProjectData(int projectId, XmlDocument document, XmlElement variableGroupParentNode)
        {
            var identities = GetVariableGroupIdentities(projectId);
            if (identities.Count == 0)
            {
                return;
            }

            XmlElement cymeVikNode = variableGroupParentNode;
            XmlElement variableGroupNode = XmlUtils.CreateElement(document, cymeVikNode, "variableGroups");

            foreach (var identity in identities)
            {
                VariableGroup variableGroup = VariableGroupManager.SelectWithChildData(_userId, identity);
                string exportId = GetNextExportId(variableGroup.VariableGroupId);
                VariableGroupDataExport.ExportData(variableGroup, exportId, _variableExporter, document, variableGroupNode);
            }
        }

        /// <summary>
        /// Unlike ExportProjectData, this always creates the variableGroups element, even for an
        /// empty list, and writes the groups as passed without reloading them.
        /// </summary>
        public void ExportVariableGroups(XmlDocument document, XmlElement variableGroupParentNode, IList<VariableGroup> variableGroups)
        {
            XmlElement groupParent = XmlUtils.CreateElement(document, variableGroupParentNode, "variableGroups");

            foreach (var variableGroup in variableGroups)
            {
                string exportId = GetNextExportId(variableGroup.VariableGroupId);
                VariableGroupDataExport.ExportData(variableGroup, exportId, _variableExporter, document, groupParent);
            }
		}

        /// <summary>
        /// Throws for any group that has not gone through GetNextExportId on this instance, for
        /// example one written by the category Export.
        /// </summary>
        public string GetExportId(int variableGroupId)
        {
            string exportId;
            if (_variableGroupIdToExportIdMapping.TryGetValue(variableGroupId, out exportId))
            {
                return exportId;
            }

            throw new System.Exception("Could not find ExportId for Variable Group Id: " + variableGroupId);
        }

        public string GetExportIdForVariable(int variableId)
        {
            return _variableExporter.GetExportId(variableId);
        }

        /// <summary>
        /// Example: on a fresh instance, group ids 42, 7, 42 return VGID-1, VGID-2, VGID-1; the
        /// counter advances only for ids not seen before.
        /// </summary>
        public string GetNextExportId(int variableGroupId)
        {
            string exportId;
            if (_variableGroupIdToExportIdMapping.TryGetValue(variableGroupId, out exportId))
            {
                return exportId;
            }

            exportId = "VGID-" + _nextExportId++;
            _variableGroupIdToExportIdMapping.Add(variableGroupId, exportId);

            return exportId;
        }

        /// <summary>
        /// Project subject groups are listed before interval groups, and ExportProjectData assigns
        /// VGID numbers in this order.
        /// </summary>
        private IList<Identity> GetVariableGroupIdentities(int projectId)
        {
            IList<Identity> identities = new List<Identity>();
            foreach (VariableGroupLinkDataSet.VariableGroupRow row in VariableGroupManager.SelectCurrentPublishedVariableGroupsByCategory(_customerId, projectId, VariableGroupCategory.ProjectSubject))
            {
                identities.Add((Identity)row.VariableGroupIdentity);
            }
            foreach (VariableGroupLinkDataSet.VariableGroupRow row in VariableGroupManager.SelectCurrentPublishedVariableGroupsByCategory(_customerId, projectId, VariableGroupCategory.Interval))
            {
                identities.Add((Identity)row.VariableGroupIdentity);
            }
            return identities;
        }
    }
}

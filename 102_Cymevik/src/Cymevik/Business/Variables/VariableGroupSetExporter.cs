using System.Data;
using System.Xml;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.ImportExportVersioning;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Variables
{
    public class VariableGroupSetExporter
    {
        private readonly VariableGroupLinkDataSet.VariableGroupDataTable _variableGroups;

        public VariableGroupSetExporter(VariableGroupLinkDataSet.VariableGroupDataTable variableGroups)
        {
            _variableGroups = variableGroups;
        }

        /// <summary>
        /// The set root carries no version; each nested group is stamped on its own.
        /// </summary>
        public XmlDocument Export()
        {
            var document = new XmlDocument();
            var rootNode = XmlUtils.CreateRootElement(document, "VariableGroupSet");
            CreateVariableGroupSetNode(document, rootNode);
            return document;
        }

        public void CreateVariableGroupSetNode(XmlDocument document, XmlElement rootNode)
        {
            foreach (VariableGroupLinkDataSet.VariableGroupRow variableGroupDataRow in _variableGroups)
            {
                if (variableGroupDataRow.RowState == DataRowState.Deleted)
                    continue;
                // Reloads each group with its child data so the full group is written, not just
                // the row's fields.
                var variableGroup = VariableGroupManager.SelectWithChildData(-1, variableGroupDataRow.VariableGroupIdentity);
                var variableGroupExporter = new VariableGroupExporter(variableGroup);
                XmlElement variableGroupNode = XmlUtils.CreateNewElement(document, rootNode, "VariableGroup");
                variableGroupExporter.CreateVariableGroupNode(document, variableGroupNode);
                VariableGroupUpgrader.SetCurrentVersionOnVariableGroupSet(variableGroupNode);
            }
        }
    }
}

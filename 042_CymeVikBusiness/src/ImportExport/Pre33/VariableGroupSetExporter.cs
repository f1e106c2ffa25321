/*
 * Builds an XML document with a VariableGroupSet root element and adds one VariableGroup child for
 * each row of the given table that is not marked Deleted. For each row, the group is reloaded with
 * its child data and VariableGroupExporter fills the new element. Export creates the document and
 * root and then calls CreateVariableGroupSetNode. That method can also be called directly, to
 * write into a document and root element that the caller supplies.
 */
using System.Data;
using System.Xml;
using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.ImportExport.Pre33
{
    public class VariableGroupSetExporter
    {
        /// <summary>
        /// Holds the rows to export. Only each row's RowState and VariableGroupIdentity are read;
        /// everything else comes from the reloaded group.
        /// </summary>
        private readonly VariableGroupLinkDataSet.VariableGroupDataTable _variableGroups;

        public VariableGroupSetExporter(VariableGroupLinkDataSet.VariableGroupDataTable variableGroups)
        {
            _variableGroups = variableGroups;
        }

        public XmlDocument Export()
        {
            XmlDocument document = new XmlDocument();

            // Create <VariableGroupSet> node (RootNode)
            XmlElement rootNode = XmlUtils.CreateRootElement(document, "VariableGroupSet");

            CreateVariableGroupSetNode(document, rootNode);

            return document;
        }

        public void CreateVariableGroupSetNode(XmlDocument document, XmlElement rootNode)
        {
            foreach (VariableGroupLinkDataSet.VariableGroupRow row in _variableGroups)
            {
                // In ADO.NET, reading a column of a Deleted row throws, so these rows are skipped
                // before VariableGroupIdentity is read.
                if (row.RowState == DataRowState.Deleted)
                    continue;
                // Builds the exported content from the full group loaded by identity, including
                // its child data, rather than from the row's own columns.
                VariableGroup variableGroup =
                    CymeVik.Business.Variables.VariableGroupManager.SelectWithChildData(-1,
                                                                                                (Identity) row.VariableGroupIdentity);

                VariableGroupExporter exporter = new VariableGroupExporter(variableGroup);
                XmlElement variableGroupNode = XmlUtils.CreateNewElement(document, rootNode, "VariableGroup");
                exporter.CreateVariableGroupNode(document, variableGroupNode);

                // Stamps the document's last child node with ExportVersion.V310 after each kept
                // row, so the same stamp is written again for every row. If every row is deleted,
                // no stamp is written at all.
                ImportExportUtils.SetVersion((XmlElement)document.LastChild, ExportVersion.V310);
            }
        }
    }
}

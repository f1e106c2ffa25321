/*
 * Upgrades a project export. The project gets customEntities set to the text for false, and each
 * interval gets a generated id, default display order and history tracking, and new type
 * attributes. Each variable gets a generated id. Only project imports with a project element under
 * the root are changed, and the null-conditional also covers a document without a root element.
 */
using System.Xml;
using CymeVik.Business.ImportExport.Common;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.ImportExport.Upgrade
{
    public class V345To346Upgrader : IUpgrader
    {
        public ExportFileDataSource Upgrade(ImportType type, ExportFileDataSource dataSource)
        {
            if (type == ImportType.Project)
            {
                var document = dataSource.XmlDocument;
                var projectNode = document.DocumentElement?["project"];
                if (projectNode != null)
                {
                    AddNewProjectAttributes(projectNode);
                    SetIntervalAttributes(projectNode);
                    SetVariableAttributes(projectNode);
                }
                dataSource.XmlDocument = document;
            }
            return dataSource;
        }

        private static void AddNewProjectAttributes(XmlElement projectNode)
        {
            projectNode.SetAttribute("customEntities", ImportExportUtils.GetTextForBoolean(false));
        }

        private static void SetIntervalAttributes(XmlElement projectNode)
        {
            var intervalsNode = projectNode["intervals"];
            if (intervalsNode == null)
            {
                return;
            }

            // Only direct interval children of intervals are updated, and having no intervals ends
            // the step.
            var intervalNodeList = intervalsNode.SelectNodes("interval");
            if (intervalNodeList == null || intervalNodeList.Count == 0)
            {
                return;
            }
            // Interval ids are numbered from 1 in document order, so three intervals become IID1,
            // IID2 and IID3.
            int count = 1;

            foreach(XmlElement intervalNode in intervalNodeList)
            {
                intervalNode.SetAttribute("id", "IID" + (count++));
                // Every interval gets displayOrder 0 and the text for HistoryTrackingType.None,
                // and SetAttribute replaces any existing value.
                intervalNode.SetAttribute("displayOrder", "0");
                intervalNode.SetAttribute("historyTrackingType", IdConverter.GetHistoryTrackingTypeText(HistoryTrackingType.None));
                // The old "intervalType" value moves to "intervalUsageType". The "type" attribute
                // is then derived from the old "fixed" flag: true gives Fixed, anything else gives
                // NonFixed.
                var intervalUsageType = intervalNode.GetAttribute("intervalType");
                intervalNode.SetAttribute("intervalUsageType", intervalUsageType);
                var intervalType = ImportExportUtils.GetBooleanFromText(XmlUtils.GetAttr(intervalNode, "fixed")) ? IntervalType.Fixed : IntervalType.NonFixed;
                intervalNode.SetAttribute("type", IdConverter.GetIntervalTypeText(intervalType));
            }
        }

        private static void SetVariableAttributes(XmlElement projectNode)
        {
            var variableGroupsNode = projectNode["variableGroups"];
            if (variableGroupsNode == null)
            {
                return;
            }

            var variableGroupNodeList = variableGroupsNode.SelectNodes("variableGroup");
            if (variableGroupNodeList == null || variableGroupNodeList.Count == 0)
            {
                return;
            }
            // One counter spans all variable groups, so ids keep rising across groups. Two
            // variables in the first group get VID1 and VID2, and the first variable of the next
            // group gets VID3.
            int count = 1;
            foreach (XmlElement variableGroupNode in variableGroupNodeList)
            {
                var variablesNode = variableGroupNode["variables"];
                if (variablesNode == null)
                {
                    return;
                }
                // Enumerates the child nodes of variables and treats each one as a variable
                // element.
                foreach (XmlElement variableNode in variablesNode)
                {
                    variableNode.SetAttribute("id", "VID" + (count++));
                }
            }
        }
    }
}

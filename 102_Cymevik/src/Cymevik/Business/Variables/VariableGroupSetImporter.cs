using CymeVik.Common.Core.Enums;
using CymeVik.Core.ImportExportVersioning;
using System;
using System.Collections;
using System.Xml;

namespace CymeVik.Business.Variables
{
    public class VariableGroupSetImporter
    {
        private readonly int _customerId;
        private readonly bool _isDiscontinuationDateSet;
        private readonly bool _isDeathDateSet;
        private readonly int? _projectId;
        private readonly bool _projectUsesVersioning;
        private readonly int _userId;
        private readonly VariableGroupCategory _variableGroupCategory;

        public VariableGroupSetImporter(int userId, int customerId, int? projectId, VariableGroupCategory category, bool projectUsesVersioning, bool isDiscontinuationDateSet, bool isDeathDateSet)
        {
            _userId = userId;
            _customerId = customerId;
            _projectId = projectId;
            _projectUsesVersioning = projectUsesVersioning;
            _variableGroupCategory = category;
            _isDiscontinuationDateSet = isDiscontinuationDateSet;
            _isDeathDateSet = isDeathDateSet;
        }

        /// <summary>
        /// Each child of the root is imported as a standalone group and saved at once; on a
        /// failure, groups already saved stay saved and the rest are skipped.
        /// </summary>
        public IList CreateNewVariableGroupSet(string xml)
        {
            var document = new XmlDocument();
            // External resolution is off, as in the single-group importer.
            document.XmlResolver = null;
            document.LoadXml(xml);

            var rootNode = document.SelectSingleNode("VariableGroupSet");
            var childNodes = rootNode.ChildNodes;

            IList variableGroups = new ArrayList();

            foreach (XmlNode node in childNodes)
            {
                var variableGroupImporter = new VariableGroupImporter(_userId, _customerId, _projectId, _variableGroupCategory, _projectUsesVersioning, _isDiscontinuationDateSet, _isDeathDateSet);
                // Passing the child's OuterXml makes it a standalone document whose root is
                // "VariableGroup", which the single-group check and upgrade expect.
                string gvData = node.OuterXml;
                var variableGroup = variableGroupImporter.CreateNewVariableGroup(gvData);

                try
                {
                    // Wraps a save failure so the message names the group that failed.
                    VariableGroupManager.UpdateData(variableGroup, VariableGroupRequirednessChanges.None);
                }
                catch (Exception e)
                {
                    throw new ApplicationException("Variable Group: " + variableGroup.VariableGroupName + " could not be imported.", e);
                }

                variableGroups.Add(variableGroup);
            }

            return variableGroups;
        }
    }
}

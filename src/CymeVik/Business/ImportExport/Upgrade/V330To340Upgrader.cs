/*
 * Renames the project's randomization attribute treatmentCodeFormat to randomizationIdTemplate and
 * keeps its value. Only project imports are changed, and variable group imports pass through
 * untouched.
 */
using System.Xml;

namespace CymeVik.Business.ImportExport.Upgrade
{
    public class V330To340Upgrader : IUpgrader
    {
        public ExportFileDataSource Upgrade(ImportType type, ExportFileDataSource dataSource)
        {
            if (type == ImportType.Project || type == ImportType.VariableGroup)
            {
                var document = dataSource.XmlDocument;
                switch (type)
                {
                    case ImportType.Project:
                        ChangeTreatmentCodeFormatToRandomizationIdTemplate(document);
                        break;
                    case ImportType.VariableGroup:
                        break;
                }
                dataSource.XmlDocument = document;
            }
            return dataSource;
        }

        private static void ChangeTreatmentCodeFormatToRandomizationIdTemplate(XmlDocument document)
        {
            // A missing project or randomization element ends the step quietly. The indexer
            // returns only the first child element with that name.
            var projectNode = document.DocumentElement["project"];
            if (projectNode == null)
            {
                return;
            }

            var randomizationNode = projectNode["randomization"];
            if (randomizationNode == null)
            {
                return;
            }

            // GetAttribute returns an empty string when the attribute is absent, so
            // randomizationIdTemplate is always added, possibly empty.
            var idTemplate = randomizationNode.GetAttribute("treatmentCodeFormat");
            randomizationNode.RemoveAttribute("treatmentCodeFormat");
            randomizationNode.SetAttribute("randomizationIdTemplate", idTemplate);
        }
    }
}

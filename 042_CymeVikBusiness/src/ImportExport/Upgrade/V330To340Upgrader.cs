/*
 * Rewrites project XML from the V330 layout to V340 by renaming the randomization element's
 * treatmentCodeFormat attribute to randomizationIdTemplate, keeping its value. Variable group
 * files and other types pass through unchanged.
 */
using System.Xml;
using CymeVik.Business.ImportExport.Common;

namespace CymeVik.Business.ImportExport.Upgrade
{
    public class V330To340Upgrader : IUpgrader
    {
        public ExportFileDataSource Upgrade(ImportType type, ExportFileDataSource dataSource)
        {
            // Any type other than Project or VariableGroup is returned as is.
            if (type != ImportType.Project && type != ImportType.VariableGroup)
            {
                return dataSource;
            }

            XmlDocument document = dataSource.XmlDocument;
            switch (type)
            {
                case ImportType.Project:
                    ChangeTreatmentCodeFormatToRandomizationIdTemplate(document);
                    break;
                case ImportType.VariableGroup:
                    // Variable group files need no change at this step.
                    break;
            }
            dataSource.XmlDocument = document;

            return dataSource;
        }

        /*
         * Upgrade pertaining to the following patches for SS 3.40.0:
         * 3.40.0002_Change_treatmentCodeFormat_to_randomizationIdTemplates_MySQL.sql'
         * 3.40.0002_Change_treatmentCodeFormat_to_randomizationIdTemplates_SQLServer.sql'
        */
        private static void ChangeTreatmentCodeFormatToRandomizationIdTemplate(XmlDocument document) 
        {
            XmlElement topLevelNode = document.DocumentElement;

            // A missing project element leaves the document unchanged.
            XmlElement projectNode = topLevelNode["project"];
            if (projectNode == null)
            {
                return;
            }

            XmlElement randomizationNode = projectNode["randomization"];
            // A project without a randomization element has nothing to rename.
            if (randomizationNode == null)
            {
                return;
            }

            // GetAttribute returns an empty string when the attribute is absent, so
            // randomizationIdTemplate is then set to an empty value.
            string formatValue = randomizationNode.GetAttribute("treatmentCodeFormat");            
            randomizationNode.RemoveAttribute("treatmentCodeFormat");
            randomizationNode.SetAttribute("randomizationIdTemplate", formatValue);
        }
    }
}

/*
 * Round-trips a variable group through VariableGroupExporter and VariableDataImport, and upgrades
 * older project exports with Upgrader. Vitals builds one group holding a single radio-button
 * variable with two pick-list elements and a missing-value range. The export test reads that
 * group's XML by XPath, and the import test feeds the exported group node into a fresh group. The
 * upgrade test loads hand-written project documents at versions 345 and 340 and expects both to
 * reach ExportVersion.CurrentVersion, while a document carrying only CymeVikVersion 310 must be
 * refused.
 */
using System;
using System.Linq;
using System.Xml;
using CymeVik.Business.ImportExport;
using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.ImportExport.Projects;
using CymeVik.Business.ImportExport.Upgrade;
using CymeVik.Business.ImportExport.VariableGroups;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using Xunit;

namespace CymeVik.Tests.Business
{
    public class VariableGroupExportTests
    {
        /// <summary>
        /// The code parameter lets a caller give the variable a code already held by a system
        /// variable, as the import test does with SiteCode.
        /// </summary>
        private static VariableGroup Vitals(string code = "SEX")
        {
            var group = new VariableGroup(1, 1, 5, false, false, VariableGroupCategory.Interval) { VariableGroupName = "Vitals", Description = "<b>Visit</b> vitals", DisplayOrder = 2 };
            var sex = group.CreateNewVariable();
            sex.VariableName = "Sex";
            sex.Code = code;
            sex.DisplayOrder = 1;
            sex.VariableType = VariableType.RadioButtonHorizontal;
            sex.RequiredType = RequiredType.YesValueCanNotBeNull;
            sex.CreateNewPickListElement(1, "Male");
            // A fractional value, so both export and import must keep 2.5 and not round it.
            sex.CreateNewPickListElement(2.5, "Other");
            // The range runs from -99 to -97 under the name Unknown; the import test checks that
            // the end value of -97 comes back.
            sex.CreateNewMissingValue(-99, -97, "Unknown");
            return group;
        }

        [Fact]
        public void AVariableGroupIsExportedAsTheImportReadsIt()
        {
            XmlDocument document = VariableGroupExporter.Export(Vitals());

            // The XPath requires the root type VariableGroup and the group's export id VGID-1.
            XmlElement groupNode = (XmlElement)document.SelectSingleNode("/cymeVik[@type='VariableGroup']/variableGroups/variableGroup[@id='VGID-1']");
            Assert.Same(ExportVersion.CurrentVersion, ImportExportUtils.GetVersion(ImportType.VariableGroup, document));
            Assert.Equal(VariableGroupCategory.Interval, IdConverter.GetCategoryFromText(groupNode.GetAttribute("category")));
            // InnerText equals the literal markup only if the description is written as text and
            // not as child elements.
            Assert.Equal("<b>Visit</b> vitals", groupNode["description"].InnerText);
            XmlElement variableNode = groupNode["variables"]["variable"];
            Assert.Equal("VID-1", variableNode.GetAttribute("id"));
            // Pick-list values are written as 1 and 2.5, in the order the elements were created.
            Assert.Equal(new[] { "1", "2.5" }, variableNode.SelectNodes("pickListElements/pickListElement/@value").Cast<XmlAttribute>().Select(a => a.Value));
        }

        [Fact]
        public void TheImportReadsEveryFieldBackAndRefusesACodeTakenBySystemVariables()
        {
            XmlElement groupNode = (XmlElement)VariableGroupExporter.Export(Vitals("SiteCode")).SelectSingleNode("//variableGroup");
            var group = new VariableGroup(1, 1, 5, false, false, VariableGroupCategory.Interval);

            // The import throws a plain Exception when the code is taken.
            var error = Assert.Throws<Exception>(() => new VariableDataImport().ImportData(group, false, null, false, false, groupNode));

            // The message ends with the duplicate codes, each followed by a comma and a space.
            Assert.EndsWith("Duplicates: SiteCode, ", error.Message);
            // The reader builds every field before refusing, so the copy read back can be compared.
            Variable copy = (Variable)group.Variables.Single();
            Assert.Equal(new[] { "SiteCode", "Sex" }, new[] { copy.Code, copy.VariableName });
            Assert.Same(VariableType.RadioButtonHorizontal, copy.VariableType);
            Assert.Equal(RequiredType.YesValueCanNotBeNull, copy.RequiredType);
            // Values compare as doubles, so the pick-list value 1 comes back as 1.0.
            Assert.Equal(new[] { 1.0, 2.5 }, copy.PickListElements.Select(p => p.PickListElementValue));
            Assert.Equal(-97.0, copy.MissingValues.Single().EndValue);
        }

        [Fact]
        public void AnOlderProjectFileIsUpgradedStepByStepAndAPre33FileIsRefused()
        {
            var document = new XmlDocument();
            // Version 345 with two intervals, the second with no intervalType, and three variables
            // spread over two groups.
            document.LoadXml("<cymeVik type='Project' version='345'><project><intervals><interval intervalType='Treatment' fixed='yes'/><interval fixed='no'/></intervals>"
                + "<variableGroups><variableGroup><variables><variable/><variable/></variables></variableGroup><variableGroup><variables><variable/></variables></variableGroup></variableGroups></project></cymeVik>");

            XmlDocument upgraded = new Upgrader().Upgrade(new ProjectImportOptions(), new ExportFileDataSource(document)).XmlDocument;

            Assert.Equal(ExportVersion.CurrentVersion.VersionAsString, upgraded.DocumentElement.GetAttribute("version"));
            Assert.Equal("no", upgraded.SelectSingleNode("//project/@customEntities").Value);
            // Intervals get ids IID1 and IID2 in document order. intervalType becomes
            // intervalUsageType, which is empty when absent, and fixed yes or no becomes type
            // Fixed or NonFixed.
            Assert.Equal(new[] { "IID1:Treatment:Fixed", "IID2::NonFixed" }, upgraded.SelectNodes("//interval").Cast<XmlElement>()
                .Select(i => i.GetAttribute("id") + ":" + i.GetAttribute("intervalUsageType") + ":" + i.GetAttribute("type")));
            // Variable ids run on across groups instead of restarting: three variables in two
            // groups give VID1 to VID3.
            Assert.Equal(new[] { "VID1", "VID2", "VID3" }, upgraded.SelectNodes("//variable/@id").Cast<XmlAttribute>().Select(a => a.Value));

            // From 3.40 the project's report gets a script and the footer loses its text alignment.
            var v340 = new XmlDocument();
            v340.LoadXml("<cymeVik type='Project' version='340'><project><reports><report/></reports><footer horizontalTextAlignment='Left'/></project></cymeVik>");
            upgraded = new Upgrader().Upgrade(new ProjectImportOptions(), new ExportFileDataSource(v340)).XmlDocument;
            Assert.NotNull(upgraded.SelectSingleNode("//project/reports/report/script"));
            Assert.False(((XmlElement)upgraded.SelectSingleNode("//project/footer")).HasAttribute("horizontalTextAlignment"));

            var old = new XmlDocument();
            // This document has no version attribute, only CymeVikVersion 310, and the refusal
            // message must contain "no longer supported".
            old.LoadXml("<cymeVik type='Project' CymeVikVersion='310'><project/></cymeVik>");
            Assert.Contains("no longer supported", Assert.Throws<Exception>(() => new Upgrader().Upgrade(new ProjectImportOptions(), new ExportFileDataSource(old))).Message);
        }
    }
}

/*
 * Runs the DataDictionaryToProject converter on workbooks written by DataDictionaryWorkbook and
 * reads the XML it writes. Each test gets its own folder, created in the constructor and deleted
 * with its contents in Dispose, so the fixed names dictionary.xlsx and project.xml never clash
 * between tests. Cases cover a full project export, a single-group export chosen with -vg,
 * workbooks missing a column, and a trigger condition under a comma-decimal culture.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using Xunit;

namespace CymeVik.Tests.DataDictionaryToProject
{
    public class DataDictionaryToProjectTests : IDisposable
    {
        // A relative folder: the converter's argument parser reads a leading "/" as a switch, so
        // absolute paths on Unix cannot be given.
        private readonly string _directory = "dd2p-" + Guid.NewGuid().ToString("N");

        public DataDictionaryToProjectTests()
        {
            Directory.CreateDirectory(_directory);
        }

        public void Dispose()
        {
            Directory.Delete(_directory, true);
        }

        /// <summary>
        /// Throws when the attribute is missing, so the test fails at the first absent attribute.
        /// </summary>
        private static string Attr(XmlNode node, string name)
        {
            return node.Attributes[name].Value;
        }

        [Fact]
        public void ConvertsAWorkbookIntoAProjectExportWithItsGroupsVariablesAndIntervals()
        {
            var input = DataDictionaryWorkbook.Write(_directory);
            var output = Path.Combine(_directory, "project.xml");

            // -i and -o name the workbook and the output file; -p and -s give the project and site
            // names checked below.
            var printed = DataDictionaryWorkbook.Run("-i", input, "-o", output, "-p", "Trial A", "-s", "Clinic 1");

            // The converter's errors are checked through its printed output, which must not
            // contain ERROR.
            Assert.DoesNotContain("ERROR", printed);
            var doc = new XmlDocument();
            doc.Load(output);
            Assert.Equal("Project", Attr(doc.DocumentElement, "type"));
            Assert.Equal("Clinic 1", Attr(doc.SelectSingleNode("/cymeVik/site"), "name"));
            var project = doc.SelectSingleNode("/cymeVik/project");
            Assert.Equal("Trial A", Attr(project, "name"));

            var groups = project.SelectNodes("variableGroups/variableGroup").Cast<XmlElement>().ToList();
            // Groups come out in workbook order, with the category text as typed.
            Assert.Equal(new[] { "Demographics:Project", "Vitals:Encounter" }, groups.Select(g => Attr(g, "name") + ":" + Attr(g, "category")));
            // "Yes, cannot be null" is written as "Yes, Can NOT Be Null", and Pick List keeps its
            // space.
            Assert.Equal(new[] { "AGE:Numeric:Yes, Can NOT Be Null", "SEX:Pick List:No" },
                groups[0].SelectNodes("variables/variable").Cast<XmlNode>().Select(v => Attr(v, "code") + ":" + Attr(v, "type") + ":" + Attr(v, "required")));
            // Exportable comes out in lower case, so Yes becomes yes.
            Assert.Equal(new[] { "WEIGHT:Numeric:no", "VISITDT:Date:yes", "NOTES:Text:yes" },
                groups[1].SelectNodes("variables/variable").Cast<XmlNode>().Select(v => Attr(v, "code") + ":" + Attr(v, "type") + ":" + Attr(v, "exportable")));

            var sex = groups[0].SelectSingleNode("variables/variable[@code='SEX']");
            // Each line of the pick-list cell (value, missing flag, name) becomes one element.
            Assert.Equal(new[] { "1:Male:no", "2:Female:no", "9:Refused:yes" },
                sex.SelectNodes("pickListElements/pickListElement").Cast<XmlNode>().Select(p => Attr(p, "value") + ":" + Attr(p, "displayName") + ":" + Attr(p, "missingValue")));
            var unknown = groups[0].SelectSingleNode("variables/variable[@code='AGE']/missingValues/missingValue");
            // The missing-values cell -99,-97,Unknown gives the begin, end and name attributes.
            Assert.Equal("-99..-97 Unknown", Attr(unknown, "begin") + ".." + Attr(unknown, "end") + " " + Attr(unknown, "name"));

            // Intervals name their groups by the export ids the groups were written under.
            var groupIds = groups.ToDictionary(g => Attr(g, "id"), g => Attr(g, "name"));
            var intervals = project.SelectNodes("intervals/interval").Cast<XmlElement>().ToList();
            // Fixed yes or no becomes type Fixed or NonFixed, baseline is lower-cased, and the
            // target length and unit go to target and targetTimeUnit.
            Assert.Equal(new[] { "Baseline:Fixed:yes:0 Days", "Week 4:NonFixed:no:4 Weeks" },
                intervals.Select(i => Attr(i, "name") + ":" + Attr(i, "type") + ":" + Attr(i, "baseline") + ":" + Attr(i, "target") + " " + Attr(i, "targetTimeUnit")));
            // "Demographics, Vitals" is split at the comma and each name is matched to its group's
            // id.
            Assert.Equal(new[] { "Demographics", "Vitals" }, intervals[0].SelectNodes("variableGroups/variableGroup").Cast<XmlNode>().Select(g => groupIds[Attr(g, "id")]));
            Assert.Equal(new[] { "Vitals" }, intervals[1].SelectNodes("variableGroups/variableGroup").Cast<XmlNode>().Select(g => groupIds[Attr(g, "id")]));
        }

        [Fact]
        public void TheVgOptionWritesAVariableGroupExportOfThatGroupOnly()
        {
            var input = DataDictionaryWorkbook.Write(_directory);
            var output = Path.Combine(_directory, "vitals.xml");

            // -vg, given without -p or -s, picks one group by name and switches the export type.
            var printed = DataDictionaryWorkbook.Run("-i", input, "-o", output, "-vg", "Vitals");

            Assert.DoesNotContain("ERROR", printed);
            var doc = new XmlDocument();
            doc.Load(output);
            Assert.Equal("VariableGroup", Attr(doc.DocumentElement, "type"));
            var group = doc.SelectSingleNode("/cymeVik/variableGroups/variableGroup");
            Assert.Equal("Vitals", Attr(group, "name"));
            // Demographics must be left out, so the whole document holds a single variableGroup.
            Assert.Single(doc.SelectNodes("//variableGroup"));
            Assert.Equal(new[] { "WEIGHT", "VISITDT", "NOTES" }, group.SelectNodes("variables/variable").Cast<XmlNode>().Select(v => Attr(v, "code")));
            Assert.Null(doc.SelectSingleNode("//interval"));
        }

        [Fact]
        public void IntervalsWithoutTheVariableGroupsColumnAreWrittenWithNoGroups()
        {
            // The Intervals sheet is written without its Variable Groups column.
            var input = DataDictionaryWorkbook.Write(_directory, "Variable Groups");
            var output = Path.Combine(_directory, "project.xml");

            var printed = DataDictionaryWorkbook.Run("-i", input, "-o", output);

            Assert.DoesNotContain("ERROR", printed);
            var doc = new XmlDocument();
            doc.Load(output);
            Assert.Equal(2, doc.SelectNodes("//interval").Count);
            Assert.Empty(doc.SelectNodes("//interval/variableGroups/variableGroup").Cast<XmlNode>());
        }

        [Fact]
        public void AWorkbookWithoutTheTypeColumnIsReportedAndNothingIsWritten()
        {
            // Without Type the Variables sheet cannot be processed, and the message names the
            // first variable, Age.
            var input = DataDictionaryWorkbook.Write(_directory, "Type");
            var output = Path.Combine(_directory, "project.xml");

            var printed = DataDictionaryWorkbook.Run("-i", input, "-o", output);

            Assert.Contains("ERROR: Unable to process variable: Age.", printed);
            // No output file exists after the failure.
            Assert.False(File.Exists(output));
        }

        [Fact]
        public void ATriggersDecimalConditionValueIsWrittenWithADotUnderACommaDecimalCulture()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            // de-DE uses a comma as its decimal separator, so a culture-bound conversion would
            // print 1,5.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                // The expected code shows how the arguments map: Show gives showVar, NOTES is the
                // variable shown, WEIGHT is compared, and "is greater than" gives >.
                var trigger = new global::DataDictionaryToProject.Trigger("Vitals", "Show", "NOTES", "WEIGHT", "is greater than", "1.5");

                Assert.Equal("showVar(#NOTES.getControl(), #WEIGHT > 1.5);", trigger.GetExpressionCode());
            }
            finally
            {
                // Restores the culture even when the assertion fails, so later tests on this
                // thread are not affected.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}

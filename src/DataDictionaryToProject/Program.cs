/*
 * Converts a spreadsheet data dictionary into an XML export file from the command line. Main
 * registers the options and lets ShouldExit validate them. It then builds a project and a site in
 * memory from the -p and -s names, asks SpreadsheetProcessor for the variable groups and, for a
 * project export, the intervals, and hands them to Export. The result is saved to the -o path.
 * With -vg the output holds only that group; without it, the output nests the site, the project,
 * every group and every interval. Any exception is printed as a one-line error, with the stack
 * trace added only under -verbose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.ImportExport.Projects;
using CymeVik.Business.ImportExport.SystemData;
using CymeVik.Business.ImportExport.VariableGroups;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Security;
using CymeVik.Business.Variables;
using CymeVik.Common.Core;

namespace DataDictionaryToProject
{
    class Program
    {

        /// <summary>
        /// Builds the XML in a fixed order: the root node, then the site, then the project node,
        /// then groups and intervals under the project node. The interval exporter is given the
        /// same exporter's GetExportId and runs after the groups have been written.
        /// </summary>
        public static XmlDocument Export(Project project, Site site, String variableGroupName, IList<VariableGroup> variableGroups, IList<Interval> intervals)
        {
            var exporter = new VariableGroupExporter();

            // variable group export
            if (variableGroupName != null)
            {
                // First is enough because GetVariableGroups returns a list holding just the named
                // group whenever a name is given.
                return VariableGroupExporter.Export(variableGroups.First());
            }

            var xmlDoc = new XmlDocument();
            var stNode = ImportExportUtils.CreateCymeVikNode(xmlDoc, ImportExportType.Project);

            SiteDataExport.AddSite(xmlDoc, stNode, site);

            var projectNode = new ProjectDataExport().ExportProject(xmlDoc, stNode, project, null, null, exporter);

            // add variable groups
            exporter.ExportVariableGroups(xmlDoc, projectNode, variableGroups);

            // add intervals
            new IntervalDataExport(exporter.GetExportId).ExportIntervals(xmlDoc, projectNode, intervals);

            return xmlDoc;
        }

        static void Main(string[] args)
        {

            var commandLine = new CommandLineArguments(args);


            // setup our command-line arguments and options
            commandLine.RegisterCommand("i  [input file]", "the data dictionary xslx file to convert.");
            commandLine.RegisterCommand("o  [output file]", "the project export file of the variable group \r\nexport file if 'vg' is specified.");
            commandLine.RegisterCommand("p  [project name]", "the project name to use for the export.");
            commandLine.RegisterCommand("s  [site name]", "the site name to use for the project export.");
            commandLine.RegisterCommand("vg [variable group name]", "the variable group to export.  This will create\r\na variable group exportfile rather than a project\r\nexport file.");
            commandLine.RegisterCommand("verbose", "print stack trace when error occurs");


            Console.WriteLine();
            Console.WriteLine("  Data Dictionary 2 STX Export v1.0");

            // ShouldExit returns true when the program should stop, including when only help
            // was requested.
            if (ShouldExit(commandLine))
                return;

            Console.WriteLine("-------------------------------------------------------------------------------");
            try
            {
                // A missing -p or -s falls back to the placeholder names. -vg defaults to null,
                // which selects a project export.
                var projectName = commandLine.GetArgument("p", "default project");
                var siteName = commandLine.GetArgument("s", "default site");
                var variableGroupToExport = commandLine.GetArgument("vg", null);

                // The project and site are built only from the option values, with -1 in the id
                // fields; nothing is loaded from a store.
                var project = new Project(-1, -1);
                project.ProjectName = projectName;

                var site = new Site();
                site.CustomerId = -1;
                site.SiteName = siteName;

                    // ShouldExit has already checked that -i and -o are present and that the input
                    // file exists, so these empty defaults are not reached.
                    var inputFile = commandLine.GetArgument("i", "");
                    var outputFile = commandLine.GetArgument("o", "");

                    var processor = new SpreadsheetProcessor();

                    var variableGroups = processor.GetVariableGroups(inputFile, variableGroupToExport);
                    // Intervals are read after the groups because each interval row is matched
                    // against the group names. A variable-group export holds no intervals, and its
                    // list holds only the one group, so the Intervals sheet is not read for it.
                    var intervals = variableGroupToExport == null ? processor.GetIntervals(inputFile, variableGroups) : null;
                    var xmlDoc = Export(project, site, variableGroupToExport, variableGroups, intervals);

                    // XmlDocument.Save overwrites any existing file at the output path.
                    xmlDoc.Save(outputFile);


            }
            catch (Exception e)
            {
                Console.Write("ERROR: ");
                Console.WriteLine(e.Message);
                // Without -verbose, only the exception message is shown.
                if (commandLine.Contains("verbose", false))
                {
                    Console.WriteLine();
                    Console.WriteLine("Stack Trace:");
                    Console.WriteLine(e.StackTrace);
                }
            }
        }


        /// <summary>
        /// Returns true when the caller should exit, after printing help or an error.
        /// </summary>
        private static bool ShouldExit(CommandLineArguments arguments)
        {
            // The help request is checked before everything else, so -i and -o need not be given
            // with it.
            if (arguments.ShouldPrintCommandLineArguments)
            {
                Console.WriteLine(arguments.GetCommandLineInfo());
                return true;
            }
            // The checks run in order and stop at the first failure; each failure prints the
            // command info and then one error line.
            if (!arguments.Contains("i", true))
            {
                Console.WriteLine(arguments.GetCommandLineInfo(true));
                Console.WriteLine("ERROR: Input file not specified.");
                return true;
            }
            if (!arguments.Contains("o", true))
            {
                Console.WriteLine(arguments.GetCommandLineInfo(true));
                Console.WriteLine("ERROR: Output file not specified.");
                return true;
            }

            var inputFile = arguments.GetArgument("i", "");

            // Only the input path is checked on disk. A bad output path fails later at Save and is
            // reported by Main's catch.
            if (!File.Exists(inputFile))
            {
                Console.WriteLine(arguments.GetCommandLineInfo(true));
                Console.WriteLine("ERROR: Input file does not exist: " + inputFile);
                return true;
            }
            return false;
        }
    }
}

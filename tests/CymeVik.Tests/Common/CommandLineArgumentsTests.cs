/*
 * Exercises the command-line parser and the SQL Server connection-string manager. The parser
 * checks cover switches with either prefix, flags without values, defaults, yes/no words and the
 * usage text. The connection-string checks cover values containing '=' or ';', which must survive
 * being read and rebuilt.
 */
using CymeVik.Common.Core;
using Xunit;

namespace CymeVik.Tests.Common
{
    public class CommandLineArgumentsTests
    {
        [Fact]
        public void SwitchesTakeTheFollowingValueAndAFlagTakesNone()
        {
            // "-i" and "/o" are both switches, and a name can be looked up with or without its
            // prefix. "-verbose" is followed by another switch, so it has no value.
            var arguments = new CommandLineArguments(new[] { "-i", "dictionary.xlsx", "/o", "out.xml", "-verbose", "-p", "Trial" });

            Assert.Equal("dictionary.xlsx", arguments["-i"]);
            Assert.Equal("out.xml", arguments["o"]);
            Assert.True(arguments.Contains("verbose"));
            Assert.Null(arguments["verbose"]);
            // With true as the second argument, Contains also requires a value, which this flag
            // lacks.
            Assert.False(arguments.Contains("verbose", true));
            Assert.Equal("Trial", arguments.GetArgument("p"));
            // A switch that is not present returns the default passed in.
            Assert.Equal("none", arguments.GetArgument("vg", "none"));
            Assert.False(arguments.ShouldPrintCommandLineArguments);
        }

        [Fact]
        public void NoArgumentsOrHelpAskForTheUsageText()
        {
            // An empty argument list asks for the usage text, which lists each registered command
            // with its dash.
            var none = new CommandLineArguments(new string[0]);
            none.RegisterCommand("i", "Input workbook");

            Assert.True(none.ShouldPrintCommandLineArguments);
            Assert.Contains("-i", none.GetCommandLineInfo());
            Assert.True(new CommandLineArguments(new[] { "-help" }).ShouldPrintCommandLineInfo);
        }

        [Fact]
        public void GetBoolReadsOnlyYesAndTrueWords()
        {
            var arguments = new CommandLineArguments(new[] { "-a", "Yes", "-b", "1", "-c" });

            Assert.True(arguments.GetBool("a"));
            // "1" and a switch with no value both read as false.
            Assert.False(arguments.GetBool("b"));
            Assert.False(arguments.GetBool("c"));
        }

        [Fact]
        public void ConnectionStringKeepsAnEqualsSignInAValueAndReadsYesAsIntegratedSecurity()
        {
            // The password keeps its '=' instead of being split at it, and "yes" reads as
            // integrated security.
            var manager = new SqlServerConnectionStringManager("Data Source=db;User ID=app;Password=pa=ss;Integrated Security=yes");

            Assert.Equal("pa=ss", manager.Password);
            Assert.True(manager.IntegratedSecurity);
        }

        [Fact]
        public void APasswordWithASemicolonStaysOneValueInTheConnectionString()
        {
            var manager = new SqlServerConnectionStringManager("Data Source=db;Initial Catalog=app;User ID=app");
            manager.Password = "pa;ss";

            // A password containing ';' is written, then the built string is read back; the
            // password must come back whole and the other keys unchanged. The last check reads the
            // same password from the string SqlConnectionStringBuilder produces.
            var read = new SqlServerConnectionStringManager(manager.ConnectionString);

            Assert.Equal("pa;ss", read.Password);
            Assert.Equal(new[] { "db", "app", "app" }, new[] { read.DataSource, read.InitialCatalog, read.UserId });
            Assert.Equal("pa;ss", new SqlServerConnectionStringManager(
                new System.Data.SqlClient.SqlConnectionStringBuilder { DataSource = "db", Password = "pa;ss" }.ConnectionString).Password);
        }
    }
}

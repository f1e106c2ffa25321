/*
 * Tests CsvReader parsing, CsvWriter output read back through CsvReader, and
 * DatabaseUtils.RemoveComments on SQL text. With true as its second argument, the reader takes the
 * first line as the header and serves each later record by column name through its indexer.
 */
using System.IO;
using System.Text;
using CymeVik.Common.Core.AdministrationTool;
using CymeVik.Common.Core.Csv;
using Xunit;

namespace CymeVik.Tests.Common
{
    public class CsvTests
    {
        [Fact]
        public void ReaderSplitsQuotedValuesAndLooksUpColumnsWithoutCase()
        {
            // Spaces outside quotes are dropped, so both " a1 " and ' "x,y" ' are trimmed. Quoted
            // values keep their commas, a doubled quote becomes one quote, and a line break inside
            // quotes stays in the value.
            var reader = new CsvReader("HelpId,Url,Title\r\n  a1 , \"x,y\" ,\"say \"\"hi\"\"\r\nnext\"\r\n", true);

            Assert.True(reader.NextLine());
            Assert.Equal("a1", reader["helpid"]);
            Assert.Equal("x,y", reader["URL"]);
            Assert.Equal("say \"hi\"\r\nnext", reader["Title"]);
            // The trailing line break ends the last record without starting an empty one.
            Assert.False(reader.NextLine());
        }

        [Fact]
        public void ReaderRejectsRepeatedHeadersAndTextAfterAClosingQuote()
        {
            // Header names are compared without case, so Name and name clash.
            Assert.Throws<System.Exception>(() => new CsvReader("Name,name\r\n", true));

            // The constructor accepts this input; the b after the closing quote fails only when
            // NextLine parses the line.
            var reader = new CsvReader("\"a\"b,c\n", false);
            Assert.Throws<System.Exception>(() => reader.NextLine());
        }

        [Fact]
        public void WriterOutputReadsBackToTheSameRecord()
        {
            var source = new CsvReader("Code,Label\nQ1,\"He said \"\"no\"\", then left\"\n", true);
            var text = new StringWriter();
            var writer = new CsvWriter(text);
            writer.WriteHeader(source);
            source.NextLine();
            // The label holds both a comma and quotes, so WriteLine must quote it again for the
            // copy to read back the same.
            writer.WriteLine(source);

            var copy = new CsvReader(text.ToString(), true);
            Assert.True(copy.NextLine());
            Assert.Equal("Q1", copy["Code"]);
            Assert.Equal("He said \"no\", then left", copy["Label"]);
        }

        [Fact]
        public void SqlCommentRemovalKeepsDashesInsideAStringLiteral()
        {
            // The quoted 'a--b' must survive, while the trailing -- comment is removed and the
            // space before it and the line break stay.
            var sql = new StringBuilder("INSERT INTO Note VALUES ('a--b') -- new note\r\nGO");

            Assert.Equal("INSERT INTO Note VALUES ('a--b') \r\nGO", DatabaseUtils.RemoveComments(sql));
        }
    }
}

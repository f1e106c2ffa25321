/*
 * Removes the alias-definition entries that the 3.4.06 step added, switches tinyint to bit in
 * SubjectReportTemplateAlias.csv.dt and rewrites SubjectReportTemplate.csv. The rewrite reads the
 * extracted CSV and changes only the Script, HeaderTemplate and Template cells, through
 * Patch_3_48_0010. The result is buffered in a MemoryStream and then added to the archive under
 * the same name in a single zip update.
 */
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using CymeVik.Common.Core.Csv;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Patch;

namespace CymeVik.Business.ImportExport.Raw.Upgrades {
  public static class UpgradeTo3Point4Point08 {
    public static void Upgrade( ZipFile zipFile ) {
      DeleteAliasDefinitionFiles( zipFile );
      RawUpgradeUtils.ChangeAllInMemory( zipFile, "SubjectReportTemplateAlias.csv.dt", "tinyint", "bit" );
      MakeChangesToSubjectReports( zipFile );
    }

    private static void DeleteAliasDefinitionFiles( ZipFile zipFile ) {
      RawUpgradeUtils.DeleteFileInZip( zipFile, "SubjectReportTemplateAliasDefinition.csv" );
      RawUpgradeUtils.DeleteFileInZip( zipFile, "SubjectReportTemplateAliasDefinition.csv.dt" );
    }

    public static void MakeChangesToSubjectReports( ZipFile zipFile ) {
      //create stream 
      //read subject report template
      //if this is the template script, then run the script through the patch
      //if this is the header template or the template, then run ProcessScriptBlocks, ProcessChartUdfs and ProcessRepeaterUdfs on it
      //if this is the footer template, nothing needs to happen
      //write the new file into the zip and return
      MemoryStream newFile = new MemoryStream();
      using ( StreamWriter writer = new StreamWriter( newFile ) ) {
        CsvWriter csvWriter = new CsvWriter( writer );
        InMemoryZipDataSource newDataSource;
        using ( Stream srtFile = ZipUtils.ExtractFile ( zipFile, "SubjectReportTemplate.csv" ) ) {
          CsvReader srtReader = new CsvReader( srtFile, true );
          // Both the header and each row loop over Header.Keys, so the cells of every output row
          // stay in the order of the header written here.
          foreach ( string column in srtReader.Header.Keys ) {
            csvWriter.Write ( column, true );
          }
          csvWriter.WriteLine ();

          while ( srtReader.NextLine() ) {
            foreach ( string fieldName in srtReader.Header.Keys ) {
              string content = srtReader[fieldName];
              // Column names match without regard to case, and any column other than these three
              // is written as it was read.
              if ( string.Equals( fieldName, "Script", System.StringComparison.OrdinalIgnoreCase ) ) {
                content = Patch_3_48_0010.ExpandCodesInScript( content );
              }
              else if ( string.Equals( fieldName, "HeaderTemplate", System.StringComparison.OrdinalIgnoreCase ) 
                     || string.Equals( fieldName, "Template", System.StringComparison.OrdinalIgnoreCase ) 
                     ) {
                // The three passes run in this order, each one working on the output of the one
                // before.
                content = Patch_3_48_0010.ProcessScriptBlocks(content);
                content = Patch_3_48_0010.ProcessChartUdfs( content );
                content = Patch_3_48_0010.ProcessRepeaterUdfs( content );
              }
    
              csvWriter.Write (content, false);
            }
            csvWriter.WriteLine ();
          }
        }
        // Flush moves the buffered text into newFile, and the rewind lets the data source read
        // from the start; without them the new entry would be short or empty.
        writer.Flush();
        newFile.Position = 0;
        newDataSource = new InMemoryZipDataSource ( newFile );
        // This call has to stay inside the using block, because disposing the StreamWriter also
        // closes newFile.
        AddOrReplaceFileInZip ( zipFile, "SubjectReportTemplate.csv", newDataSource);
      }
    }

    private static void AddOrReplaceFileInZip ( ZipFile zipFile, string fileName, InMemoryZipDataSource dataSource ) {
      zipFile.BeginUpdate ();
      zipFile.Add ( dataSource, fileName );
      zipFile.CommitUpdate ();
      // The data source is closed only after CommitUpdate, because the commit reads the source
      // stream.
      dataSource.CloseStream();
    }
  }
}

/*
 * Adds query support to an archive. Query, QueryRevision and QueryStatus are created first as
 * header-only tables with matching .dt files. Then Document.csv gets a QueryGlobalId column, and a
 * QueryDocument file pairing query and document GlobalIds is added.
 */
using ICSharpCode.SharpZipLib.Zip;

namespace CymeVik.Business.ImportExport.Raw.Upgrades {
  public static class UpgradeTo3Point5Point01 {
    public static void Upgrade( ZipFile zipFile ) {
      AddQueryTable( zipFile );
      AddQueryRevisionTable( zipFile );
      AddQueryStatusTable( zipFile );
      AddQueryGlobalIdToDocument( zipFile );
      AddQueryDocumentFile( zipFile );
    }

    /// <summary>
    /// Existing Document rows get an empty QueryGlobalId, so no document starts out linked to a
    /// query.
    /// </summary>
    private static void AddQueryGlobalIdToDocument( ZipFile zipFile ) {
      RawUpgradeUtils.AddColumnDefinition( zipFile, "Document.csv.dt", "QueryGlobalId", "16", "uniqueidentifier" );
      RawUpgradeUtils.AddColumnOfData( zipFile, "Document.csv", "QueryGlobalId", "" );
    }

    private static void AddQueryDocumentFile( ZipFile zipFile ) {
      RawUpgradeUtils.AddFile( zipFile, "QueryDocument.csv", @"QueryGlobalId,DocumentGlobalId" );
      RawUpgradeUtils.AddFile( zipFile, "QueryDocument.csv.dt", @"ColumnName,ColumnSize,DataTypeName
QueryGlobalId,16,uniqueidentifier
DocumentGlobalId,16,uniqueidentifier" );
    }

    /// <summary>
    /// Query keeps its subject, encounter and variable references as uniqueidentifiers and declares
    /// IsDeleted as bit, in line with the tinyint-to-bit switches made by earlier steps.
    /// </summary>
    private static void AddQueryTable( ZipFile zipFile ) {
      RawUpgradeUtils.AddFile( zipFile, "Query.csv", @"GlobalId,SubjectGlobalId,EncounterGlobalId,VariableGlobalId,TypeId,StatusId,Description,VariableValue,PickListDisplayName,IsDeleted,LastUpdateDate" );
      RawUpgradeUtils.AddFile( zipFile, "Query.csv.dt", @"ColumnName,ColumnSize,DataTypeName
GlobalId,16,uniqueidentifier
SubjectGlobalId,16,uniqueidentifier
EncounterGlobalId,16,uniqueidentifier
VariableGlobalId,16,uniqueidentifier
TypeId,4,int
StatusId,4,int
Description,500,varchar
VariableValue,2147483647,varchar
PickListDisplayName,256,varchar
IsDeleted,1,bit
LastUpdateDate,8,datetime" );
    }

    /// <summary>
    /// ActionTaken is a single char column; TypeId, StatusId and Description use the same types and
    /// sizes as in Query, beside the acting user and the action date.
    /// </summary>
    private static void AddQueryRevisionTable( ZipFile zipFile ) {
      RawUpgradeUtils.AddFile( zipFile, "QueryRevision.csv", @"QueryGlobalId,UserGlobalId,ActionDate,ActionTaken,TypeId,StatusId,Description,Comment" );
      RawUpgradeUtils.AddFile( zipFile, "QueryRevision.csv.dt", @"ColumnName,ColumnSize,DataTypeName
QueryGlobalId,16,uniqueidentifier
UserGlobalId,16,uniqueidentifier
ActionDate,8,datetime
ActionTaken,1,char
TypeId,4,int
StatusId,4,int
Description,500,varchar
Comment,500,varchar" );
    }

    /// <summary>
    /// QueryStatus repeats Query's subject, encounter and variable references and adds four
    /// datetime columns.
    /// </summary>
    private static void AddQueryStatusTable( ZipFile zipFile ) {
      RawUpgradeUtils.AddFile( zipFile, "QueryStatus.csv", @"QueryGlobalId,UserGlobalId,SubjectGlobalId,EncounterGlobalId,VariableGlobalId,StatusId,QueryStatusDate,SubjectActionDate,ProjectSubjectActionDate,EncounterActionDate" );
      RawUpgradeUtils.AddFile( zipFile, "QueryStatus.csv.dt", @"ColumnName,ColumnSize,DataTypeName
QueryGlobalId,16,uniqueidentifier
UserGlobalId,16,uniqueidentifier
SubjectGlobalId,16,uniqueidentifier
EncounterGlobalId,16,uniqueidentifier
VariableGlobalId,16,uniqueidentifier
StatusId,4,int
QueryStatusDate,8,datetime
SubjectActionDate,8,datetime
ProjectSubjectActionDate,8,datetime
EncounterActionDate,8,datetime
" );
    }
  }



}

/*
 * Adds the query tables to an export archive. Query, QueryRevision and QueryStatus each get a .csv
 * holding only its header row, plus a .csv.dt listing every column's name, size and type in header
 * order. QueryDocument is added the same way as a two-column link between queries and documents.
 * Document gains a QueryGlobalId column, with an empty string passed as its value.
 */
using ICSharpCode.SharpZipLib.Zip;

namespace CymeVik.Business.ImportExport.Raw.Upgrades
{
    public static class UpgradeTo3Point5Point01
    {
        public static void Upgrade(ZipFile zipFile)
        {
            AddQueryTable(zipFile);
            AddQueryRevisionTable(zipFile);
            AddQueryStatusTable(zipFile);
            AddQueryGlobalIdToDocument(zipFile);
            AddQueryDocumentFile(zipFile);
        }

        private static void AddQueryGlobalIdToDocument(ZipFile zipFile)
        {
            // QueryGlobalId is declared as a uniqueidentifier of size 16, the same as the GlobalId
            // column of Query.csv.
            RawUpgradeUtils.AddColumnDefintion(zipFile, "Document.csv.dt", "QueryGlobalId", "16", "uniqueidentifier");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Document.csv", "QueryGlobalId", "", null);            
        }

        private static void AddQueryDocumentFile(ZipFile zipFile)
        {
            const string FILE_HEADER = @"QueryGlobalId,DocumentGlobalId";
            const string DT_HEADER = @"ColumnName,ColumnSize,DataTypeName
QueryGlobalId,16,uniqueidentifier
DocumentGlobalId,16,uniqueidentifier";

            RawUpgradeUtils.AddFile(zipFile, "QueryDocument.csv", FILE_HEADER);
            RawUpgradeUtils.AddFile(zipFile, "QueryDocument.csv.dt", DT_HEADER);
        }

        private static void AddQueryTable(ZipFile zipFile)
        {
            // The columns here and the lines of DT_HEADER must stay in the same order. IsDeleted
            // is a bit of size 1, and VariableValue uses the largest int value as its size.
            const string FILE_HEADER = @"GlobalId,SubjectGlobalId,EncounterGlobalId,VariableGlobalId,TypeId,StatusId,Description,VariableValue,PickListDisplayName,IsDeleted,LastUpdateDate";
            const string DT_HEADER = @"ColumnName,ColumnSize,DataTypeName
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
LastUpdateDate,8,datetime";

            RawUpgradeUtils.AddFile(zipFile, "Query.csv", FILE_HEADER);
            RawUpgradeUtils.AddFile(zipFile, "Query.csv.dt", DT_HEADER);
        }

        private static void AddQueryRevisionTable(ZipFile zipFile)
        {
            // ActionTaken is a single char. The other columns follow the same name, size and type
            // line format used by every .dt file here.
            const string FILE_HEADER = @"QueryGlobalId,UserGlobalId,ActionDate,ActionTaken,TypeId,StatusId,Description,Comment";
            const string DT_HEADER = @"ColumnName,ColumnSize,DataTypeName
QueryGlobalId,16,uniqueidentifier
UserGlobalId,16,uniqueidentifier
ActionDate,8,datetime
ActionTaken,1,char
TypeId,4,int
StatusId,4,int
Description,500,varchar
Comment,500,varchar";

            RawUpgradeUtils.AddFile(zipFile, "QueryRevision.csv", FILE_HEADER);
            RawUpgradeUtils.AddFile(zipFile, "QueryRevision.csv.dt", DT_HEADER);
        }

        private static void AddQueryStatusTable(ZipFile zipFile)
        {
            // This table repeats the subject, encounter and variable ids. Besides the status date,
            // it keeps separate action dates for the subject, the project subject and the
            // encounter.
            const string FILE_HEADER = @"QueryGlobalId,UserGlobalId,SubjectGlobalId,EncounterGlobalId,VariableGlobalId,StatusId,QueryStatusDate,SubjectActionDate,ProjectSubjectActionDate,EncounterActionDate";
            const string DT_HEADER = @"ColumnName,ColumnSize,DataTypeName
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
";
            RawUpgradeUtils.AddFile(zipFile, "QueryStatus.csv", FILE_HEADER);
            RawUpgradeUtils.AddFile(zipFile, "QueryStatus.csv.dt", DT_HEADER);
        }
    }
}

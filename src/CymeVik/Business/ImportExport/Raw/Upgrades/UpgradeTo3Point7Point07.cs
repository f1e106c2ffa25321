/*
 * Upgrades an exported archive's tables in place from schema 3.7.06 to 3.7.07. Each table is a
 * pair of entries: a .csv data file and a .csv.dt definition file. The .dt file lists one line per
 * column with name, size and type. Upgrade first changes existing tables, adding columns, renaming
 * one and rewriting layout ids. It then adds four new tables that have no rows. Every step reads
 * and rewrites entries of the same open zipFile, so each later step sees what the earlier ones
 * wrote.
 */
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.ImportExport.Raw.Upgrades
{
    /// <summary>
    /// Upgrade from schema 3.7.06 to schema 3.7.07.
    /// </summary>
    public static class UpgradeTo3Point7Point07
    {
        /// <summary>
        /// Steps run in a fixed order on the one archive. Within each table, a column's definition
        /// is added before its data, so the .dt file and the .csv header stay in step.
        /// </summary>
        public static void Upgrade(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile)
        {
            AddFieldsToProject(zipFile);
            AddFieldsToSubject(zipFile);
            AddFieldsToUser(zipFile);
            ChangeObsoleteVariableLayouts(zipFile);
            ChangeVariableGroupLayoutsThatAreNone(zipFile);

            AddTableConversation(zipFile);
            AddTableConversationUser(zipFile);
            AddTableConversationMessage(zipFile);
            AddTableConversationMessageUser(zipFile);
        }

        /// <summary>
        /// Each new column takes two calls. One adds a definition line of name, size and type to
        /// Project.csv.dt. The other appends the given default to every row of Project.csv. If only
        /// one call ran, the data and definitions would disagree. Bit columns get "0" and varchar
        /// columns get an empty string.
        /// </summary>
        private static void AddFieldsToProject(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile)
        {
            RawUpgradeUtils.AddColumnDefinition(zipFile, "Project.csv.dt", "AnonymousDataEntry", "1", "bit");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Project.csv", "AnonymousDataEntry", "0");

            RawUpgradeUtils.AddColumnDefinition(zipFile, "Project.csv.dt", "Registration", "1", "bit");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Project.csv", "Registration", "0");

            RawUpgradeUtils.AddColumnDefinition(zipFile, "Project.csv.dt", "LoginUrl", "255", "varchar");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Project.csv", "LoginUrl", "");

            RawUpgradeUtils.AddColumnDefinition(zipFile, "Project.csv.dt", "SubjectScreeningOrEnrollmentUrl", "255", "varchar");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Project.csv", "SubjectScreeningOrEnrollmentUrl", "");
        }

        /// <summary>
        /// The same definition-then-data pattern applies to Users. A bit column uses size "1" and a
        /// varchar column uses "255".
        /// </summary>
        private static void AddFieldsToUser(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile)
        {
            RawUpgradeUtils.AddColumnDefinition(zipFile, "Users.csv.dt", "MultiFactorAuthentication", "1", "bit");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Users.csv", "MultiFactorAuthentication", "0");

            RawUpgradeUtils.AddColumnDefinition(zipFile, "Users.csv.dt", "IpInclusionFilter", "255", "varchar");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Users.csv", "IpInclusionFilter", "");

            RawUpgradeUtils.AddColumnDefinition(zipFile, "Users.csv.dt", "IpExclusionFilter", "255", "varchar");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Users.csv", "IpExclusionFilter", "");

            // Unlike the other bit columns added here, existing rows get "1" rather than "0".
            RawUpgradeUtils.AddColumnDefinition(zipFile, "Users.csv.dt", "ReceiveEmailNotifications", "1", "bit");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Users.csv", "ReceiveEmailNotifications", "1");
        }

        /// <summary>
        /// Subject repeats the four new Users columns under a "User" prefix, with the same sizes
        /// and defaults.
        /// </summary>
        private static void AddFieldsToSubject(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile)
        {
            RawUpgradeUtils.AddColumnDefinition(zipFile, "Subject.csv.dt", "UserMultiFactorAuthentication", "1", "bit");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Subject.csv", "UserMultiFactorAuthentication", "0");

            RawUpgradeUtils.AddColumnDefinition(zipFile, "Subject.csv.dt", "UserIpInclusionFilter", "255", "varchar");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Subject.csv", "UserIpInclusionFilter", "");

            RawUpgradeUtils.AddColumnDefinition(zipFile, "Subject.csv.dt", "UserIpExclusionFilter", "255", "varchar");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Subject.csv", "UserIpExclusionFilter", "");

            RawUpgradeUtils.AddColumnDefinition(zipFile, "Subject.csv.dt", "UserReceiveEmailNotifications", "1", "bit");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Subject.csv", "UserReceiveEmailNotifications", "1");

            // The rename has to reach both the header cell of the data file and the name in the
            // definition file. Otherwise the column would no longer match its definition.
            RawUpgradeUtils.ChangeHeaderRowValueInMemory(zipFile, "Subject.csv", "UserIsPhantom", "UserIsInternal");
            RawUpgradeUtils.ChangeAllInMemory(zipFile, "Subject.csv.dt", "UserIsPhantom", "UserIsInternal");
        }

        /// <summary>
        /// Only LayoutTemplateId cells that ShouldChangeLayoutId accepts are rewritten, and they
        /// become "0". All other cells keep their value.
        /// </summary>
        private static void ChangeObsoleteVariableLayouts(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile)
        {
            RawUpgradeUtils.ChangeColumnOfData
            (
                zipFile,
                "Variable.csv",
                "LayoutTemplateId",
                ShouldChangeLayoutId,
                v => "0"
            );
        }

        /// <summary>
        /// Ids 5, 6 and 7 match. For example, "6" returns true and is rewritten to "0". "4", an
        /// empty cell or a non-numeric value returns false, and the cell is left as it was.
        /// </summary>
        private static bool ShouldChangeLayoutId(string value)
        {
            return int.TryParse(value, out int id) && (id == 5 || id == 6 || id == 7);
        }

        /// <summary>
        /// In VariableGroup.csv, a layout id of 0 is rewritten to "1". All other ids are untouched.
        /// </summary>
        private static void ChangeVariableGroupLayoutsThatAreNone(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile)
        {
            RawUpgradeUtils.ChangeColumnOfData
            (
                zipFile,
                "VariableGroup.csv",
                "LayoutTemplateId",
                IsVariableGroupLayoutNone,
                v => "1"
            );
        }

        /// <summary>
        /// Only a cell that parses to exactly 0 matches. "0" and "00" both parse to 0, while an
        /// empty or non-numeric cell returns false.
        /// </summary>
        private static bool IsVariableGroupLayoutNone(string value)
        {
            return int.TryParse(value, out int id) && id == 0;
        }

        /// <summary>
        /// Each new table is created with a header line only and no rows. Its .dt file uses CRLF
        /// line endings and gives one line per column of name, size and type.
        /// </summary>
        private static void AddTableConversation(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile)
        {
            RawUpgradeUtils.AddFile(zipFile, "Conversation.csv", "GlobalId,CreateByUserGlobalId,Topic,CreateDate,CloseByUserGlobalId,CloseDate");
            RawUpgradeUtils.AddFile(zipFile, "Conversation.csv.dt", "ColumnName,ColumnSize,DataTypeName\r\nGlobalId,16,uniqueidentifier\r\nCreateByUserGlobalId,16,uniqueidentifier\r\nTopic,80,varchar\r\nCreateDate,8,datetime\r\nCloseByUserGlobalId,16,uniqueidentifier\r\nCloseDate,8,datetime\r\n");
        }

        private static void AddTableConversationUser(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile)
        {
            RawUpgradeUtils.AddFile(zipFile, "ConversationUser.csv", "ConversationGlobalId,UserGlobalId,Watching,HasEverRead,LastMessageNotificationSentCreateDate");
            RawUpgradeUtils.AddFile(zipFile, "ConversationUser.csv.dt", "ColumnName,ColumnSize,DataTypeName\r\nConversationGlobalId,16,uniqueidentifier\r\nUserGlobalId,16,uniqueidentifier\r\nWatching,1,bit\r\nHasEverRead,1,bit\r\nLastMessageNotificationSentCreateDate,8,datetime\r\n");
        }

        private static void AddTableConversationMessage(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile)
        {
            RawUpgradeUtils.AddFile(zipFile, "ConversationMessage.csv", "GlobalId,ConversationGlobalId,UserGlobalId,CreateDate,TypeId,DeleteDate,Text");
            // The Text column's size is int.MaxValue (2147483647), unlike the fixed sizes of the
            // other columns.
            RawUpgradeUtils.AddFile(zipFile, "ConversationMessage.csv.dt", "ColumnName,ColumnSize,DataTypeName\r\nGlobalId,16,uniqueidentifier\r\nConversationGlobalId,16,uniqueidentifier\r\nUserGlobalId,16,uniqueidentifier\r\nCreateDate,8,datetime\r\nTypeId,4,int\r\nDeleteDate,8,datetime\r\nText,2147483647,varchar\r\n");
        }

        private static void AddTableConversationMessageUser(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile)
        {
            RawUpgradeUtils.AddFile(zipFile, "ConversationMessageUser.csv", "ConversationGlobalId,ConversationMessageGlobalId,UserGlobalId,ReadDate");
            RawUpgradeUtils.AddFile(zipFile, "ConversationMessageUser.csv.dt", "ColumnName,ColumnSize,DataTypeName\r\nConversationGlobalId,16,uniqueidentifier\r\nConversationMessageGlobalId,16,uniqueidentifier\r\nUserGlobalId,16,uniqueidentifier\r\nReadDate,8,datetime\r\n");
        }
    }
}

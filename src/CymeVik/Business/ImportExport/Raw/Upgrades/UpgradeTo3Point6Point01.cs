/*
 * Adds three header-only tables with their .dt files. Email is keyed by GlobalId,
 * EmailProcessingError rows carry an EmailGlobalId, and UserEmail pairs user and email GlobalIds.
 */
using ICSharpCode.SharpZipLib.Zip;

namespace CymeVik.Business.ImportExport.Raw.Upgrades {
  public static class UpgradeTo3Point6Point01
  {
    public static void Upgrade( ZipFile zipFile )
    {
      EmailTable( zipFile );
      EmailProcessingErrorTable( zipFile );
      UserEmailTable( zipFile );
    }

    /// <summary>
    /// Body is sized 2147483647, the largest Int32 value, like Error and StackTrace below; SendTo
    /// and SentFrom allow 500 characters and Subject allows 1000.
    /// </summary>
    private static void EmailTable( ZipFile zipFile )
    {
      RawUpgradeUtils.AddFile( zipFile, "Email.csv", @"GlobalId,IntervalGlobalId,SubjectGlobalId,EmailTemplateGlobalId,PriorityId,SendTo,SentFrom,Subject,Body,CreateDate,SentDate" );
      RawUpgradeUtils.AddFile( zipFile, "Email.csv.dt", @"ColumnName,ColumnSize,DataTypeName
GlobalId,16,uniqueidentifier
IntervalGlobalId,16,uniqueidentifier
SubjectGlobalId,16,uniqueidentifier
EmailTemplateGlobalId,16,uniqueidentifier
PriorityId,4,int
SendTo,500,varchar
SentFrom,500,varchar
Subject,1000,varchar
Body,2147483647,varchar
CreateDate,8,datetime
SentDate,8,datetime" );
    }

    private static void EmailProcessingErrorTable( ZipFile zipFile )
    {
      RawUpgradeUtils.AddFile( zipFile, "EmailProcessingError.csv", @"EmailGlobalId,Error,StackTrace,DateOccurred" );
      RawUpgradeUtils.AddFile( zipFile, "EmailProcessingError.csv.dt", @"ColumnName,ColumnSize,DataTypeName
EmailGlobalId,16,uniqueidentifier
Error,2147483647,varchar
StackTrace,2147483647,varchar
DateOccurred,8,datetime" );
    }

    /// <summary>
    /// UserEmail holds only its two uniqueidentifier columns.
    /// </summary>
    private static void UserEmailTable( ZipFile zipFile ) {
      RawUpgradeUtils.AddFile( zipFile, "UserEmail.csv", @"UserGlobalId,EmailGlobalId" );
      RawUpgradeUtils.AddFile( zipFile, "UserEmail.csv.dt", @"ColumnName,ColumnSize,DataTypeName
UserGlobalId,16,uniqueidentifier
EmailGlobalId,16,uniqueidentifier" );
    }
  }
}

/*
 * Runs a patch script while checking each patch against the version stored in the database. The
 * constructor reads DbVersion from CymeVikSystem once. For each statement, the version and name
 * are taken from its header comment and compared part by part, and the patch is reported as Skip
 * or Execute.
 */
using System;
using System.Text.RegularExpressions;

namespace CymeVik.Common.Core.Db
{
  public class PatchProcessor : SqlScriptProcessor
  {
    /// <summary>
    /// Matches the version number and name of a patch from its header comment.
    /// </summary>
    private const string PatchNumberMatchRegex = @"-- ([0-9]{1,2}\.[0-9]{1,2}\.[0-9]{0,4})-([a-zA-Z0-9-_]*).sql";
    private readonly string _databaseVersion;

    public PatchProcessor(string connectionString, string sqlScriptFilePath)
      : base(connectionString, sqlScriptFilePath)
    {
      // Queried when the object is constructed, so the connection must already reach an existing
      // database.
      _databaseVersion = (string)new SqlExecutor(connectionString).SelectOneValue("SELECT Value FROM CymeVikSystem WHERE Attribute = 'DbVersion'");
    }

    protected override void ScriptStatementProcessed(string statement)
    {
      // A statement with no header such as "-- 1.2.3-name.sql" yields empty groups. The empty
      // version compares as 0, so against "2.0" it gives -1 and is reported as Skip.
      var match = Regex.Match(statement, PatchNumberMatchRegex);
      var versionNumber = match.Groups[1].Value;
      var patchName = match.Groups[2].Value;

      if (CompareVersionNumbers(versionNumber, _databaseVersion) <= 0)
      {
        OnItemProcessed(new SqlScriptProcessorEventArgs(new SqlScriptProcessorAction(SqlAction.Skip, SqlObjectType.Patch, versionNumber, patchName)));
        return;
      }

      OnItemProcessed(new SqlScriptProcessorEventArgs(new SqlScriptProcessorAction(SqlAction.Execute, SqlObjectType.Patch, versionNumber,
        patchName)));
    }

    /// <summary>
    /// Compares numerically part by part and treats missing or unparseable parts as 0. So "1.10" is
    /// greater than "1.9", and "2" equals "2.0".
    /// </summary>
    private static int CompareVersionNumbers(string left, string right)
    {
      var leftParts = (left ?? String.Empty).Split('.');
      var rightParts = (right ?? String.Empty).Split('.');
      for (var i = 0; i < Math.Max(leftParts.Length, rightParts.Length); i++)
      {
        int l, r;
        int.TryParse(i < leftParts.Length ? leftParts[i] : "0", out l);
        int.TryParse(i < rightParts.Length ? rightParts[i] : "0", out r);
        if (l != r)
          return l.CompareTo(r);
      }
      return 0;
    }
  }
}

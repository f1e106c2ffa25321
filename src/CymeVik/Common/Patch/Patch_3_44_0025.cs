/*
 * Moves the leading server-side block of each subject report template into the row's Script
 * column. It selects the ids whose Template starts with "<%" but not "<%=". For each, it cuts out
 * the "<% ... %>" block that begins at position 0, turns that block's HTML markup back into plain
 * script text, and writes the new Script and Template together. Other blocks stay in the template
 * unchanged.
 */
using System.Data.SqlClient;
using System.Linq;
using System.Text.RegularExpressions;
using CymeVik.Common.Core.Db;
using System.Data;
using System;
using System.Collections.Generic;

namespace CymeVik.Common.Patch
{
    public class Patch_3_44_0025 : IPatch
    {
        /// <summary>
        /// Written by Replacer during Regex.Replace and read by SaveNewScriptAndTemplate; Execute
        /// resets them per row so one template's script is not saved with another.
        /// </summary>
        private string _newTemplate;
        private string _newScript;

        public void Execute(string connectionString)
        {
            var executor = new SqlExecutor(connectionString);
            foreach (var id in GetSubjectReportTemplateId(executor)) {
                _newTemplate = null;
                // If the template has no closing "%>", nothing matches, _newScript stays null and
                // the template is saved unchanged.
                _newScript = null;
                var template = GetSubjectReportTemplate(executor, id);
                //get javascript
                PullOutScriptFromTemplate(template);
                SaveNewScriptAndTemplate(executor, id);
            }
        }

        private void SaveNewScriptAndTemplate(SqlExecutor executor, int id)
        {
            const string sqlQuery = "UPDATE dbo.SubjectReportTemplate SET Script = @ScriptValue, Template = @TemplateValue WHERE SubjectReportTemplateId = @IdValue";
            var paramScript = SqlExecutor.CreateSqlParameter("@ScriptValue", System.Data.SqlDbType.VarChar, int.MaxValue, _newScript);
            var paramTemplate = SqlExecutor.CreateSqlParameter("@TemplateValue", System.Data.SqlDbType.VarChar, int.MaxValue, _newTemplate);
            var paramId = SqlExecutor.CreateSqlParameter("@IdValue", System.Data.SqlDbType.Int, 4, id);

            executor.ExecuteNonQuery(sqlQuery, paramScript, paramTemplate, paramId);
        }

        private void PullOutScriptFromTemplate(string template)
        {
            // Singleline lets a block span lines, and the lazy ".*?" makes each match stop at the
            // nearest "%>".
            _newTemplate = Regex.Replace(template, @"<%(?<1>.*?)%>", Replacer, RegexOptions.Singleline);
        }

        private string Replacer(Match match)
        {
            var script = match.Groups[1].Value;
            // Only the block at the very start is extracted and removed by returning ""; later
            // blocks are returned whole.
            if (match.Index == 0) { //new script section
                _newScript = script;
                _newScript = Regex.Replace(_newScript, @"<[bB][rR][ ]*?[/]*?>" + "\r\n", "\r\n", RegexOptions.Singleline); //remove <br /> with end of line right after
                _newScript = Regex.Replace(_newScript, @"<[bB][rR][ ]*?[/]*?>", "\r\n", RegexOptions.Singleline);
                // Removes any "<...>" whose inside has none of & | < % ? :, such as "<span
                // class=x>". It runs before the entities are decoded, so decoded '<' and '>' are
                // not stripped.
                _newScript = Regex.Replace(_newScript, @"[<][^&|<%?:]*?[>]", "", RegexOptions.Singleline); //remove spans, etc.
                // The order matters: "&amp;&amp;" is decoded before the generic entities.
                _newScript = Regex.Replace(_newScript, @"&[aA][mM][pP];&[aA][mM][pP];", "&&", RegexOptions.Singleline);
                // Only a doubled "&amp;&amp;" is decoded; a single "&amp;" is left as is.
                _newScript = Regex.Replace(_newScript, @"&[gG][tT];", ">", RegexOptions.Singleline);
                _newScript = Regex.Replace(_newScript, @"&[lL][tT];", "<", RegexOptions.Singleline);
                _newScript = Regex.Replace(_newScript, @"&[nN][bB][sS][pP];", " ", RegexOptions.Singleline);
                return "";
            }
            return match.Groups[0].Value;
        }

        private static string GetSubjectReportTemplate(SqlExecutor executor, int id)
        {
            const string sqlQuery = "SELECT Template FROM dbo.SubjectReportTemplate WHERE SubjectReportTemplateId = @IdValue";
            var paramId = SqlExecutor.CreateSqlParameter("@IdValue", System.Data.SqlDbType.Int, 4, id);
            var result = executor.SelectOneValue(sqlQuery, paramId);
            return result.ToString();
        }

        private static IEnumerable<int> GetSubjectReportTemplateId(SqlExecutor executor)
        {
            const string sqlQuery =
            @"
SELECT SubjectReportTemplateId
FROM dbo.SubjectReportTemplate
WHERE SUBSTRING(Template, 1, 2) = '<%'
  AND SUBSTRING(Template, 1, 3) != '<%='";

            // The query runs when this method is called, so the id list is fixed before any row is
            // updated.
            return executor.Select(sqlQuery).AsEnumerable().Select(d => d.Field<int>("SubjectReportTemplateId"));
        }
    }
}

/*
 * Reads project email templates from stored procedures into ProjectEmailTemplate objects.
 * SelectProjectEmailData loads every returned row into a Hashtable keyed by project id.
 * SelectWelcomeEmailTemplate reads one project's welcome template. Both open the factory
 * connection and close it in a finally block, after the reader has been disposed.
 */
using System.Collections;
using System.Data.SqlClient;
using CymeVik.Business.Batch;
using CymeVik.Data.Core;

namespace CymeVik.Data.Dao
{
    public static class ProjectEmailTemplateDAO
    {
        public static IDictionary SelectProjectEmailData()
        {
            IDictionary emailTemplateTable = new Hashtable();
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.ProjectEmailTemplateSelect", null, null);
            SqlConnection connection = SqlConnectionFactory.Instance.Connection;
            cmd.Connection = connection; 
            try
            {
                connection.Open();
                // The using block disposes the reader before the finally block closes the
                // connection, including when reading throws.
                using (var dr = cmd.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        int projectId = SqlUtil.ReadIntValue(dr, "ProjectId");
                        
                        var ept = new ProjectEmailTemplate(projectId,
                                            SqlUtil.ReadStringValue(dr, "EmailBody"),
                                            SqlUtil.ReadStringValue(dr, "EmailFrom"),
                                            SqlUtil.ReadStringValue(dr, "EmailTo"),
                                            SqlUtil.ReadStringValue(dr, "EmailSubject"),
                                            SqlUtil.ReadStringValue(dr,"NameForSubjectDataEntry"),
                                            SqlUtil.ReadStringValue(dr,"ProjectName")
                                            );

                        // Hashtable.Add throws ArgumentException when two rows share a ProjectId,
                        // which ends the whole call with no partial dictionary returned.
                        emailTemplateTable.Add(projectId, ept);
                    }
                }
                // An empty result set returns an empty Hashtable, not null.
                return emailTemplateTable;
            }
            finally
            {
                connection.Close();
            }
        }
        public static ProjectEmailTemplate SelectWelcomeEmailTemplate(int projectId)
        {
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.ProjectEmailTemplateWelcomeSelect", null, null);
            cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            SqlConnection connection = SqlConnectionFactory.Instance.Connection;
            cmd.Connection = connection; 
            try
            {
                connection.Open();
                using (var dr = cmd.ExecuteReader())
                {
                    // Only the first row is read and any later rows are ignored; an empty result
                    // returns null.
                    if (dr.Read())
                    {
                        var emailTemplate = new ProjectEmailTemplate(projectId,
                                                       SqlUtil.ReadStringValue(dr, "EmailBody"),
                                                       SqlUtil.ReadStringValue(dr, "EmailFrom"),
                                                       SqlUtil.ReadStringValue(dr, "EmailTo"),
                                                       SqlUtil.ReadStringValue(dr, "EmailSubject"),
                                                       "",
                                                       SqlUtil.ReadStringValue(dr, "ProjectName")
                            );
                        return emailTemplate;
                    }
                    return null;
                  
                }
            }
            finally
            {
                connection.Close();
            }
        }
    }
}

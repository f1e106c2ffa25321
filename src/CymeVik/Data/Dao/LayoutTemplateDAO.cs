/*
 * Reads every layout template row from a stored procedure into a Hashtable of LayoutTemplate
 * objects keyed by LayoutTemplateId.
 */
using System.Collections;
using System.Data.SqlClient;
using System.Data.SqlTypes;

using CymeVik.Business.Variables;
using CymeVik.Data.Core;

namespace CymeVik.Data.Dao
{
	/// <summary>
	/// Class to interact with the database to retrieve Layout Templates.
	/// </summary>
	public sealed class LayoutTemplateDAO
	{
		/// <summary>
		/// Retrieves a list of LayoutTemplate objects
		/// </summary>
		/// <returns>
		/// IDictionary of LayoutTemplate objects.
		/// </returns>
		public static IDictionary SelectAllData()
		{
			SqlCommand sqlCommand = SqlUtil.CreateSqlCommand("dbo.LayoutTemplateAllSelect");
			IDictionary courses = new Hashtable();

			// The connection is opened here and closed in the finally block, so it is released
			// after the return and also when reading throws.
			SqlConnection connection = SqlConnectionFactory.Instance.Connection;

			sqlCommand.Connection = connection;
			connection.Open();

			try
			{
				using (SqlDataReader reader = sqlCommand.ExecuteReader())
				{
					while (reader.Read())
					{
						// Each column is read by name, so the constructor argument order, not the
						// column order, must match LayoutTemplate.
						LayoutTemplate template = new LayoutTemplate(
							SqlUtil.ReadStringValue(reader, "Description", false),
							SqlUtil.ReadStringValue(reader, "LayoutTemplateFooter", false),
							SqlUtil.ReadStringValue(reader, "LayoutTemplateHeader", false),
							SqlUtil.ReadIntValue(reader, "LayoutTemplateId"),
							SqlUtil.ReadStringValue(reader, "LayoutTemplateName", false),
							SqlUtil.ReadStringValue(reader, "LayoutTemplateOverrideFooter", false),
							SqlUtil.ReadStringValue(reader, "LayoutTemplateOverrideHeader", false),
							SqlUtil.ReadIntValue(reader, "LayoutTemplateTypeId"),
							SqlUtil.ReadStringValue(reader, "LayoutTemplate", false));
						// Hashtable.Add throws if two rows share a LayoutTemplateId, so the
						// procedure must return each id only once.
						courses.Add(template.LayoutTemplateId, template);
					}
				}
				return courses;
			}
			finally
			{
				connection.Close();
			}
		}

		private LayoutTemplateDAO()
		{}
	}
}

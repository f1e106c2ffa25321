/*
 * Loads a schema snapshot of a SQL Server database through a SqlExecutor and reports how it
 * differs from another snapshot. Table names are read once in the constructor, and each becomes a
 * Table object keyed by name. Domains and indexes are queried lazily the first time the Domains or
 * Indexes properties are read. GetDifference combines the table count, domain and index reports,
 * then asks each table for its own differences, and returns everything as one text report.
 */
using System;
using System.Collections;
using System.Data;
using System.Text;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Common.Core.Db.MetaData
{
	public sealed class Database
	{
		public ICollection Tables
		{
			get { return _tables.Values; }
		} 
		
		private IList _domains;
		/// <summary>
		/// Table objects keyed by the name exactly as INFORMATION_SCHEMA returns it; 101 is only
		/// the initial capacity.
		/// </summary>
		private IDictionary _tables = new Hashtable(101);
		private IList _indexes;
		private SqlExecutor _executor;

		/// <summary>
		/// Only tables are loaded here, and only if the database exists. Otherwise Tables stays
		/// empty, but Domains and Indexes will still query the executor when first read.
		/// </summary>
		public Database (SqlExecutor executor)
		{
			_executor = executor;

			if (_executor.Exists())
			{
				Initialize();
			}
		}
		
		public Table GetTable(string tableName)
		{
			return (Table) _tables[tableName];
		}

		/// <summary>
		/// Checks run in this order: table count, domains, indexes, then each of this database's
		/// tables looked up by name. A table that exists only in the other database appears only in
		/// the count line, because only this side's tables are iterated. Example: 3 tables against
		/// 2 adds a line reading Number of tables do not match (3 vs. 2).
		/// </summary>
		public string GetDifference(Database otherDatabase)
		{
			StringBuilder difference = new StringBuilder();

			if (Tables.Count != otherDatabase.Tables.Count)
			{
				difference.Append(string.Format("\n* Number of tables do not match ({0} vs. {1})", 
					Tables.Count, otherDatabase.Tables.Count));
			}

			// Both helpers return null when they find nothing, and appending a null string to a
			// StringBuilder adds nothing.
			difference.Append(GetDomainDifferences(otherDatabase));
			difference.Append(GetIndexDifferences(otherDatabase));

			foreach (Table thisTable in Tables)
			{
				Table otherTable = otherDatabase.GetTable(thisTable.Name);

				if (otherTable == null)
				{
					difference.Append("Table (" + thisTable.Name + ") is in one database, but not the other");
				}
				else
				{
					difference.Append(thisTable.GetDifference(otherTable));
				}
			}

			return difference.ToString();
		}

		/// <summary>
		/// Pairs each of this database's domains with one in the other database at the position
		/// CollectionUtils.GetIndex returns, where -1 means absent. It then appends whatever
		/// Domain.GetDifference reports for that pair. Domains that exist only in the other
		/// database show up only in the count line.
		/// </summary>
		private string GetDomainDifferences(Database otherDatabase)
		{
			string difference = string.Empty;

			if (Domains.Count != otherDatabase.Domains.Count)
			{
				difference += string.Format("\n* Number of domains do not match ({0} vs. {1})",
					Domains.Count, otherDatabase.Domains.Count);
			}

			foreach (Domain domain in Domains)
			{
				int index = CollectionUtils.GetIndex(otherDatabase.Domains, domain);

				if (index == -1)
				{
					difference += string.Format("\n* Could not find domain {0} in both Dbs", domain.Name);
				}
				else
				{
					Domain otherDomain = (Domain) otherDatabase.Domains[index];
					string domainDifference = domain.GetDifference(otherDomain);
					
					if (domainDifference != null)
					{
						difference += string.Format("\n* Domain {0} doesn't match in both DBs: {1}", 
							domain.Name, domainDifference);
					}
				}
			}

			// Null rather than an empty string tells the caller there were no differences.
			if (StringUtils.IsEmpty(difference))
			{
				return null;
			}

			return difference;
		}

		private string GetIndexDifferences(Database otherDatabase)
		{
			string difference = string.Empty;

			if (Indexes.Count != otherDatabase.Indexes.Count)
			{
				difference += string.Format("\n* Number of indexes do not match ({0} vs. {1})",
					Indexes.Count, otherDatabase.Indexes.Count);
			}

			foreach (Index index in Indexes)
			{
				int indexOf = CollectionUtils.GetIndex(otherDatabase.Indexes, index);

				if (indexOf == -1)
				{
					difference += string.Format("\n* Could not find index {0} in both Dbs", index.Name);
				}
				else
				{
					Index otherIndex = (Index) otherDatabase.Indexes[indexOf];
					string indexDifference = index.GetDifference(otherIndex);
					
					if (indexDifference != null)
					{
						difference += string.Format("\n* Index {0} doesn't match in both DBs: {1}", 
							index.Name, indexDifference);
					}
				}
			}

			if (StringUtils.IsEmpty(difference))
			{
				return null;
			}

			return difference;
		}

		/// <summary>
		/// Filled on first read and kept for the life of this object, so later schema changes are
		/// not seen.
		/// </summary>
		private IList Domains
		{
			get
			{
				if (_domains == null)
				{
					SelectDomains();
				}
				return _domains;
			}
		}

		private IList Indexes
		{
			get
			{
				if (_indexes == null)
				{
					SelectIndexes();
				}
				return _indexes;
			}
		}

		private void Initialize()
		{
			string sql = "SELECT TABLE_NAME FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_TYPE = 'BASE TABLE'";
			DataSet data = _executor.Select(sql);

			foreach (DataRow row in data.Tables[0].Rows)
			{
				string tableName = (string)row["TABLE_NAME"];
				// Hashtable.Add throws on a key that is already present, so a repeated name is
				// skipped and the first Table object is kept.
				if (!_tables.Contains(tableName))
				{
					_tables.Add(tableName, new Table(_executor, tableName));
				}
			}
		}

		/// <summary>
		/// Builds one Domain per row, in DOMAIN_NAME order. A NULL default becomes an empty string,
		/// and NULL numeric columns become SqlInt32.Null rather than zero.
		/// </summary>
		private void SelectDomains()
		{
			string sql = "SELECT DOMAIN_NAME, DATA_TYPE, CHARACTER_MAXIMUM_LENGTH, NUMERIC_PRECISION, NUMERIC_SCALE, DATETIME_PRECISION, DOMAIN_DEFAULT FROM INFORMATION_SCHEMA.DOMAINS ORDER BY DOMAIN_NAME";

			DataSet data = _executor.Select(sql);
			_domains = new ArrayList();

			foreach (DataRow row in data.Tables[0].Rows)
			{
				string domainName = (string)row["DOMAIN_NAME"];
				string dataType = (string)row["DATA_TYPE"];
				string defaultValue = (row["DOMAIN_DEFAULT"] == DBNull.Value) ? "" : (string)row["DOMAIN_DEFAULT"];
				System.Data.SqlTypes.SqlInt32 maxCharLength = (row["CHARACTER_MAXIMUM_LENGTH"] == DBNull.Value) ? System.Data.SqlTypes.SqlInt32.Null : (System.Data.SqlTypes.SqlInt32)(int)row["CHARACTER_MAXIMUM_LENGTH"];
				// The value is unboxed as byte first because unboxing must name the exact boxed
				// type, and this column is read as a byte. Only then is it widened to int.
				System.Data.SqlTypes.SqlInt32 numericPrecision = (row["NUMERIC_PRECISION"] == DBNull.Value) ? System.Data.SqlTypes.SqlInt32.Null : (System.Data.SqlTypes.SqlInt32)(int)(byte)row["NUMERIC_PRECISION"];
				System.Data.SqlTypes.SqlInt32 numericScale = (row["NUMERIC_SCALE"] == DBNull.Value) ? System.Data.SqlTypes.SqlInt32.Null : (System.Data.SqlTypes.SqlInt32)(int)row["NUMERIC_SCALE"];
				Domain domain = new Domain(domainName, dataType, maxCharLength, numericPrecision, numericScale, defaultValue);

				_domains.Add(domain);
			}
		}

		/// <summary>
		/// Builds one Index per catalog row for user tables and records up to three key columns for
		/// each index. A position with no column yields an empty string.
		/// </summary>
		private void SelectIndexes()
		{
			string sql = @"
SELECT 'TableName' = o.name,
  'IndexName'    = i.name,
  'IsClustered'  = CASE WHEN (i.status & 16) <> 0 THEN 'Y' ELSE 'N' END,
  'IsIgnoreDups' = CASE WHEN (i.status & 1)  <> 0 THEN 'Y' ELSE 'N' END,
  'IsUnique'     = CASE WHEN (i.status & 2)  <> 0 THEN 'Y' ELSE 'N' END,
  'IsPrimaryKey' = CASE WHEN (i.status & 2048)  <> 0 THEN 'Y' ELSE 'N' END,
  'IsUniqueKey'  = CASE WHEN (i.status & 4096)  <> 0 THEN 'Y' ELSE 'N' END,
  'Column1'      = INDEX_COL(o.name, indid, 1),
  'Column2'      = INDEX_COL(o.name, indid, 2),
  'Column3'      = INDEX_COL(o.name, indid, 3)
FROM sysindexes i INNER JOIN sysobjects o ON o.id = i.id
WHERE i.indid < 255  -- ignore blobs (255)
  AND o.type = 'U' -- user table
  AND (i.status & 8388608) = 0 -- ignore auto created indexes
ORDER BY i.name
";

			DataSet data = _executor.Select(sql);
			_indexes = new ArrayList(256);

			foreach (DataRow row in data.Tables[0].Rows)
			{
				string tableName = (string)row["TableName"];
				string indexName = (string)row["IndexName"];
				string isClustered = (string)row["IsClustered"];
				string isIgnoreDups = (string)row["IsIgnoreDups"];
				string isUnique = (string)row["IsUnique"];
				string isPrimaryKey = (string)row["IsPrimaryKey"];
				string isUniqueKey = (string)row["IsUniqueKey"];
				string column1 = (row["Column1"] == DBNull.Value) ? string.Empty : (string)row["Column1"];
				string column2 = (row["Column2"] == DBNull.Value) ? string.Empty : (string)row["Column2"];
				string column3 = (row["Column3"] == DBNull.Value) ? string.Empty : (string)row["Column3"];
				Index index = new Index(tableName, indexName, isClustered, isIgnoreDups, isUnique, isPrimaryKey, isUniqueKey, column1, column2, column3);

				_indexes.Add(index);
			}
		}
	}
}

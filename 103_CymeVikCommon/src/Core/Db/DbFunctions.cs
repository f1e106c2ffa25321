/*
 * Copies a SQL Server database's table data out to one text file per table and loads such files
 * back in. ExportData walks the table metadata held in _database and writes <Table>.txt for each
 * table through the inherited Export, skipping tables listed in an exclude file. LoadDatabase can
 * first delete all rows in reverse DDL order. It then rebuilds the metadata, runs
 * dbo.AddSystemData, and loads the files in the order their CREATE TABLE statements appear in the
 * DDL file, so parent tables fill before tables that reference them. Each file is read by
 * DbExportFileReader and inserted row by row through one parameterized command per table,
 * committed in batches.
 */
using System;
using System.IO;
using System.Data.SqlClient;
using System.Data;
using CymeVik.Common.Core.Db.MetaData;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Common.Core.Db
{

    /// <summary>
    /// Builds on SqlExecutor for connections and statement execution; both constructor arguments go
    /// straight to the base class.
    /// </summary>
    public class DbFunctions : SqlExecutor
    {
        /// <summary>
        /// Table and column metadata that drives both export and load; LoadDatabase replaces it so
        /// loading sees the current schema.
        /// </summary>
        private Database _database;


        /// <summary>
        /// Takes the file name without its directory and cuts it at the first dot, so
        /// C:\dump\Orders.txt gives Orders and a.b.txt gives a; a name with no dot makes Substring
        /// throw ArgumentOutOfRangeException.
        /// </summary>
        public static String GetTableNameFromFileName(String fileName)
        {
            FileInfo f = new FileInfo(fileName);
            String name = f.Name;
            name = name.Substring(0, name.IndexOf("."));
            return name;
        }

        public DbFunctions(string webConfigPath, string databaseName) : base(webConfigPath, databaseName)
        {
            // Metadata is read once here and reused by every later ExportData call on this
            // instance.
            _database = new Database(this);
        }


        public void AddSystemData()
        {
            // LoadDatabase runs this before any file is loaded.
            ExecuteStoredProcedure("dbo.AddSystemData");
        }


        public void ExportData(String rootPath, String tableExcludeFile, TextWriter textWriter)
        {
            // The output folder is deleted recursively and recreated, so files from an earlier
            // export never mix with this one.
            if(Directory.Exists(rootPath))
            {
                Directory.Delete(rootPath, true);
            }
            Directory.CreateDirectory(rootPath);

            // Both the exclude list and each table name are upper-cased, so matching ignores case;
            // the list is split on CRLF, one table name per line.
            String text = FileUtils.GetFileText(tableExcludeFile).ToUpper();
            System.Collections.IList excludeTables = StringUtils.GetListFromDelimiter(text, "\r\n");

            foreach(Table table in this._database.Tables)
            {
                if(excludeTables.Contains(table.Name.ToUpper()))
                {
                    textWriter.WriteLine("Ignoring Table: " + table.Name);
                    continue;
                }
                
                textWriter.WriteLine("Exporting Table: " + table.Name);
                
                // Writes rootPath\Orders.txt for table Orders, which GetTableNameFromFileName
                // turns back into Orders on load.
                StreamWriter writer = new StreamWriter(rootPath + "\\" + table.Name + ".txt", false);
                Export(table.Name, table.Columns, writer);
                writer.Flush();
                writer.Close();
            }
        }

        public void LoadDatabase(String ddlFilePath, String rootPath, bool deleteFirst, TextWriter textWriter)
        {
            // before is reset after the delete, so the final message times only the load.
            DateTime before = DateTime.Now;
            if(deleteFirst)
            {
                DeleteAllData(ddlFilePath);
                textWriter.WriteLine("Data DELETE took: " + (DateTime.Now - before));
                before = DateTime.Now;
            }

            // refresh database structure, we may have just recreated it
            _database = new Database(this);
            
            AddSystemData();

            // Only files whose table appears in a CREATE TABLE of the DDL file are loaded.
            System.Collections.ICollection files = SortByCreationOrder(ddlFilePath, Directory.GetFiles(rootPath));
            foreach(String file in files)
            {
                textWriter.WriteLine("Loading Table: " + GetTableNameFromFileName(file));
                LoadFile(file);
            }
            DateTime after = DateTime.Now;
            textWriter.WriteLine("Data load took: " + (after - before));
        }

        private static SqlCommand CreateInsertCommand(String sql, System.Collections.IList columns)
        {
            SqlCommand command = new SqlCommand(sql);
            System.Collections.IList parameters = CreateParameters(columns);
            CollectionUtils.AddAll(command.Parameters, parameters);
            return command;
        }

        /// <summary>
        /// Image columns keep their own type so SetParameterValues can give them byte arrays; every
        /// other column is sent as VarChar(8000) text, leaving SQL Server to convert it to the
        /// column type. Each name is @ plus the column name, the same key SetParameterValues uses
        /// to find it.
        /// </summary>
        private static System.Collections.IList CreateParameters(System.Collections.IList columns)
        {
            System.Collections.IList result = new System.Collections.ArrayList();
            for(int i=0; i<columns.Count; i++)
            {
                Column column = (Column)columns[i];
                if(column.SqlDataType == SqlDbType.Image)
                {
                    SqlParameter p = new SqlParameter("@" + column.Name, column.SqlDataType);
                    result.Add(p);
                }
                else
                {
                    SqlParameter p = new SqlParameter("@" + column.Name, SqlDbType.VarChar, 8000);
                    result.Add(p);
                }
            }
            return result;
        }


        /// <summary>
        /// Deletes every row of each table created in the DDL, last-created first, so rows that
        /// reference other tables go before the rows they reference.
        /// </summary>
        private void DeleteAllData(String ddlFilePath)
        {
            System.Collections.ICollection tables = GetTablesInOrder(ddlFilePath);
            tables = CollectionUtils.ReverseOrder(tables);
            foreach (String table in tables)
            {
                Execute("DELETE FROM " + table);
            }
        }

        /// <summary>
        /// Builds one INSERT with a parameter per column. When the table has an identity column,
        /// SET IDENTITY_INSERT ... ON is prepended in the same batch so the exported identity
        /// values are kept.
        /// </summary>
        private string GetInsertStatement(DbExportFileReader reader, System.Collections.ICollection columns)
        {
            String identityColumn =
                "SELECT COALESCE(MAX(1), 0) " +
                "FROM syscolumns " +
                "WHERE id=OBJECT_ID('" + reader.TableName.Replace("'", "''") + "') " +
                "AND status & 0x80 <> 0";

            // MAX(1) over the matching syscolumns rows is 1 when any row has status bit 0x80 set
            // and NULL when none does; COALESCE turns that NULL into 0.
            bool hasIdentityColumn = ((int)SelectOneValue(identityColumn)) == 1;

            string columnParameters = StringUtils.GetDelimitedString(columns, ",", "@");
            string columnNames = StringUtils.GetDelimitedString(columns, ",");

            String identityInsert = "SET IDENTITY_INSERT " + reader.TableName + " ON\r\n";
            string insert = "INSERT INTO " + reader.TableName + " (" + columnNames + ") VALUES (" + columnParameters + ")";
            if(hasIdentityColumn)
            {
                return identityInsert + insert;
            }
            else
            {
                return insert;
            }

        }

        /// <summary>
        /// Inserts every row of one export file into the table named by the file, reusing a single
        /// connection and command for all rows.
        /// </summary>
        private void LoadFile(String filename)
        {
            DbExportFileReader reader = new DbExportFileReader(filename, this);
            Table table = this._database.GetTable(reader.TableName);
            String sql = GetInsertStatement(reader, table.Columns);
            SqlCommand command = CreateInsertCommand(sql, table.Columns);
            
            command.Connection = GetConnection();
            command.Connection.Open();
            // Rows go in under a transaction that is committed and restarted in batches.
            command.Transaction = command.Connection.BeginTransaction();
            int insertCount = 0;
            while(reader.HasNext)
            {
                SetParameterValues(reader.NextRow, table.Columns, command);
                
                ExecuteSingleNonQuery(command, false, command.Connection);

                
                // insertCount is checked before it is incremented, so the first commit comes after
                // row 1 and later ones after rows 1001, 2001 and so on; the Commit after the loop
                // covers the rest.
                if(insertCount % 1000 == 0)
                {
                    command.Transaction.Commit();
                    command.Transaction = command.Connection.BeginTransaction();
                }
                insertCount++;

            }
            command.Transaction.Commit();
            command.Connection.Close();
        }

        /// <summary>
        /// Assigns row fields to parameters by position, so the fields must come in the table's
        /// column order. Only the first row.Length columns are set; later parameters keep their
        /// previous value. A non-empty Image field is base64-decoded to bytes; an empty field
        /// becomes DBNull on a nullable column and stays an empty string otherwise.
        /// </summary>
        private static void SetParameterValues(String[] row, System.Collections.IList columns, System.Data.SqlClient.SqlCommand command)
        {
            for(int i=0; i<row.Length; i++)
            {
                Column column = (Column)columns[i];
                String value = row[i];
                
                if(column.SqlDataType == SqlDbType.Image && value.Length != 0)
                {
                    command.Parameters["@" + column.Name].Value = Convert.FromBase64String(value);
                }
                else if(value.Length == 0 && column.IsNullable)
                {
                    command.Parameters["@" + column.Name].Value = DBNull.Value;
                }
                else
                {
                    command.Parameters["@" + column.Name].Value = value;
                }
            }
        }


        /// <summary>
        /// Sorts the files in order of table creation so
        /// that we don't attempt to insert data into a table
        /// that has a foreign key relationship to another table
        /// that hasn't been inserted yet.
        /// 
        /// We sort them according to the original DDL file.
        /// We iterate through the DDL and look for table names,
        /// keep a hashtable of table names to filenames,
        /// and return the files in the order we find the table names in.
        /// </summary>
        /// <param name="fileNames"></param>
        /// <returns></returns>
        private System.Collections.ICollection SortByCreationOrder(String ddlFilePath, String[] fileNames)
        {
            // Keys are upper-cased table names, so Orders.txt and ORDERS.dat clash and
            // Hashtable.Add throws ArgumentException.
            System.Collections.IDictionary filesByTableName = new System.Collections.Hashtable();

            foreach (String fileName in fileNames)
            {
                String simpleTableName = GetTableNameFromFileName(fileName);
                String tableName = simpleTableName.ToUpper();
                filesByTableName.Add(tableName, fileName);
            }

            System.Collections.IList files = new System.Collections.ArrayList();
            System.Collections.ICollection tables = GetTablesInOrder(ddlFilePath);
            
            // A file whose table is never created in the DDL is dropped; a table created twice in
            // the DDL yields its file twice.
            foreach(string table in tables)
            {
                String name = table.ToUpper();
                if(filesByTableName.Contains(name))
                {
                    String file = (String)filesByTableName[name];
                    files.Add(file);
                }
            }
            return files;
        }

        /// <summary>
        /// Finds each CREATE TABLE in an upper-cased copy of the DDL but cuts the name from the
        /// original text, so its case survives. The name runs to the next "(", has its whitespace
        /// removed and loses everything up to its first dot, so "CREATE TABLE dbo.Orders (" gives
        /// Orders.
        /// </summary>
        private System.Collections.ICollection GetTablesInOrder(String ddlFilePath)
        {
            String texts = FileUtils.GetFileText(ddlFilePath);
            String textu = texts.ToUpper();
            System.Collections.IList result = new System.Collections.ArrayList();
            String signal = "CREATE TABLE ";
            int index = textu.IndexOf(signal);
            while(index != -1)
            {
                index += signal.Length;
                int end = textu.IndexOf("(", index);
                String tableName = texts.Substring(index, end - index);
                tableName = StringUtils.RemoveAllWhitespace(tableName);
                if(tableName.IndexOf(".") != -1)
                {
                    int dot = tableName.IndexOf(".") + 1;
                    tableName = tableName.Substring(dot, tableName.Length - dot);
                }
                result.Add(tableName);
                // The search resumes just past the start of the found name.
                index = textu.IndexOf(signal, index + 1);
            }
            return result;
        }
    }
}

using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.IO;
using System.Text;

using CymeVik.Common.Core.Exceptions;

namespace CymeVik.Data.Core
{
	/// <summary>
	/// Provides utility methods for manipulating binary data, such as
	/// the contents of a database image field.
	/// </summary>
	public sealed class ImageUtils
	{
		/// <summary>
		/// Retrieves a Document and VariableValue from the database.
		/// </summary>
		/// <remarks>
		/// The Document is written to the documentFileStream given.  The caller 
		/// is ultimately responsible for flushing the stream, but this method
		/// calls flush after each block copy.  The VariableValue is returned.
		/// </remarks>
		/// <param name="command">
		/// A SqlCommand object with the appropriate parameters for the image saving
		/// stored procedure.  The command's connection must already be
		/// open. It is the responsibility of the caller to close it.
		/// </param>
		/// <param name="documentFileStream">
		/// A Stream to write the data to.
		/// </param>
		/// <returns>
		/// Returns the variableValue.
		/// </returns>
		public static string SelectDocument(SqlCommand command, Stream documentFileStream)
		{
			string variableValue = string.Empty;
			int bufferSize = 1024;
			byte[] outByte = new Byte[bufferSize];
			long retVal;
			long startIndex = 0;

			BinaryWriter outWriter = new BinaryWriter(documentFileStream);

			// SequentialAccess streams the Document column, so columns must be read in order:
			// VariableValue before Document.
			using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.SequentialAccess))
			{
				int varValIndex = reader.GetOrdinal("VariableValue");
				int docIndex = reader.GetOrdinal("Document");

				// With no row the stream is left empty and string.Empty is returned.
				if (reader.Read())
				{
					variableValue = reader.GetString(varValIndex);

					// Reset the starting byte for the new BLOB.
					startIndex = 0;

					//this method fills the array, and tells us how many bytes were copied
					retVal = reader.GetBytes(docIndex, startIndex, outByte, 0, bufferSize);

					// A full buffer means more may follow; a short read marks the last chunk.
					// Example: 2500 bytes gives reads of 1024, 1024, then 452.
					while (retVal == bufferSize)
					{
						// The whole buffer is written only when it was filled completely.
						outWriter.Write(outByte);
						outWriter.Flush();

						//set the start index
						startIndex += bufferSize;

						//renew the array
						retVal = reader.GetBytes(docIndex, startIndex, outByte, 0, bufferSize);
					}

					// Write the remaining buffer.
					outWriter.Write(outByte, 0, (int) retVal);
					outWriter.Flush();
				}
			}
			return variableValue;
		}

		/// <summary>
		/// Takes in the the connection and a few commands and handles the writing to the
		/// db of the binary data.
		/// </summary>
		/// <remarks>
		/// Inserts bytes read from a BinaryReader object into the imagePointerParameter that is the first paramter.
		/// </remarks>
		/// <param name="connection"></param>
		/// <param name="insertCommand"></param>
		/// <param name="addDocumentCommand"></param>
		/// <param name="documentPointerParameter"></param>
		/// <param name="documentOffsetParameter"></param>
		/// <param name="documentDataParameter"></param>
		/// <param name="documentFileStream"></param>
		public static void AddDocument(SqlConnection connection,
			SqlCommand insertCommand, SqlCommand addDocumentCommand,
			SqlParameter documentPointerParameter, SqlParameter documentOffsetParameter,
			SqlParameter documentDataParameter, Stream documentFileStream)
		{
			int offset = 0;
			int bufferSize = 1024;

			// The insert and all chunk writes share one transaction so a partly written document
			// is never committed.
			SqlTransaction transaction = connection.BeginTransaction();

			insertCommand.Transaction = transaction;
			addDocumentCommand.Transaction = transaction;

			// assign params in the appropriate collection
			SqlBinary pointer = InsertDataAndGetDocumentPointer(insertCommand);

			documentPointerParameter.Value = pointer;
			documentOffsetParameter.Value = offset;

			using (BinaryReader reader = new BinaryReader(documentFileStream))
			{
				try
				{
					byte[] buffer = reader.ReadBytes(bufferSize);

					while (buffer.Length > 0)
					{
						documentDataParameter.Value = buffer;

						addDocumentCommand.ExecuteNonQuery();

						// Offset moves by the buffer size, which matches the bytes sent because
						// only the final chunk can be shorter, and nothing is sent after it.
						offset += bufferSize;

						documentOffsetParameter.Value = offset;

						buffer = reader.ReadBytes(bufferSize);
					}

					transaction.Commit();
				}
				catch (SqlException se)
				{
					// Only SqlException triggers a rollback; other exceptions leave the
					// transaction open until the connection is closed.
					transaction.Rollback();
					SqlUtil.HandleSqlException(se);
				}
			}
		}

		/// <summary>
		/// Stores a variable value's document through {procedurePrefix}Insert, which writes the
		/// row (keys, file name as the value, updating user) and returns a pointer, and
		/// {procedurePrefix}Update, which takes the file in chunks at that pointer.
		/// </summary>
		public static void AddVariableValueDocument(SqlConnection connection, string procedurePrefix, CymeVik.Data.Value.BinaryDocumentInfo info, params SqlParameter[] keyParameters)
		{
			SqlCommand insertCommand = SqlUtil.CreateSqlCommand(procedurePrefix + "Insert", connection);
			insertCommand.Parameters.AddRange(keyParameters);
			insertCommand.Parameters.Add(SqlUtil.CreateVarcharParam("VariableValue", 256, info.FileName));
			insertCommand.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", info.UserId));
			insertCommand.Parameters.Add(SqlUtil.CreateBinaryPointerParam("Pointer", true));

			SqlCommand updateCommand = SqlUtil.CreateSqlCommand(procedurePrefix + "Update", connection);
			updateCommand.Parameters.Add(SqlUtil.CreateBinaryPointerParam("Pointer"));
			updateCommand.Parameters.Add(SqlUtil.CreateIntParam("Offset"));
			updateCommand.Parameters.Add(SqlUtil.CreateImageParam("Data", 1024));

			AddDocument(connection, insertCommand, updateCommand, updateCommand.Parameters["@Pointer"],
				updateCommand.Parameters["@Offset"], updateCommand.Parameters["@Data"], info.Stream);
		}

		/// <summary>
		/// We need this to insert the mother record of image table.
		///
		/// Note:
		/// This is used by the add document method of this class too.
		/// </summary>
		/// <description>
		/// That mother record contains a pointer to the
		/// varbinary column (actualCOL in database table) which
		/// we needto write the image data to in chunks.
		/// We need to retreive the pointer value to the image
		/// and use it to write image data in chunks.
		/// </description>
		/// <param name="command"></param>
		/// <returns>
		/// returns type SqlBinary which is a pointer to the
		/// location in the image column the data will be stored to
		/// </returns>
		public static SqlBinary InsertDataAndGetDocumentPointer(SqlCommand command)
		{
			SqlBinary pointer = SqlBinary.Null;

			try
			{
				command.ExecuteNonQuery();
				// The insert procedure must return the pointer in an output parameter named
				// "@Pointer".
				object pointerValue = command.Parameters["@Pointer"].Value;
				if (!(pointerValue is DBNull))
				{
					pointer = (SqlBinary) (byte[]) pointerValue;
				}
			}
			catch (SqlException sqlException)
			{
				SqlUtil.HandleSqlException(sqlException);
			}

			// A null pointer means no row was found; the message lists every parameter to show
			// which record.
			if (pointer.IsNull)
			{
				string msg = "Could not find database record for: ";
				for (int i = 0; i < command.Parameters.Count; i++)
				{
					msg += command.Parameters[i].ParameterName + ": " +
						command.Parameters[i].Value;
				}
				throw new CymeVikException(ExceptionErrorType.InvalidData, msg);
			}

			return pointer;
		}

		#region Private Constructors

		/// <summary>
		/// We do not need to instantiate this class.
		/// </summary>
		private ImageUtils()
		{ }

		#endregion
	}
}

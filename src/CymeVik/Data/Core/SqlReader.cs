/*
 * Maps each row of a command's result onto the public properties of T by column name. The
 * constructor runs the reader and resolves every column to a property once, renamed through the
 * optional override map; callers then loop Read and SetProperties per row and dispose to release
 * the reader. Column order in _columns matches reader ordinals, which SetProperties relies on.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Reflection;

namespace CymeVik.Data.Core
{
	public class SqlReader<T> : IDisposable
	{
		readonly SqlDataReader _reader;
		readonly List<Column> _columns = new List<Column>();

		public SqlReader(SqlCommand command, IDictionary<string, string> databaseToObjectOverrides = null)
		{
			var objectType = typeof(T);
			_reader = command.ExecuteReader();

			for (var i = 0; i < _reader.FieldCount; i++)
			{
				var column = new Column();
				column.PropertyType = _reader.GetFieldType(i);

				var fieldName = _reader.GetName(i);
				string propertyName;
				// Overrides are keyed by database column name, so {"user_id": "UserId"} sends
				// column user_id to property UserId.
				fieldName = databaseToObjectOverrides != null && databaseToObjectOverrides.TryGetValue(fieldName, out propertyName) ? propertyName : fieldName;

				column.ObjectPropertyInfo = objectType.GetProperty(fieldName, BindingFlags.Instance | BindingFlags.Public);
				if (column.ObjectPropertyInfo == null)
				{
					// Any column without a matching property fails construction rather than being
					// skipped.
					throw new Exception("Object does not have a Property named: " + fieldName);
				}

				_columns.Add(column);
			}
		}

		public bool Read() {
			return _reader.Read();
		}

		public T SetProperties(T target) {
			for (var i = 0; i < _columns.Count; i++) {
				var column = _columns[i];
				// DBNull becomes null, so nullable properties receive null and conversions below
				// are skipped.
				var value = _reader.IsDBNull(i) ? null : _reader.GetValue(i);

				if (value != null) {
					if (column.PropertyType == typeof(decimal)) {
						value = (double)(decimal)value;
					}
					else if (column.PropertyType == typeof(byte)) {
						// A byte becomes bool: 1 gives true and every other value, such as 0 or 2,
						// gives false.
						value = (byte) value == 1;
					}
					else if (column.PropertyType == typeof(byte[])) {
						value = new System.Data.Linq.Binary((byte[]) value);
					}
				}

				if (column.ObjectPropertyInfo.GetSetMethod(true) == null) {
					throw new Exception("No Set for Property " + column.ObjectPropertyInfo.Name);
				}

				column.ObjectPropertyInfo.SetValue(target, value, null);
			}
			return target;
		}

		public void Dispose()
		{
			if (_reader != null) _reader.Dispose();
		}

		class Column
		{
			public Type PropertyType { get; set; }
			public PropertyInfo ObjectPropertyInfo { get; set; }
		}
	}
}

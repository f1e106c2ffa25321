/*
 * Collects the variable ids of value rows that were added, modified or deleted, and joins them
 * with commas through StringUtils.GetDelimitedString. Unchanged rows are skipped, and duplicate
 * ids are kept.
 */
using System.Collections;
using System.Data;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Xsd;
using VariableDataEntryDataSet = CymeVik.Data.Xsd.VariableDataEntryDataSet;
using VariableValueRow = CymeVik.Data.Xsd.VariableDataEntryDataSet.VariableValueRow;

namespace CymeVik.Business.Subjects
{
	public sealed class SubjectUtils
	{
		public static string GetModifiedVariableValues(VariableDataEntryDataSet dataSet)
		{
			IList ids = new ArrayList();
			foreach (VariableValueRow row in dataSet.VariableValue)
			{
				//Added & Modified
				if (row.RowState == DataRowState.Modified || row.RowState == DataRowState.Added)
				{
					ids.Add(row.VariableId);
				}
				
				//Deleted.
				if (row.RowState == DataRowState.Deleted)
				{
					// A deleted row has no current version, so its id is read from the Original
					// version.
					int variableId = (int)row["VariableId", DataRowVersion.Original];
					ids.Add(variableId);
				}
			}
			
			return StringUtils.GetDelimitedString(ids, ",");
		}

		//Utility classes should not have a public or default constructor.
		private SubjectUtils()
		{
		}
	}
}

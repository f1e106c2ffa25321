/*
 * Static entry points for filter lists and for filter create, read, update and delete operations,
 * delegating to FilterDAO and FilterFacade. Only the project list call adds work of its own: it
 * fills a shortened DisplayWhereClause on each row.
 */
using System;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.DataSetNS.Filters
{
	public static class FilterManager
	{
		#region Getting Multiple Filters

		public static FilterDataSet.FilterDataTable SelectAllInProjectListData(int projectId)
		{
			FilterDataSet.FilterDataTable data = CymeVik.Data.Dao.FilterDAO.SelectAllInProjectListData(projectId);
			// List rows show at most 50 characters of the raw where clause, plus "...".
			SetDisplayWhereClauseOnFilterDataSet(50, data);
			return data;
		} // method


		[System.Obsolete("Use ServiceLocator<IFilterService>.Instance.GetFilters()")]
		public static FilterDataSet.FilterDataTable SelectListForOutputInterval(int projectId, int? outputIntervalGroupId)
		{
			FilterDataSet.FilterDataTable data = 
				CymeVik.Data.Dao.FilterDAO.SelectListData(projectId, outputIntervalGroupId);
			return data;
		} // method

		#endregion


		#region Filter CRUD

		public static Filter SelectData(int userId, int filterId, bool isReferenceIdExportable, bool isNameExportable)
		{
			return CymeVik.Data.Facade.FilterFacade.SelectData(
				userId,
				filterId,
				isReferenceIdExportable,
				isNameExportable);
		} // method


		public static void UpdateData(Filter filter)
		{
			CymeVik.Data.Facade.FilterFacade.UpdateData(filter);
		} // method


		public static void DeleteFilter(Int32 filterId)
		{
			CymeVik.Data.Dao.FilterDAO.Delete(filterId);
		} // method


		public static void Copy(Int32 filterIdToCopy, Int32 lastUpdateUserId)
		{
			CymeVik.Data.Dao.FilterDAO.Copy(filterIdToCopy, lastUpdateUserId);
		} // method

		#endregion


		#region Private Methods

		/// <summary>
		/// For a 60-character raw clause with maxLength 50, the result is the first 50 characters
		/// followed by "...", 53 characters in all; shorter clauses are copied as they are.
		/// AcceptChanges afterwards keeps this display value from counting as a row edit.
		/// </summary>
		private static void SetDisplayWhereClauseOnFilterDataSet(int maxLength, FilterDataSet.FilterDataTable data)
		{
			for (int i = 0; i < data.Count; i++)
			{
				FilterDataSet.FilterRow row = data[i];
				string whereClause = row.RawWhereClause;
				
				if (whereClause.Length > maxLength)
				{
					string newWhereClause = whereClause.Substring(0, maxLength) + "...";
					row.DisplayWhereClause = newWhereClause;
				} // if
				else
				{
					row.DisplayWhereClause = whereClause;
				} // else
				row.AcceptChanges();
			} // for each row
		} // method

		#endregion

	} // class FilterManager
} // namespace

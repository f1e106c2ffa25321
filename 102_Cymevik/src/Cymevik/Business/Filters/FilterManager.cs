/*
 * Static entry point for filter operations that passes calls straight to FilterDAO or
 * FilterFacade. The list overload that takes only a project id also post-processes each returned
 * row, filling DisplayWhereClause with a shortened copy of RawWhereClause. The overload taking an
 * output interval group id leaves that column as the DAO returned it.
 */
using System;
using CymeVik.Data.Dao;
using CymeVik.Data.Facade;
using CymeVik.Data.Xsd;
using System.Data.SqlTypes;

namespace CymeVik.Business.Filters
{
    public sealed class FilterManager
    {
        #region Constructors

        private FilterManager()
        {
        }

        #endregion

        #region Public Methods

        public static FilterDataSet SelectListData(int projectId)
        {
            FilterDataSet filterDataSet = FilterDAO.SelectListData(projectId);
            // Display text is capped at 50 characters of the raw clause plus "...".
            SetDisplayWhereClauseOnFilterDataSet(50, filterDataSet);
            return filterDataSet;
        }

        public static FilterDataSet SelectListData(int projectId, SqlInt32 outputIntervalGroupId)
        {
            FilterDataSet filterDataSet = FilterDAO.SelectListData(projectId, outputIntervalGroupId);
            return filterDataSet;
        }

        public static Filter SelectData(Int32 userId, int filterId, bool isReferenceIdExportable, bool isNameExportable)
        {
            return FilterFacade.SelectData(userId,
                                           filterId,
                                           isReferenceIdExportable, isNameExportable);
        }

        public static void UpdateData(Filter filter)
        {
            FilterFacade.UpdateData(filter);
        }

        #region Delete and Copy Filter Methods
        public static void DeleteFilter(int filterId)
        {
            FilterDAO.Delete(filterId);
        }

        public static void Copy(int filterIdToCopy, int lastUpdateUserId)
        {
            FilterDAO.Copy(filterIdToCopy, lastUpdateUserId);
        }

        #endregion

        #endregion

        #region Private Methods

        /// <summary>
        /// Example with maxLength 50: a 60-character clause becomes its first 50 characters plus
        /// "...", 53 characters in all. A clause of exactly 50 characters is copied unchanged.
        /// </summary>
        private static void SetDisplayWhereClauseOnFilterDataSet(int maxLength, FilterDataSet dataSet)
        {
            for (int i = 0; i < dataSet.Filter.Count; i++)
            {
                FilterDataSet.FilterRow row = dataSet.Filter[i];

                string rawWhereClause = row.RawWhereClause;
                if (rawWhereClause.Length > maxLength)
                {
                    string displayWhereClause = rawWhereClause.Substring(0, maxLength) + "...";
                    row.DisplayWhereClause = displayWhereClause;
                }
                else
                {
                    row.DisplayWhereClause = rawWhereClause;
                }
                // AcceptChanges marks the row unchanged, so the computed display text is not
                // treated as a pending edit if the dataset is later used for updates.
                row.AcceptChanges();

            }
        }
        #endregion
    }
}

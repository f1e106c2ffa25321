/*
 * Static entry points for output interval groups: copy, delete and the group list pass ids
 * straight to the data-access class, while loading and saving go through the facade and work with
 * OutputIntervalGroup objects. UpdateData saves a group and then rebuilds that same instance's
 * interval objects, so callers keep using it afterwards.
 */
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Dao;
using CymeVik.Data.Facade;
using CymeVik.Data.Xsd;
using CymeVik.Core;

namespace CymeVik.Business.IntervalsNS
{
    public static class OutputIntervalManager
    {
        #region Static Methods
        public static void CopyOutputIntervalGroup(int outputIntervalGroupIdToCopy, int lastUpdateUserId)
        {
            OutputIntervalGroupDAO.Copy(outputIntervalGroupIdToCopy, lastUpdateUserId);
        }

        public static void Delete(int outputIntervalGroupId)
        {
            OutputIntervalGroupDAO.Delete(outputIntervalGroupId);
        }

        public static string GetOutputIntervalGroupName(int outputIntervalGroupId)
        {
            // Loads the whole group just to read its name, passing -1 as the user id; nothing is
            // written through this object.
            OutputIntervalGroup outputIntervalGroup = OutputIntervalFacade.SelectData(-1, outputIntervalGroupId);
            return outputIntervalGroup.IntervalGroupName;
         }


        public static OutputIntervalGroup SelectData(int userId, int outputIntervalGroupId)
        {
            return OutputIntervalFacade.SelectData(userId, outputIntervalGroupId);
        }

        public static OutputIntervalDataSet.OutputIntervalGroupDataTable SelectGroupListData(int projectId)
        {
            return OutputIntervalGroupDAO.SelectListData(projectId);
        }

        public static void UpdateData(OutputIntervalGroup outputIntervalGroup)
        {
            // The save must come first, because RefreshData then drops every cached OutputInterval
            // and creates a new one for each row that is not deleted. Interval objects fetched
            // before the save are no longer the ones the group holds.
            OutputIntervalFacade.UpdateData(outputIntervalGroup);

            // now that the record has been updated in the database, we need to discard our local copy in favor of the complete updated version
            outputIntervalGroup.RefreshData();
        }
        #endregion Static Methods
    }
}

/*
 * Static operations on output interval groups: copy, delete, name lookup, loading and saving
 * through OutputIntervalGroupDAO. Saving goes through UpdateData, which validates the group,
 * normalizes each interval and sets the group's modified flag before the DAO write.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.Core;
using CymeVik.Business.Data.Dao.Intervals;
using CymeVik.Business.Intervals;

using CymeVik.Data.Core;

namespace CymeVik.Business.Managers
{
    public class OutputIntervalManager
    {
        /// <summary>
        /// Copies an OutputIntervalGroup.
        /// </summary>
        public static void CopyOutputIntervalGroup(int outputIntervalGroupIdToCopy)
        {
            OutputIntervalGroupDAO.Copy(outputIntervalGroupIdToCopy);
        }

        public static void Delete(int outputIntervalGroupId)
        {
            OutputIntervalGroupDAO.Delete(outputIntervalGroupId, (SqlContext)null);
        }

        public static string GetOutputIntervalGroupName(int outputIntervalGroupId)
        {
            return OutputIntervalGroupDAO.GetName(outputIntervalGroupId);
        }

        public static OutputIntervalGroup SelectData(int userId, int outputIntervalGroupId)
        {
            return OutputIntervalGroupDAO.Get(outputIntervalGroupId);
        }

        public static List<OutputIntervalGroup> SelectGroupListData(int projectId)
        {
            return OutputIntervalGroupDAO.GetList(projectId);
        }

        public static void UpdateData(OutputIntervalGroup outputIntervalGroup)
        {
            // Overlap is checked before any interval is aligned, so a rejected group leaves its
            // intervals untouched and nothing is saved.
            if (outputIntervalGroup.DoesAnyIntervalOverlap())
            {
                throw new Exception("Cannot save OutputIntervalGroup because there are intervals that overlap");
            }
            Boolean isModified = false;
            // Every interval is aligned, with no early exit once a modified one is found; the
            // group flag is only ever raised here, never cleared, so an already modified group
            // stays modified.
            foreach (OutputInterval current in outputIntervalGroup.OutputIntervalList)
            {
                current.AlignValues();
                if (current.IsModified)
                {
                    isModified = true;
                }
            }
            if (isModified)
            {
                outputIntervalGroup.IsModified = true;
            }
            OutputIntervalGroupDAO.Save(outputIntervalGroup, null);
        }
    }
}

/*
 * Exposes static calls that hand each request for output interval groups straight to
 * OutputIntervalGroupDAO: copy, delete, name lookup, fetching one group and listing a project's
 * groups. Only UpdateData adds logic of its own. It rejects a group whose intervals overlap,
 * aligns each interval's values, and marks the group modified if any interval is modified, before
 * saving.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.Data.Dao.Intervals;
using CymeVik.Business.Intervals;


namespace CymeVik.Business.Managers
{
    public class OutputIntervalManager
    {
        public static void CopyOutputIntervalGroup(int outputIntervalGroupIdToCopy)
        {
            OutputIntervalGroupDAO.Copy(outputIntervalGroupIdToCopy);
        }

        public static void Delete(int outputIntervalGroupId)
        {
            OutputIntervalGroupDAO.Delete(outputIntervalGroupId, null);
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
            // The overlap check runs before any alignment, so a rejected group has no interval
            // altered and nothing is saved.
            if(outputIntervalGroup.DoesAnyIntervalOverlap())
            {
                throw new Exception("Cannot save OutputIntervalGroup because there are intervals that overlap");
            }

            // This becomes true when any interval reports IsModified after AlignValues, whether
            // alignment changed it or it was already flagged.
            bool aligned = false;
            foreach (OutputInterval interval in outputIntervalGroup.OutputIntervalList)
            {
                interval.AlignValues();
                if(interval.IsModified)
                    aligned = true;
            }

            if (aligned) // need to save to the database if anything was modified
                outputIntervalGroup.IsModified = true;
            OutputIntervalGroupDAO.Save(outputIntervalGroup, null);
        }

    }
}

using CymeVik.Data.Xsd;
using CymeVik.Data.Dao;
using CymeVik.Data.Facade;


namespace CymeVik.Business.Intervals
{
	/// <summary>
	///		This is the business layer for the output interval group component.
	/// </summary>
	public sealed class OutputIntervalManager
	{
        /// <summary>
        /// Only static members are used, so no instances are created.
        /// </summary>
        private OutputIntervalManager()
        {
        }


        /// <include file='CymeVik.Business.doc.xml' path='//Class[@name="OutputIntervalManager"]/Method[@name="SelectListData(int)"]/*' />
		public static OutputIntervalDataSet.OutputIntervalGroupDataTable SelectListData(int projectId)
		{
            // Returns every output interval group of the project as a data table for lists.
            return OutputIntervalGroupDAO.SelectListData(projectId);
		}


        /// <include file='CymeVik.Business.doc.xml' path='//Class[@name="OutputIntervalManager"]/Method[@name="SelectData(int, int)"]/*' />
		public static IntervalsNS.OutputIntervalGroup SelectData(int userId, int outputIntervalGroupId)
		{
            // The user id goes with the group so later edits are recorded against that user.
            return OutputIntervalFacade.SelectData(userId, outputIntervalGroupId);
		}


        /// <include file='CymeVik.Business.doc.xml' path='//Class[@name="OutputIntervalManager"]/Method[@name="DeleteOutputIntervalGroup(int)"]/*' />
        public static void DeleteOutputIntervalGroup(int outputIntervalGroupId)
        {
            // Deletes the group by its id; the database decides what happens to the rows that
            // depend on it.
            OutputIntervalGroupDAO.Delete(outputIntervalGroupId);
        }


        /// <include file='CymeVik.Business.doc.xml' path='//Class[@name="OutputIntervalManager"]/Method[@name="CopyOutputIntervalGroup(int, int)"]/*' />
        public static void CopyOutputIntervalGroup(int outputIntervalGroupIdToCopy, int lastUpdateUserId)
        {
            // The copy is made in the database and is stamped with the given user as last updater.
            OutputIntervalGroupDAO.Copy(outputIntervalGroupIdToCopy, lastUpdateUserId);
        }


        /// <include file='CymeVik.Business.doc.xml' path='//Class[@name="OutputIntervalManager"]/Method[@name="UpdateData(CymeVik.Business.Intervals.OutputIntervalGroup)"]/*' />
        public static void UpdateData(IntervalsNS.OutputIntervalGroup outputIntervalGroup)
        {
            OutputIntervalFacade.UpdateData(outputIntervalGroup);
        }
	}
}

using CymeVik.Data.Dao;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Services.Impl
{
	/// <summary>
	/// Service Methods for querying and updating subject adverse events.
	/// </summary>
	public class AdverseEventServices : IAdverseEventServices
	{
        /// <summary>
        /// Deletes an AdverseEvent
        /// </summary>
        public void Delete(int projectId, int subjectId, int adverseEventId)
        {
            // Only the event id selects the row; the project and subject arguments are not used.
            AdverseEventDAO.Delete(adverseEventId);
        }

        /// <summary>
        /// Retrieve the adverse event record identified by adverseEventId
        /// </summary>
        public AdverseEventDataSet.AdverseEventDataTable Get(int projectId, int subjectId, int adverseEventId)
        {
            // The project and subject arguments are ignored; the lookup is by adverse event id
            // alone.
            return AdverseEventDAO.SelectData(adverseEventId);
        }

        /// <summary>
        /// Retrieve all adverse event records for this subject
        /// </summary>
        public AdverseEventDataSet.AdverseEventDataTable GetList(int projectId, int subjectId)
        {
            return AdverseEventDAO.SelectSubjectListData(projectId, subjectId);
        }

        /// <summary>
        /// Updates a AdverseEvent
        /// </summary>
        public void Update(int projectId, int subjectId, Business.SubjectsNS.AdverseEvent adverseEvent)
        {
            // The project and subject arguments are not passed on to the update.
            AdverseEventDAO.Update(adverseEvent);
        }
    }
}

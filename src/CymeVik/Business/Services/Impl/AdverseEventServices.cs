/*
 * Serves adverse event reads, updates and deletes by passing each call straight to the static
 * AdverseEventDAO, with no checks or caching of its own. Get, Delete and Update pass the DAO only
 * the adverse event id or object, while GetList filters by both project and subject.
 */
using CymeVik.Data.Dao;
using CymeVik.Business.SubjectsNS;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Services.Impl
{
    public class AdverseEventServices : IAdverseEventServices
    {
        public void Delete(int projectId, int subjectId, int adverseEventId)
        {
            AdverseEventDAO.Delete(adverseEventId);
        }

        public AdverseEventDataSet.AdverseEventDataTable Get(int projectId, int subjectId, int adverseEventId)
        {
            return AdverseEventDAO.SelectData(adverseEventId);
        }

        public AdverseEventDataSet.AdverseEventDataTable GetList(int projectId, int subjectId)
        {
            return AdverseEventDAO.SelectSubjectListData(projectId, subjectId);
        }

        public void Update(int projectId, int subjectId, AdverseEvent adverseEvent)
        {
            AdverseEventDAO.Update(adverseEvent);
        }
    }
}

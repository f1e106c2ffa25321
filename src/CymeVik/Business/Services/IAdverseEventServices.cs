/*
 * Declares how to delete, fetch, list and update a subject's adverse events. Each operation is
 * scoped by project and subject id, and the reads return typed data tables.
 */
using CymeVik.Business.SubjectsNS;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Services
{
    public interface IAdverseEventServices
    {
        void Delete(int projectId, int subjectId, int adverseEventId);

        AdverseEventDataSet.AdverseEventDataTable Get(int projectId, int subjectId, int adverseEventId);

        AdverseEventDataSet.AdverseEventDataTable GetList(int projectId, int subjectId);

        void Update(int projectId, int subjectId, AdverseEvent adverseEvent);
    }
}

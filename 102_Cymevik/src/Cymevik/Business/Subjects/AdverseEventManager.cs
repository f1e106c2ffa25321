using System.Data.SqlTypes;
using CymeVik.Business.Subjects;
using CymeVik.Data.Dao;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Subjects
{
    public sealed class AdverseEventManager
    {
        private AdverseEventManager()
        {
        }

        public static AdverseEventDataSet SelectSubjectListData(int projectId, int subjectId)
        {
            return AdverseEventDAO.SelectSubjectListData(projectId, subjectId);
        }

        /// <summary>
        /// Returns null when no row exists for the id, so callers must check the result before
        /// using it.
        /// </summary>
        public static AdverseEvent SelectData(int userId, int adverseEventId)
        {
            AdverseEventDataSet adverseEventDataSet = AdverseEventDAO.SelectData(adverseEventId);
            if (adverseEventDataSet.AdverseEvent.Count == 0)
            {
                return null;
            }
            // The user id is passed into the business object together with the loaded rows.
            AdverseEvent adverseEvent = new AdverseEvent(userId, adverseEventDataSet);
            return adverseEvent;
        }

        public static void Delete(SqlInt32 adverseEventId)
        {
            AdverseEventDAO.Delete(adverseEventId);
        }

        public static void UpdateData(AdverseEventDataSet dataSet)
        {
            AdverseEventDAO.UpdateData(dataSet);
        }
    }
}

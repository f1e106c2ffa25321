/*
 * Static pass-through to AdverseEventDAO for listing, loading, deleting and updating adverse
 * events. Only loading adds logic: it wraps the rows it finds in an AdverseEvent.
 */
using System.Data.SqlTypes;
using CymeVik.Business.Subjects;
using CymeVik.Data.Dao;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Subjects
{
    public sealed class AdverseEventManager
    {
        /// <summary>
        /// Private, so the class is used only through its static members.
        /// </summary>
        private AdverseEventManager()
        {
        }

        public static AdverseEventDataSet.AdverseEventDataTable SelectSubjectListData(int projectId, int subjectId)
        {
            return AdverseEventDAO.SelectSubjectListData(projectId, subjectId);
        }

        /// <summary>
        /// Returns null when no row exists for adverseEventId. Otherwise the loaded table is passed
        /// to AdverseEvent together with userId.
        /// </summary>
        public static SubjectsNS.AdverseEvent SelectData(int userId, int adverseEventId)
        {
            AdverseEventDataSet.AdverseEventDataTable adverseEventTable = AdverseEventDAO.SelectData(adverseEventId);
            if (adverseEventTable.Count == 0)
            {
                return null;
            }
            return new SubjectsNS.AdverseEvent(userId, adverseEventTable);
        }

        /// <summary>
        /// adverseEventId must be non-null, because Value on SqlInt32.Null throws
        /// SqlNullValueException.
        /// </summary>
        public static void Delete(SqlInt32 adverseEventId)
        {
            AdverseEventDAO.Delete(adverseEventId.Value);
        }

        public static void UpdateData(SubjectsNS.AdverseEvent adverseEvent)
        {
            AdverseEventDAO.Update(adverseEvent);
        }
    }
}

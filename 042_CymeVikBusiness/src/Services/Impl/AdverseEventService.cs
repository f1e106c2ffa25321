/*
 * Returns adverse event lists by passing a project id and a subject id straight to AdverseEventDAO
 * and returning its table unchanged.
 */
using CymeVik.Common;
using CymeVik.Data.Dao;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Services.Impl
{
    public class AdverseEventService : IAdverseEventServices
    {
        #region GetData

        /// <summary>
        /// The ids are neither filtered nor checked in this method.
        /// </summary>
        public AdverseEventDataSet.AdverseEventDataTable GetList(int projectId, int subjectId)
        {
            return AdverseEventDAO.SelectSubjectListData(projectId, subjectId);
        }

        #endregion GetData

        #region Save

        #endregion Save
    }
}

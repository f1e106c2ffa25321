/*
 * Reads treatment groups by forwarding to TreatmentGroupDAO, either one group by its id or the
 * list for a project. Neither call takes a SqlContext.
 */
using System.Collections.Generic;
using CymeVik.Business.Data.Dao.Randomization;
using CymeVik.Business.Randomization;

namespace CymeVik.Business.Services.Impl
{
    public class RandomizationServices : IRandomizationServices
    {
        public TreatmentGroup GetTreatmentGroup(int treatmentGroupId)
        {
            return TreatmentGroupDAO.Get(treatmentGroupId);
        }

        public IList<TreatmentGroup> GetTreatmentGroups(int projectId)
        {
            return TreatmentGroupDAO.GetList(projectId);
        }
    }
}

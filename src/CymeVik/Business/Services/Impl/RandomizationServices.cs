/*
 * Reads treatment groups through TreatmentGroupDAO, either one group by id or every group of a
 * project, using the SqlContext the caller supplies.
 */
using System.Collections.Generic;
using CymeVik.Business.Data.Dao.Randomization;
using CymeVik.Business.Randomization;
using CymeVik.Data.Core;

namespace CymeVik.Business.Services.Impl
{
  public class RandomizationServices : IRandomizationServices
  {
    #region IRandomizationServices Members

    public TreatmentGroup GetTreatmentGroup(int treatmentGroupId, SqlContext context)
    {
      return TreatmentGroupDAO.Get(treatmentGroupId, context);
    }

    public IList<TreatmentGroup> GetTreatmentGroups(int projectId, SqlContext context)
    {
      return TreatmentGroupDAO.GetList(projectId, context);
    }

    #endregion
  }
}

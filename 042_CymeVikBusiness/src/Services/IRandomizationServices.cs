/*
 * Declares lookups of one TreatmentGroup by id, or of all TreatmentGroups in a project.
 */
using System.Collections.Generic;
using CymeVik.Business.Randomization;

namespace CymeVik.Business.Services
{
	public interface IRandomizationServices
	{
		TreatmentGroup GetTreatmentGroup(int treatmentGroupId);

		IList<TreatmentGroup> GetTreatmentGroups(int projectId);
	}
}

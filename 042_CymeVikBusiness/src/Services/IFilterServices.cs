/*
 * Declares one lookup of filters for a user and project; the interval group id may be null.
 */
using System.Collections.Generic;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.Services
{
	public interface IFilterServices
	{
		IEnumerable<IEntity> GetFilters(int userId, int projectId, int? outputIntervalGroupId);
	}
}

/*
 * Returns a project's filters, optionally narrowed by output interval group id, as entities
 * carrying only the filter id and name.
 */
#region Using Directives

using System.Collections.Generic;
using CymeVik.Business.SubjectsNS;
using System.Linq;
using CymeVik.Common.Core.Entities;
using CymeVik.Data.Dao;

#endregion

namespace CymeVik.Business.Services.Impl
{
    public class FilterServices:IFilterServices
    {
        public IEnumerable<IEntity> GetFilters(int userId, int projectId, int? outputIntervalGroupId)
        {
	        var filters = FilterDAO.SelectListData(projectId, outputIntervalGroupId);
            return filters.Select(f=> new EntityImpl(f.FilterId, f.FilterName));
        }
    }
}

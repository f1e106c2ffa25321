/*
 * Returns a project's filters, optionally narrowed to an output interval group, as bare
 * ID-and-name entities for selection lists.
 */
using System.Collections.Generic;
using System.Linq;

using CymeVik.Common.Core.Entities;
using CymeVik.Data.Dao;

namespace CymeVik.Business.Services.Impl
{
    public class FilterServices : IFilterServices
    {
        #region Public Methods

        /// <summary>
        /// Gets the filters for an project & interval.
        /// </summary>
        public IEnumerable<IEntity> GetFilters(int userId, int projectId, int? outputIntervalGroupId)
        {
            // Each filter row is projected to an EntityImpl holding only FilterId and FilterName,
            // and the projection runs when the caller enumerates the result.
            return FilterDAO.SelectListData(projectId, outputIntervalGroupId)
                .Select(f => new EntityImpl(f.FilterId, f.FilterName));
        }

        #endregion
    }
}

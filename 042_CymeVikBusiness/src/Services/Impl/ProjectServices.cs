/*
 * Implements IProjectServices by passing the id collection to ProjectValueCache.GetValueList and
 * returning its list unchanged.
 */
using System.Collections.Generic;
using CymeVik.Core.Caches;
using CymeVik.Data.Dao;
using CymeVik.Core.Value;

namespace CymeVik.Business.Services.Impl {

	public class ProjectServices : IProjectServices {

		public List<ProjectValue> GetValueList(ICollection<int> projectIds) {
			var results = ProjectValueCache.GetValueList(projectIds);
			return results;
		}
	}
}

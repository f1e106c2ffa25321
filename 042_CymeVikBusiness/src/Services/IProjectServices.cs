/*
 * Declares a lookup that returns ProjectValue entries for given project ids.
 */
using System.Collections.Generic;
using CymeVik.Core.Value;

namespace CymeVik.Business.Services {
	
	public interface IProjectServices {
		List<ProjectValue> GetValueList(ICollection<int> projectIds);
	}
}

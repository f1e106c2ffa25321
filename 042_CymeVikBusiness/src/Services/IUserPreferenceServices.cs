/*
 * Declares per-user stored preferences: recently used subjects and the subject filter.
 */
using System.Collections.Generic;
using CymeVik.Business.Subjects;

namespace CymeVik.Business.Services {
	public interface IUserPreferenceServices {
		List<string> SubjectMru { get; set; }
		SubjectSearchParameters SubjectFilter { get; set; }
	}
}

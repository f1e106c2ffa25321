/*
 * Holds one page of subject search results plus the total match count, with each result mapped to
 * a subject model for the given customer.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using CymeVik.Business.Subjects;
using SubjectModelOld = CymeVik.Web.Services.Models.SubjectModel;

namespace CymeVik.Web.Services.Models
{
    public class SubjectSearchResultsModel
    {
        public const int MaxSubjectsReturned = 1000;
        public int TotalSubjectCount { get; set; }
        public IEnumerable<SubjectModelOld> Subjects { get; set; }

        public SubjectSearchResultsModel() { }

        public SubjectSearchResultsModel(int customerId, int startRecord, IList<SubjectSearchResult> subjectSearchResults)
        {
            // Pages the list: 3000 results with startRecord 1500 yield items 1500–2499. The Select
            // is deferred, so models are built only when Subjects is enumerated.
            Subjects = subjectSearchResults.Skip(startRecord).Take(MaxSubjectsReturned).Select(v => new SubjectModelOld(customerId, v));
            // Counts the full list rather than the page, so clients can see how many matches exist
            // beyond the 1000 returned.
            TotalSubjectCount = subjectSearchResults.Count;
        }
    }
}

/*
 * Splits an in-memory result list into fixed-size pages. The constructor derives the page count
 * and a clamped one-based record range, which CurrentPageResults and Get then use to slice out one
 * page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;

namespace CymeVik.Web.App._mvc.Models
{
  public class PagingInfo<T>
  {
    public int CurrentPage { get; set; }          // current page we're on
    public int PageCount   { get; set; }          // number of pages we have based on total results and page size
    public int RecordCount { get; set; } // total number of results we have
    public int StartRecord { get; set; }
    public int EndRecord   { get; set; }
    public int PageSize    { get; set; }

    [IgnoreDataMember]
    public IEnumerable<T> PageResults { get; set; }

    [IgnoreDataMember]
    public IEnumerable<T> CurrentPageResults
    {
      get { return PageResults.Skip(StartRecord - 1).Take(PageSize); }
    }

    public PagingInfo(IList<T> results, int pageSize, int currentPage)
    {
      if (results != null)
      {
        var resultCount = results.Count;
        CurrentPage     = currentPage;
        PageCount       = (int) Math.Ceiling((double)resultCount / pageSize);
        PageResults     = results; 
        // Shrinks the page size to the result count when there are fewer results, e.g. 4 results
        // with size 10 gives 4.
        PageSize        = pageSize  > resultCount ? resultCount : pageSize;
        RecordCount     = resultCount;
      }
      // One-based range from the requested page and the original size: 25 results, size 10 and
      // page 3 give 21..30, clamped to 21..25. With null results, both end up 0.
      StartRecord = ((currentPage - 1) * pageSize) + 1;
      EndRecord   = StartRecord + pageSize - 1;
      EndRecord   = EndRecord   > RecordCount   ? RecordCount : EndRecord;
      StartRecord = StartRecord > EndRecord     ? EndRecord   : StartRecord;
    }

    public IEnumerable<T> Get(IEnumerable<T> results)
    {
      return results.Skip(StartRecord - 1).Take(PageSize).ToList();
    }
  }
}

/*
 * Pairs a record count with the latest update date; the shared NoData instance has a count of zero
 * and a null date.
 */
using System;

namespace CymeVik.Business.Data.Core
{
  public class EntityModificationStatistics
  {
    public int Count { get; set; }
    public DateTime? MaxLastUpdateDate { get; set; }

    public static readonly EntityModificationStatistics NoData =
      new EntityModificationStatistics
      {
        MaxLastUpdateDate = null,
        Count = 0
      };
  }
}

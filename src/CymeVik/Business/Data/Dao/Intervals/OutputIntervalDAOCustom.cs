/*
 * Supplies hooks that OutputIntervalDAO's Delete and Save call first; returning true skips the
 * standard operation. Both return false, so the standard path always runs.
 */
using CymeVik.Business.Intervals;

// ReSharper disable once CheckNamespace
namespace CymeVik.Business.Data.Dao.Intervals {
  public static partial class OutputIntervalDAO {
    #region Custom Functions

    private static bool DeleteCustom(int outputIntervalId) {
      return (false);
    }

    private static bool SaveCustom(OutputInterval obj) {
      return (false);
    }
    #endregion
  }
}

using System.Data;
using System.Data.SqlClient;
using CymeVik.Business.IntervalsNS;
using CymeVik.Data.Core;
using CymeVik.Data.Dao;
using CymeVik.Data.Xsd;

namespace CymeVik.Data.Facade
{
  public static class OutputIntervalFacade
  {
    public static OutputIntervalGroup SelectData(int userId, int outputIntervalGroupId)
    {
      // create empty output dataset
      var ds = new OutputIntervalDataSet();

      var connection = SqlConnectionFactory.Instance.Connection;
      // The connection is closed in finally, including on the early null return.
      connection.Open();

      try
      {
        // fill output dataset with output interval group that has output intervals
        OutputIntervalGroupDAO.SelectData(connection, ds, outputIntervalGroupId);

        // if no rows returned then not a valid outputIntervalGroupId and return a null object
        if (ds.OutputIntervalGroup.Count == 0)
        {
          return null;
        }

        // Intervals are loaded only after the group is confirmed to exist.
        OutputIntervalDAO.SelectListData(connection, ds, outputIntervalGroupId);

      } finally
      {
        connection.Close();
      }

      // return a new output interval group object based on the output interval dataset selected above 
      return new OutputIntervalGroup(userId, ds);
    }

    public static void UpdateData(OutputIntervalGroup outputIntervalGroup)
    {
      var ds = outputIntervalGroup.OutputIntervalDataSet;

      var connection = SqlConnectionFactory.Instance.Connection;
      connection.Open();

      try
      {
        // The group is written first so that an added group gets its database key before its
        // intervals are written.
        OutputIntervalGroupDAO.UpdateData(connection, ds);

        // ensure added output intervals is set with an output interval group ID before updating the database
        SetOutputIntervalGroupIdOnAddedOutputIntervals(ds);

        // No transaction spans the two writes, so the group can be saved while the interval save
        // fails.
        OutputIntervalDAO.UpdateData(connection, ds);
      }
      finally
      {
        connection.Close();
      }
    }

    /// <summary>
    /// Assumes the dataset holds exactly one group row and that row 0 carries the saved key. Rows
    /// that are not newly added keep their existing group ID.
    /// </summary>
    private static void SetOutputIntervalGroupIdOnAddedOutputIntervals(OutputIntervalDataSet dataSet)
    {
      for (var i = 0; i < dataSet.OutputInterval.Count; i++)
      {
        var outputIntervalRow = dataSet.OutputInterval[i];
        if (outputIntervalRow.RowState == DataRowState.Added)
        {
          var outputIntervalGroupRow = dataSet.OutputIntervalGroup[0];
          outputIntervalRow.OutputIntervalGroupId = outputIntervalGroupRow.OutputIntervalGroupId;
        }
      }
    }
  }
}

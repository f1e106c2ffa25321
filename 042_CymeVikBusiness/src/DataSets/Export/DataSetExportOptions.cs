/*
 * Holds three export switches and compares two option sets by value.
 */
namespace CymeVik.Business.DataSets.Export {

  public class DataSetExportOptions {
    #region Constructors

    public DataSetExportOptions(bool areIntervalsCollapsed,
                                bool showTextForCategoricalVariables,
                                bool useExportName) {
      AreIntervalsCollapsed = areIntervalsCollapsed;
      ShowTextForCategoricalVariables = showTextForCategoricalVariables;
      UseExportName = useExportName;
    }
    #endregion

    #region Properties

    public bool AreIntervalsCollapsed { get; set; }

    public bool ShowTextForCategoricalVariables { get; set; }

    public bool UseExportName { get; set; }
    #endregion

    #region Overrides of Object

    /// <summary>
    /// Equal only when all three flags match. Null or a different type returns false.
    /// </summary>
    public override bool Equals(object obj) {
      var rhs = obj as DataSetExportOptions;
      if (rhs == null) {
        return false;
      }

      bool equals = AreIntervalsCollapsed == rhs.AreIntervalsCollapsed &&
             ShowTextForCategoricalVariables == rhs.ShowTextForCategoricalVariables &&
             UseExportName == rhs.UseExportName;
      return equals;
    }

    #endregion
  }
}

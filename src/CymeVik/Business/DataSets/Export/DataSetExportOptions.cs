namespace CymeVik.Business.DataSets.Export
{
    /// <summary>
    /// There are up to 4 options for exporting a dataset.
    /// 
    /// 1) Collapsed Intervals (or non collapsed)
    /// 
    /// In a collapsed interval key, each interval's eVisits are collapsed into a 
    /// single record.  For example, variables like age would be put in multiple columns.
    /// 
    /// The key might then look like: (Var = BaseLineFoo, Interval=First) , (Var = FollowUp1Foo, Interval=SecondFoo)
    /// 
    /// Or in a non collapsed interval key, each eVisit and inteval is written as a separate record.:
    /// 
    /// (Var = foo), (Interval=First)
    /// (Var = foo), (Interval=SecondFoo)
    /// 
    /// 
    /// 2) Show Categorical variable Value
    /// 
    /// The DataSet we are creating actuall has a foreign key for each categorical variable that points to its entry in a labview
    /// By default either the code, or the label is written out instead.
    /// 
    /// 3) UseCodeForColumnName
    /// 
    /// By default the variable name is used for the column name in the data key - however in some cases we want to use the code
    /// for the variable instead.
    /// </summary>
    public class DataSetExportOptions
    {
        /// <summary>
        /// Set only through the property; the constructor leaves it false. It takes part in Equals
        /// but not in GetHashCode.
        /// </summary>
        public bool CollapseIntervals { get; set; }
        public bool ShowCategoricalVariableValue { get; set; }
        public bool UseCodeForColumnName { get; set; }
        public bool AlwaysIncludeMissingValues { get; set; }

        public DataSetExportOptions(bool collapseIntervals, bool showCategoricalVariableValue, bool useCodeForColumnName)
        {
            this.CollapseIntervals = collapseIntervals;
            this.ShowCategoricalVariableValue = showCategoricalVariableValue;
            this.UseCodeForColumnName = useCodeForColumnName;
        }

        /// <summary>
        /// Each flag adds one of two distinct powers of two, giving eight possible values. For
        /// example, true/false/true gives 1 + 8 + 16 = 25. Options differing only in
        /// AlwaysIncludeMissingValues share a hash, which is consistent with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return (CollapseIntervals ? 1 : 2) + (ShowCategoricalVariableValue ? 4 : 8) + (UseCodeForColumnName ? 16 : 32); 
        }

        /// <summary>
        /// The hard cast throws InvalidCastException for an object of another type. A null argument
        /// throws NullReferenceException instead of returning false.
        /// </summary>
        public override bool Equals(object obj)
        {
            DataSetExportOptions dataSetExportOptions = (DataSetExportOptions)obj;
            return CollapseIntervals == dataSetExportOptions.CollapseIntervals && ShowCategoricalVariableValue == dataSetExportOptions.ShowCategoricalVariableValue && UseCodeForColumnName == dataSetExportOptions.UseCodeForColumnName && AlwaysIncludeMissingValues == dataSetExportOptions.AlwaysIncludeMissingValues;
        }
    }
}

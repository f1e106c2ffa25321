using System.Collections.Generic;

namespace CymeVik.Business.ProjectsNS.ReportTemplates
{
    /// <summary>
    /// A function that given a variable group id returns the intervals on which the corresponding variable group
    /// is on.   The caller may use this information as the value of a <see cref="VariableGroupDefininition"/> IntervalIds
    /// property.
    /// </summary>
    /// <param name="variableGroupId"></param>
    /// <returns></returns>
    public delegate IList<int> SelectIntervalsForVariableGroupDelegate(int variableGroupId);
}

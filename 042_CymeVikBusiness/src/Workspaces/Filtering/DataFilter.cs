/*
 * Delegate for a callback that takes subject ids, an output variable id, an interval id and an
 * includeNullValues flag, and returns string values.
 */
using System.Collections.Generic;
using CymeVik.Common.Core.Constants.Tables;
using CymeVik.Common.Data.Linq;

namespace CymeVik.Business.Workspaces.Filtering
{
    public delegate IList<string> SubjectVariableValueSourceFunction(
        IList<int> subjects, 
        int outputVariableId, 
        int intervalId, 
        bool includeNullValues);

}

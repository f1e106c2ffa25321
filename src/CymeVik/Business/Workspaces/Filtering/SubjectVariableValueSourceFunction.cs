using System.Collections.Generic;

namespace CymeVik.Business.Workspaces.Filtering
{
    /// <summary>
    /// Accesses methods with a non-disposable context.
    /// </summary>
    public delegate IList<string> SubjectVariableValueSourceFunction(IList<int> subjects, int outputVariableId, int intervalId, bool includeNullValues);
}

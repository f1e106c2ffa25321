using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Subjects;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core.FunctionInvoker;
using CymeVik.Data.Xsd;

namespace CymeVik.Web.UI.DataLoaders
{
    /// <summary>
    /// Static delegates wrapping manager calls for the presentation layer. AdverseEventList returns
    /// every adverse event in the project, so callers must filter by subject themselves.
    /// </summary>
    public static class AdverseEventDataLoaders
    {
        #region AdverseEventList
        /// <summary>
        /// The project adverse event list function.
        /// </summary>
        /// <remarks>This returns the complete list of adver serevents associated with a project. It is up to the caller to
        /// correctly filter by subject.</remarks>
        public static Function<int, int, List<AdverseEventDataSet.AdverseEventRow>> AdverseEventList =
            new Function<int, int, List<AdverseEventDataSet.AdverseEventRow>>((projectId, subjectId) => AdverseEventManager.SelectSubjectListData(projectId, subjectId).ToList());
        #endregion

        #region AdverseEvent

        /// <summary>
        /// The adverse event function.
        /// </summary>
        public static Function<int, int, AdverseEvent> AdverseEvent =
            new Function<int, int, AdverseEvent>(AdverseEventManager.SelectData);
        #endregion
    }
}

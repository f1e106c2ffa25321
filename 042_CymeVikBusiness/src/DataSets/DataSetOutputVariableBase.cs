/*
 * Holds a DataSetOutputVariable entity together with the project id and the output-interval flag
 * that derived classes read. One constructor wraps an existing entity as given. The other builds a
 * new entity with the given display order and type, IncludeMissingValues off, and an id obtained
 * through EntityIdManager.
 */
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.DataSets
{
    public class DataSetOutputVariableBase
    {
        protected readonly int _projectId;
        protected bool UsesOutputIntervals { get; private set; }

        public DataSetOutputVariable OutputVariable { get; set; }

        #region Ctor
        /// <param name="outputVariable">The data set output variable being wrapped by this object</param>
        protected DataSetOutputVariableBase(DataSetOutputVariable outputVariable, int projectId, bool usesOutputIntervals)
        {
            OutputVariable = outputVariable;
            _projectId = projectId;
            UsesOutputIntervals = usesOutputIntervals;
        }

        protected DataSetOutputVariableBase(int projectId, int displayOrder, bool usesOutputIntervals, OutputVariableType outputVariableType)
        {
            _projectId = projectId;

            var outputVariable = new DataSetOutputVariable();
            // The freshly constructed entity's current id is handed to
            // EntityIdManager.GetNextIdIfNecessary, and whatever that returns becomes the id of
            // the wrapped entity.
            outputVariable.DataSetOutputVariableId = EntityIdManager.GetNextIdIfNecessary(outputVariable.DataSetOutputVariableId);
            outputVariable.DisplayOrder = displayOrder;
            outputVariable.IncludeMissingValues = false;
            outputVariable.OutputVariableType = outputVariableType;
            OutputVariable = outputVariable;

            UsesOutputIntervals = usesOutputIntervals;
        }

        #endregion
    }
}

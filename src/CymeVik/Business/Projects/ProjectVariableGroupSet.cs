/*
 * Keeps a set of variable groups tied to one customer and one project. Both constructors pass the
 * user id and category to the base set; the second also passes the VariableGroup table of a link
 * data set. Each then stores the customer and project ids, which SetId writes into each row it is
 * given.
 */
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Xsd;
using System.Data.SqlTypes;
using System.Data;

namespace CymeVik.Business.Projects
{
    #region ProjectVariableGroupSet class
    /// <summary>
    /// Represents a set of variable groups assigned to a project.
    /// </summary>
    public sealed class ProjectVariableGroupSet : VariableGroupSet
    {
        #region Fields

        SqlInt32 _projectId;
        SqlInt32 _customerId;

        #endregion Fields

        #region Constructors

        public ProjectVariableGroupSet(int userId, int customerId, int projectId, VariableGroupCategory category)
            : base(userId, category)
        {
            _customerId = customerId;
            _projectId = projectId;
        }

        public ProjectVariableGroupSet(int userId, int customerId, int projectId, VariableGroupCategory category,
            VariableGroupLinkDataSet dataSet)
            : base(userId, category, dataSet.VariableGroup)
        {
            _customerId = customerId;
            _projectId = projectId;
        }
        #endregion //Constructors

        #region Protected - methods

        /// <summary>
        /// The row is cast to VariableGroupRow, so a row from any other table throws
        /// InvalidCastException. The two ids always come from int arguments, so their Value is
        /// never SqlInt32.Null here.
        /// </summary>
        protected override void SetId(DataRow row)
        {
            VariableGroupLinkDataSet.VariableGroupRow varRow = (VariableGroupLinkDataSet.VariableGroupRow)row;
            varRow.CustomerId = _customerId.Value;
            varRow.ProjectId = _projectId.Value;
        }
        #endregion //Protected - methods
    }
    #endregion //ProjectVariableGroupSet
}

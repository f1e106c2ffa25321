/*
 * Variable group set tied to one customer: the user, category and optional existing table go to
 * the base set, and SetId writes the stored customer id into the row it is given.
 */
using System.Data;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Variables
{
    public sealed class CustomerVariableGroupSet : VariableGroupSet
    {
        public CustomerVariableGroupSet(int userId, int customerId, VariableGroupCategory categoryId)
            : base(userId, categoryId)
        {
            _customerId = customerId;
        }

        public CustomerVariableGroupSet(int userId, int customerId, VariableGroupCategory categoryId, VariableGroupLinkDataSet.VariableGroupDataTable dataTable)
            : base(userId, categoryId, dataTable)
        {
            _customerId = customerId;
        }

        /// <summary>
        /// The row must be a VariableGroupRow; any other row type fails the cast.
        /// </summary>
        protected override void SetId(DataRow row)
        {
            ((VariableGroupLinkDataSet.VariableGroupRow)row).CustomerId = _customerId;
        }

        private readonly int _customerId;
    }
}

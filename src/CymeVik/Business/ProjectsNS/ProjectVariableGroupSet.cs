/*
 * Specializes VariableGroupSet to a single project by keeping its customer and project ids. The
 * SetId override casts the given row to VariableGroupRow and writes both ids onto it. A row of any
 * other type throws InvalidCastException.
 */
using System.Data;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.ProjectsNS
	{
	public sealed class ProjectVariableGroupSet : VariableGroupSet
		{
		private readonly int _customerId;
		private readonly int _projectId;

		public ProjectVariableGroupSet(int userId, int customerId, int projectId, VariableGroupCategory category)
			: base(userId, category)
			{
			_customerId = customerId;
			_projectId = projectId;
			}

		public ProjectVariableGroupSet(int userId, int customerId, int projectId, VariableGroupCategory category,
			VariableGroupLinkDataSet.VariableGroupDataTable dataTable) : base(userId, category, dataTable)
			{
			_customerId = customerId;
			_projectId = projectId;
			}

		protected override void SetId(DataRow row)
			{
			var r = (VariableGroupLinkDataSet.VariableGroupRow) row;
			r.CustomerId = _customerId;
			r.ProjectId = _projectId;
			}
		}
	}

/*
 * Copies a business Workspace into an API model, mapping EntityId to Id, IsActive to Active and
 * IsPublic to Public. There is no parameterless constructor, so every instance starts from a
 * Workspace.
 */
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core.DataTypes;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
	public class WorkspaceModel
	{
		public bool Active { get; set; }

		public int Id { get; set; }

		public bool Public { get; set; }

		public string Name { get; set; }

		public string Description { get; set; }

		public int CustomerId { get; set; }

		public WorkspaceModel(Workspace workspace)
		{
			Id = workspace.EntityId;
			CustomerId = workspace.CustomerId;
			Name = workspace.Name;
			Description = workspace.Description;
			Active = workspace.IsActive;
			Public = workspace.IsPublic;
		}
	}
}

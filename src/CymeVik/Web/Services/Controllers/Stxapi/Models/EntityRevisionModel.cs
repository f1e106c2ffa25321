using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
	/// <summary>
	/// One change to an entity since a given time: what kind of entity, how it changed, and the
	/// entity as it now stands.
	/// </summary>
	public class EntityRevisionModel
	{
		public EntityType EntityType { get; set; }

		public ChangeAction Type { get; set; }

		public object Entity { get; set; }
	}
}

/*
 * Wraps an entity's id and name in a plain model; ConvertList maps each entity in a sequence to
 * one, keeping the input order.
 */
namespace CymeVik.Web.App._mvc.Models
{
	using global::System.Collections.Generic;
	using global::System.Linq;
	using Common.Core.Entities;

	public class EntityModel
	{
		public int EntityId { get; set; }
		public string Name { get; set; }

		public EntityModel(IEntity entity)
		{
			EntityId = entity.EntityId;
			Name = entity.Name;
		}

		public static List<EntityModel> ConvertList(IEnumerable<IEntity> list)
		{
			return list.Select(v => new EntityModel(v)).ToList();
		}
	}
}

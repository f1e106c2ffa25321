/*
 * Event data that carries one entity id, set only at construction.
 */
using System;

namespace CymeVik.Web.UI.Controls
{
	public class EntityEventArgs : EventArgs
	{
		public int EntityId { get; private set; }

		public EntityEventArgs(int entityId)
		{
			EntityId = entityId;
		}

	}
}

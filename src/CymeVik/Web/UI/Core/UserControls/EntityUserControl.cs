/*
 * Base for controls bound to an entity that a GetData handler supplies; reading Entity throws if
 * no handler is attached.
 */
using System;

namespace CymeVik.Web.UI.Core.UserControls
{
	public class EntityUserControl<T> : BaseUserControl where T : class
	{
		public T Entity
		{
			get
			{
				if (GetData != null)
				{
					return GetData();
				}

				throw new Exception("GetData event needs to be overridden.");
			}
		}

		public override void DataBind()
		{
			// Reading Entity calls GetData; binding is skipped when it returns null.
			if (Entity != null)
			{
				base.DataBind();
			}
		}

		public T GetEntity()
		{
			return Entity;
		}

		public event GetDataDelegate<T> GetData;
	}
}

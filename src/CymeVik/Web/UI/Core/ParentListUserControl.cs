using System;

namespace CymeVik.Web.UI.Core
{
	/// <summary>
	/// List control that can also ask its host page for the parent entity whose children it lists.
	/// </summary>
	public abstract class ParentListUserControl<TParent, TListItem> : ListUserControl<TListItem>

	{
		/// <summary>
		///     GetParentData returns a parent entity, if the control is being used as part of a parent/child edit
		///     page, where the parent edit page doesn't know how to retrieve the parent entity. For example,
		///     a gestational page needs to include a listing of outcomes but the gestational page doesn't
		///     have the list. This event handler provides a way for the list control to get a list of child entities
		///     related to the parent entity.
		/// </summary>
		public event GetDataDelegate<TParent> GetParentData;

		/// <summary>
		/// Calls the handler on every read; with no handler attached this throws instead of
		/// returning a default value.
		/// </summary>
		public TParent Entity
		{
			get
			{
				// Get all the properies needed for this control.
				if (GetParentData == null)
					throw new Exception("GetParentData event needs to be overridden.");

				var entity = GetParentData();

				return entity;
			}
		}
	}
}

/*
 * Entity control that must implement Save, which ActivatableControlPanel calls before switching
 * away; Validate defaults to true.
 */
namespace CymeVik.Web.UI.Core.UserControls
{
	public abstract class UpdateEntityUserControl<T> : EntityUserControl<T>, IUpdateEntityUserControl where T : class
	{
		public abstract void Save();

		public virtual bool Validate()
		{
			return true;
		}
	}
}

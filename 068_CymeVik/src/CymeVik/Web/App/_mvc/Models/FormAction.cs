/*
 * Names the actions a form can take: none, back, cancel, not updating the URL referrer, save, and
 * save and return.
 */
namespace CymeVik.Web.App._mvc.Models
{
	public enum FormAction
	{
		None,
		Back,
		Cancel,
		DoNotUpdateUrlReferrer,
		Save,
		SaveAndReturn,
	}
}

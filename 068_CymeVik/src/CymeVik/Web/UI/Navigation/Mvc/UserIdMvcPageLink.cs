/*
 * Links an MVC action with a single user id query parameter.
 */
namespace CymeVik.Web.UI.Navigation.Mvc
{
	public class UserIdMvcPageLink : MvcPageLink
	{
		public UserIdMvcPageLink(string controller, string action)
			: base(controller, action)
		{
		}

		public string GetUrl(int userId)
		{
			return GetUrl(MvcRequestParameter.UserId, userId);
		}
	}
}

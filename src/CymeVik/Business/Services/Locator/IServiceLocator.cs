/*
 * Declares a lookup of a registered service by its interface type.
 */
namespace CymeVik.Business.Services.Locator {
	public interface IServiceLocator {
		TInterface Get<TInterface>();
	}
}

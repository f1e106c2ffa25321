/*
 * Contract that turns a portal page function into replacement text.
 */
namespace CymeVik.Business.Portals
{
	public interface IPortalPageFunctionReplacer
	{
		string Replace(PortalPageFunction function);
	}
}

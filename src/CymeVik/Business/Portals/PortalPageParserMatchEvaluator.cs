/*
 * Delegate that maps one portal page parse result to a string.
 */
namespace CymeVik.Business.Portals
{
	public delegate string PortalPageParserMatchEvaluator(PortalPageParser.ParseResult result);
}

namespace CymeVik.Business.Portals
{
    /// <summary>
    /// Delegate taking a PortalPageParser.ParseResult and returning a string for it.
    /// </summary>
    public delegate string PortalPageParserMatchEvaluator(PortalPageParser.ParseResult result);
}

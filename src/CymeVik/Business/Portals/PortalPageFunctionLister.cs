using System.Collections.Generic;

namespace CymeVik.Business.Portals
{
    /// <summary>
    /// This collects every function found in a page, in the order it is encountered.
    /// </summary>
    public class PortalPageFunctionLister : PortalPageFunctionProcessor
    {
        public IList<PortalPageFunction> Functions = new List<PortalPageFunction>();

        /// <summary>
        /// Indicates that the lister encountered a body tag function.
        /// </summary>
        public bool HasBodyTag { get; private set; }

        /// <summary>
        /// Adds the given function to the list.
        /// </summary>
        public override void Process(PortalPageFunction function)
        {
            // An unknown function has a null definition and is listed without counting as a body
            // tag.
            if (function.Definition != null && function.Definition.Name == PortalPageFunctionName.Body)
            {
                HasBodyTag = true;
            }
            Functions.Add(function);
        }
    }
}

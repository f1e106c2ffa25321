using System.Collections.Generic;
using System.Linq;

namespace CymeVik.Business.Portals
{
    /// <summary>
    /// This class replaces a page name in a function with a new page name.
    /// </summary>
    public class PortalPageFunctionFixer : IPortalPageFunctionReplacer
    {
        /// <summary>
        /// Gets or sets a map between old page name and new page name.
        /// </summary>
        public IDictionary<string, string> NewPageNameMap { get; set; }

        /// <summary>
        /// Constructs the Portal page list manager with a dictionary that maps old page names to new page names.  If a page name is not in 
        /// the dictionary, then it is left alone.
        /// </summary>
        /// <param name="newPageNameMap">Dictionary mapping page name to new page name.</param>
        public PortalPageFunctionFixer(IDictionary<string, string> newPageNameMap)
        {
            NewPageNameMap = newPageNameMap;
        }

        internal PortalPageFunctionFixer()
        {
            NewPageNameMap = new Dictionary<string, string>();
        }

        /// <summary>
        /// This returns the rewritten function text only if some page reference changed. Null means
        /// leave the original text as it is.
        /// </summary>
        public string Replace(PortalPageFunction function)
        {
            // An unknown function has no parameters, so there is nothing to remap.
            if (function.Parameters == null)
            {
                return null;
            }
            var references = from v in function.ParameterDictionary.Values where v.Definition.IsPageReference select v;
            var updatedCount = 0;
            foreach (var reference in references)
            {
                // Values are matched exactly against the map keys, so casing must agree.
                if (!string.IsNullOrEmpty(reference.Value) && NewPageNameMap.ContainsKey(reference.Value))
                {
                    reference.Value = NewPageNameMap[reference.Value];
                    updatedCount++;
                }
            }
            if (updatedCount > 0)
            {
                return function.ToString();
            }
            return null;
        }

    }
}

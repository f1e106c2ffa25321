/*
 * Rewrites page-code arguments inside page functions using a map from old codes to new ones.
 * Replace edits the matching parameter values in place. It returns the regenerated call text, such
 * as '#Url(new)' for '#Url(old)', only when at least one value changed; otherwise it returns null.
 */
using System.Collections.Generic;
using System.Linq;

namespace CymeVik.Business.Portals
{
	public class PortalPageFunctionFixer : IPortalPageFunctionReplacer
	{
		public IDictionary<string, string> NewPageNameMap { get; set; }

		public PortalPageFunctionFixer(IDictionary<string, string> newPageNameMap)
		{
			NewPageNameMap = newPageNameMap;
		}

		internal PortalPageFunctionFixer()
		{
			NewPageNameMap = new Dictionary<string, string>();
		}

		public string Replace(PortalPageFunction function)
		{
			if (function.Parameters != null)
			{
				// Only parameters whose definition marks them as page references are candidates,
				// and empty values are skipped.
				var pageParameters = function.ParameterDictionary.Values.Where(v => v.Definition.IsPageReference);
				bool changes = false;
				foreach (var parameter in pageParameters)
				{
					if (string.IsNullOrEmpty(parameter.Value))
					{
						continue;
					}
					if (NewPageNameMap.ContainsKey(parameter.Value))
					{
						parameter.Value = NewPageNameMap[parameter.Value];
						changes = true;
					}
				}
				if (changes)
				{
					return function.ToString();
				}
			}
			return null;
		}
	}
}

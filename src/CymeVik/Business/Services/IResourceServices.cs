/*
 * Declares fetching text for a ResourceKey, with optional values for the text.
 */
using CymeVik.Business.Services.Impl;

namespace CymeVik.Business.Services {
	public interface IResourceServices {
		string GetResourceText(ResourceKey key, params object[] textParams);
	}
}

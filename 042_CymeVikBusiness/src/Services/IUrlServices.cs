/*
 * Declares turning a relative URL and its parameters into an absolute URL.
 */
using CymeVik.Common.Core;

namespace CymeVik.Business.Services {
	public interface IUrlServices {
		string ToAbsoluteUrl(string relativeUrl, ParameterCollection parameters);
	}
}

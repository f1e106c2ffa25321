/*
 * Declares turning a relative URL plus a parameter collection into an absolute URL string.
 */
using CymeVik.Common.Core;

namespace CymeVik.Business.Services
{
  public interface IUrlServices
  {
    string ToAbsoluteUrl(string relativeUrl, ParameterCollection parameters);
  }
}

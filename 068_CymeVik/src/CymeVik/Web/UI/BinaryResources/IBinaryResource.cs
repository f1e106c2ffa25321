/*
 * Contract for a downloadable binary: its file name, stream, attachment flag, and Close.
 */
using System.IO;
using CymeVik.Common.Core.Utility;

namespace CymeVik.Web.UI.BinaryResources
{
  public interface IBinaryResource
  {
    string FileName { get; }
    bool ForceAttachment { get; }
    Stream Stream { get; }
    void Close();
  }
}

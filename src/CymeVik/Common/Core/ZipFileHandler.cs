/*
 * Declares an empty class whose only member is a parameterless constructor.
 */
using System.IO.Compression;
using ICSharpCode.SharpZipLib.Zip;

namespace CymeVik.Common.Core
{
	public class ZipFileHandler
	{
		public ZipFileHandler()
		{
			
		}
	}
}

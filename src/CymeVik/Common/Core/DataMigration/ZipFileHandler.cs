/*
 * Declares a class with no state; its only member is a public parameterless constructor.
 */
using ICSharpCode.SharpZipLib.Zip;
using CymeVik.Common.Core.Configuration;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Common.Core.DataMigration
{
    public class ZipFileHandler
    {
        #region Constructors
        public ZipFileHandler() { }
        #endregion
    }
}

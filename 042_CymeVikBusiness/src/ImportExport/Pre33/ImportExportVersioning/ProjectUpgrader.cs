/*
 * Brings an exported project XML document up to the current format in place and returns that same
 * document. A document whose root element is not named ODM is returned unchanged. The version is
 * read from the document's last child. A Pre300 document is upgraded first, and the version is
 * then read again, so the V300 step also runs when the first step leaves the document at V300.
 */
using System.Xml;
using CymeVik.Business.ImportExport.Common;

namespace CymeVik.Business.ImportExport.Pre33.ImportExportVersioning
{
    //--------------------------------------------------------------------
    public static class ProjectUpgrader
    {
        //----------------------------------------------------------------
        public static XmlDocument UpgradeToCurrentVersion(XmlDocument document)
        {
            XmlNode documentElement = document.DocumentElement;
            if (documentElement.Name != "ODM")
            {
                return document;
            }
            // The cast throws InvalidCastException when the last child is not an element, such as
            // a trailing comment.
            XmlElement mui = (XmlElement)document.LastChild;
            if (ImportExportUtils.GetVersion(mui) == ExportVersion.Pre300)
            {
                UpgradePreVersion300 upgradePreVersion300 =
                    new UpgradePreVersion300(document, true);
                upgradePreVersion300.UpgradePre300Version(mui);
            }
            // The version is checked again here because the Pre300 step can change it.
            if (ImportExportUtils.GetVersion(mui) == ExportVersion.V300)
            {
                UpgradeVersion300 upgradeVersion300 =
                    new UpgradeVersion300(document, true);
                upgradeVersion300.Upgrade300Version(mui);
            }
            return document;
        }
        //----------------------------------------------------------------
    }
    //--------------------------------------------------------------------
}

/*
 * Moves a version 300 export to version 310. It stamps the new version on the root; only for
 * projects, it also sets IsActive to "true" on every StudyEventDefExt below the root.
 */
using System.Xml;

namespace CymeVik.Business.ImportExport.Pre33.ImportExportVersioning
{
    public class UpgradeVersion300
    {
        private readonly XmlDocument _document;
        private readonly bool _isProject;

        public UpgradeVersion300(XmlDocument document, bool isProject)
        {
            _document = document;
            _isProject = isProject;
        }

        public void Upgrade300Version(XmlElement element)
        {
            element.SetAttribute("version", 310.ToString());
            if (!_isProject) return;

            foreach (XmlElement intervalNode in element.GetElementsByTagName("StudyEventDefExt"))
            {
                intervalNode.SetAttribute("IsActive", "true");
            }
        }
    }
}

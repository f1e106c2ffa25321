/*
 * Moves an export at version 300 to 310 in place by rewriting CymeVikVersion. Project exports also
 * get IsActive set to "true" on every StudyEventDefExt element, while group exports get only the
 * version stamp.
 */
using System.Globalization;
using System.Xml;

using CymeVik.Common.Core.Enums;

namespace CymeVik.Core.ImportExportVersioning
{
    public class UpgradeVersion300
    {
        readonly XmlDocument _document;
        readonly bool _isProject;

        public UpgradeVersion300(XmlDocument document, bool isProject)
        {
            _document = document;
            _isProject = isProject;
        }

        public void Upgrade300Version(XmlElement element)
        {
            element.SetAttribute("CymeVikVersion", 310.ToString(CultureInfo.InvariantCulture));

            if (!_isProject)
                return;
            foreach (XmlElement studyEventDef in element.GetElementsByTagName("StudyEventDefExt"))
                studyEventDef.SetAttribute("IsActive", "true");
        }
    }
}

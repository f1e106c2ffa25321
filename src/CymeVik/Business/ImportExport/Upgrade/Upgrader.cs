/*
 * Brings an imported export file up to the current version by running single-step upgraders in
 * sequence, starting at the file's own version. The version is read from the XML only for portal,
 * project and variable group imports. Other import types stay Unknown, run no step and are only
 * stamped. ShouldUpgrade latches on the first version match, so every later step in the chain also
 * runs.
 */
using System;
using CymeVik.Business.ImportExport.Common;

namespace CymeVik.Business.ImportExport.Upgrade
{
    public class Upgrader
    {
        private bool _shouldUpgrade;

        public ExportFileDataSource Upgrade(ImportOptions options, ExportFileDataSource source)
        {
            var importType = ImportExportUtils.GetImportType(options);
            var currentVersion = ExportVersion.Unknown;
            switch(importType)
            {
                case ImportType.Portal:
                case ImportType.Project:
                case ImportType.VariableGroup:
                    currentVersion = ImportExportUtils.GetVersion(importType, source.XmlDocument);
                    break;
            }

            // Files at these versions set the latch and then throw, so no upgrader runs for them.
            if(ShouldUpgrade(ExportVersion.V240, currentVersion) || ShouldUpgrade(ExportVersion.V300, currentVersion) || ShouldUpgrade(ExportVersion.V310, currentVersion))
            {
                throw new Exception("The version of the file being imported is no longer supported: " + currentVersion);
            }

            // For example, a V342 file fails every check through V341 and matches V342. It then
            // runs V342To343, V343To344, V344To345 and V345To346 in that order.
            if(ShouldUpgrade(ExportVersion.V330, currentVersion))
            {
                source = new V330To340Upgrader().Upgrade(importType, source);
            }


            if(ShouldUpgrade(ExportVersion.V340, currentVersion))
            {
                source = new V340To341Upgrader().Upgrade(importType, source);
            }

            if (ShouldUpgrade(ExportVersion.V341, currentVersion))
            {
                source = new V341To342Upgrader().Upgrade(importType, source);
            }

            if (ShouldUpgrade(ExportVersion.V342, currentVersion))
            {
                source = new V342To343Upgrader().Upgrade(importType, source);
            }

            if (ShouldUpgrade(ExportVersion.V343, currentVersion))
            {
                source = new V343To344Upgrader().Upgrade(importType, source);
            }

            if (ShouldUpgrade(ExportVersion.V344, currentVersion))
            {
                source = new V344To345Upgrader().Upgrade(importType, source);
            }

            if (ShouldUpgrade(ExportVersion.V345, currentVersion))
            {
                source = new V345To346Upgrader().Upgrade(importType, source);
            }

            // The root is stamped with the current version even when no step ran.
            ImportExportUtils.SetVersion(source.XmlDocument.DocumentElement, ExportVersion.CurrentVersion);

            return source;
        }

        private bool ShouldUpgrade(ExportVersion version1, ExportVersion version2)
        {
            // The flag is kept on the instance and only ever turns true, which is what keeps the
            // chain running after the first match.
            _shouldUpgrade = _shouldUpgrade || version1 == version2;
            return _shouldUpgrade;
        }
    }
}

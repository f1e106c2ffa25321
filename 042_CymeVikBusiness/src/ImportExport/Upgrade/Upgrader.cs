/*
 * Brings an import file's XML up to the V343 format. It reads the file's version, rejects versions
 * that are no longer supported, and then runs each single-step upgrader in order from the file's
 * version onward. ShouldUpgrade latches: once a check matches the file's version, every later
 * check also returns true. So a V330 file passes through all four steps in sequence. Finally, the
 * document element is stamped as V343.
 */
using System;
using CymeVik.Business.ImportExport.Common;

namespace CymeVik.Business.ImportExport.Upgrade
{
    public class Upgrader
    {
        /// <summary>
        /// This latch is set by the first matching version check and is never cleared in this
        /// class.
        /// </summary>
        private bool _shouldUpgrade;
        private string ApplicationPath { get; set; }

        public Upgrader(string applicationPath)
        {
            ApplicationPath = applicationPath;
        }

        public ExportFileDataSource Upgrade(ImportOptions options, ExportFileDataSource source)
        {
            ImportType type = ImportExportUtils.GetImportType(options);

            // For ProjectRaw and any other type, the version stays Unknown, so no check matches
            // and only the version stamp is applied.
            ExportVersion version = ExportVersion.Unknown;
            switch (type)
            {
                case ImportType.Project:
                case ImportType.VariableGroup:
                    version = ImportExportUtils.GetVersion(type, source.XmlDocument);
                    break;
                case ImportType.ProjectRaw:
                    break;
            }    
            
            // The checks for unsupported versions run first. A match throws before any step is
            // run.
            if (ShouldUpgrade(ExportVersion.V240, version) 
                || ShouldUpgrade(ExportVersion.V300, version) 
                || ShouldUpgrade(ExportVersion.V310, version))
            {
                throw new Exception("The version of the file being imported is no longer supported: " + version);
            }

            // Example: for a V340 file, this check is false and the V340 check sets the latch, so
            // the steps 340→341, 341→342 and 342→343 run, each on the previous step's output.
            if (ShouldUpgrade(ExportVersion.V330, version))
            {
                source = new V330To340Upgrader().Upgrade(type, source);
            }

            if (ShouldUpgrade(ExportVersion.V340, version))
            {
                source = new V340To341Upgrader().Upgrade(type, source);
            }

            if (ShouldUpgrade(ExportVersion.V341, version))
            {
                source = new V341To342Upgrader().Upgrade(type, source);
            }
            if (ShouldUpgrade(ExportVersion.V342, version))
            {
                source = new V342To343Upgrader().Upgrade(type, source);
            }

            ImportExportUtils.SetVersion(source.XmlDocument.DocumentElement, ExportVersion.V343);
            
            return source;
        }

        /// <summary>
        /// Returns true if version1 equals version2 in this call or in any earlier call.
        /// </summary>
        private bool ShouldUpgrade(ExportVersion version1, ExportVersion version2)
        {
            _shouldUpgrade = _shouldUpgrade || version1 == version2;

            return _shouldUpgrade;
        }
    }
}

using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using CymeVik.Business.Config;
using CymeVik.Common.Core.Csv;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.ImportExport.Raw.Upgrades
{
	/// <summary>
	/// This class upgrades a raw origami export file to match the current version of origami from an older version.
	/// </summary>
	/// <example>
	/// To upgrade a raw export file use:
	/// <code>
	/// string filePath = "file.path.txt"
	/// Stream newStream = RawExportUpgrader.Upgrade(stream, filePath);
	/// </code>
	/// </example>
	public static class RawExportUpgrader
	{
		/// <summary>
		/// Inspects a raw export and upgrades it to the current raw export version if the raw 
		/// export is not already at the current version. The upgraded stream is returned. 
		/// </summary>
		/// <param name="stream"></param>
		/// <param name="filePath"></param>
		/// <returns></returns>
		/// <example>
		/// <code>
		/// string filePath = "file.path.txt"
		/// Stream newStream = RawExportUpgrader.Upgrade(stream, filePath);
		/// </code>
		/// </example>
		public static Stream Upgrade(Stream stream, string filePath)
		{
			// Set the password on the Stream
			string zipFilePassword = RawImportExportUtils.HasProductionSuffix(filePath) ? RawImportExportUtils.GetProductionZipFilePassword() : null;

			// First determine if the stream needs upgrading. If it does not, we simply return the existing
			// stream. If it does need upgrading, we will create a new stream and write all data to it.
			// Finally we return that stream.
			bool isAtCurrentVersion = IsAtCurrentVersion(stream, zipFilePassword);
			// IsAtCurrentVersion reads the stream, so it is rewound before it is returned or
			// copied.
			stream.Seek(0, SeekOrigin.Begin);
			
			if (isAtCurrentVersion)
			{
				// The caller gets back the original stream unchanged, with no copy made.
				return stream;
			}

			// The upgrade works on a temporary file copy, so the input stream is never modified.
			var newStream = FileUtils.GetTemporaryFileStream(ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory);
			stream.CopyTo(newStream);

			using (ZipFile zipFile = ZipUtils.GetZipFile(newStream, zipFilePassword))
			{
				RawManifest manifest = GetManifest(zipFile);
				string currentVersion = manifest.Version;
				string newVersion = PerformUpgrade(zipFile, currentVersion);
				
				// The manifest is rewritten only when at least one step ran. An unknown version
				// passes through unchanged.
				if (newVersion != currentVersion)
				{
					manifest.Version = newVersion;
					ReplaceManifest(zipFile, manifest);
				}
			}

			// Rewound so the caller reads the upgraded archive from the start.
			newStream.Seek(0, SeekOrigin.Begin);
			return newStream;
		}

		/// <summary>
		/// Determine if the raw export is a the most recent version
		/// </summary>
		/// <param name="stream"></param>
		/// <param name="zipFilePassword"></param>
		/// <returns></returns>
		private static bool IsAtCurrentVersion(Stream stream, string zipFilePassword)
		{
			using (ZipFile zipFile = ZipUtils.GetZipFile(stream, zipFilePassword))
			{
				return GetManifest(zipFile).Version == RawExportVersion.CurrentVersion.VersionAsString;
			}
		}

		/// <summary>
		/// Upgrades the raw export version progressively from the version to the current version.  
		/// </summary>
		/// <param name="zipFile"></param>
		/// <param name="version"></param>
		/// <returns></returns>
		/// <example>
		/// If the raw export is for 3.3.6, then produce a 3.4.8 raw export. If it is instead any version
		/// but the very first 3.4.8, upgrade it first to the immediate next version and recursively upgrade
		/// until it is at 3.4.8.
		/// </example>
		private static string PerformUpgrade(ZipFile zipFile, string version)
		{
			// Each step moves the version forward one release, and the next check sees the new
			// value. The checks are not else-if, so one call runs every step from the archive's
			// version through 3.7.21. For example, 3.7.14 runs the 3.7.15 to 3.7.21 steps. Any new
			// step must be appended at the end, in release order.
			if (version == RawExportVersion.V341.VersionAsString)
			{
				UpgradeTo3Point4Point02.Upgrade(zipFile);
				version = RawExportVersion.V342.VersionAsString;
			}
			if (version == RawExportVersion.V342.VersionAsString)
			{
				UpgradeTo3Point4Point03.Upgrade(zipFile);
				version = RawExportVersion.V343.VersionAsString;
			}
			if (version == RawExportVersion.V343.VersionAsString)
			{
				UpgradeTo3Point4Point04.Upgrade(zipFile);
				version = RawExportVersion.V344.VersionAsString;
			}
			if (version == RawExportVersion.V344.VersionAsString)
			{
				UpgradeTo3Point4Point05.Upgrade(zipFile);
				version = RawExportVersion.V345.VersionAsString;
			}
			if (version == RawExportVersion.V345.VersionAsString)
			{
				UpgradeTo3Point4Point06.Upgrade(zipFile);
				version = RawExportVersion.V346.VersionAsString;
			}
			if (version == RawExportVersion.V346.VersionAsString)
			{
				UpgradeTo3Point4Point07.Upgrade(zipFile);
				version = RawExportVersion.V347.VersionAsString;
			}
			if (version == RawExportVersion.V347.VersionAsString)
			{
				UpgradeTo3Point4Point08.Upgrade(zipFile);
				version = RawExportVersion.V348.VersionAsString;
			}
			if (version == RawExportVersion.V348.VersionAsString)
			{
				UpgradeTo3Point4Point09.Upgrade(zipFile);
				version = RawExportVersion.V349.VersionAsString;
			}
			if (version == RawExportVersion.V349.VersionAsString)
			{
				UpgradeTo3Point5Point01.Upgrade(zipFile);
				version = RawExportVersion.V351.VersionAsString;
			}
			if (version == RawExportVersion.V351.VersionAsString)
			{
				UpgradeTo3Point5Point02.Upgrade(zipFile);
				version = RawExportVersion.V352.VersionAsString;
			}
			if (version == RawExportVersion.V352.VersionAsString)
			{
				UpgradeTo3Point5Point03.Upgrade(zipFile);
				version = RawExportVersion.V353.VersionAsString;
			}
			if (version == RawExportVersion.V353.VersionAsString)
			{
				UpgradeTo3Point6Point01.Upgrade(zipFile);
				version = RawExportVersion.V361.VersionAsString;
			}
			if (version == RawExportVersion.V361.VersionAsString)
			{
				UpgradeTo3Point6Point02.Upgrade(zipFile);
				version = RawExportVersion.V362.VersionAsString;
			}
			if (version == RawExportVersion.V362.VersionAsString)
			{
				UpgradeTo3Point6Point03.Upgrade(zipFile);
				version = RawExportVersion.V363.VersionAsString;
			}
			if (version == RawExportVersion.V363.VersionAsString)
			{
				UpgradeTo3Point6Point04.Upgrade(zipFile);
				version = RawExportVersion.V364.VersionAsString;
			}
			if (version == RawExportVersion.V364.VersionAsString)
			{
				UpgradeTo3Point6Point05.Upgrade(zipFile);
				version = RawExportVersion.V365.VersionAsString;
			}
			if (version == RawExportVersion.V365.VersionAsString)
			{
                // V366=3.6.6 has no changes to raw export
                version = RawExportVersion.V366.VersionAsString;
			}
			if (version == RawExportVersion.V366.VersionAsString)
			{
				UpgradeTo3Point6Point07.Upgrade(zipFile);
				version = RawExportVersion.V367.VersionAsString;
			}
			// The constant names do not follow the release numbers from this point on. V367 means
			// 3.7.3.
			if (version == RawExportVersion.V367.VersionAsString)  // V367 is for 3.7.3
			{
				UpgradeTo3Point7Point04.Upgrade(zipFile);
				version = RawExportVersion.V374.VersionAsString; // V374 is 3.7.4
			}
			if (version == RawExportVersion.V374.VersionAsString)  // V374 is for 3.7.4
			{
				UpgradeTo3Point7Point05.Upgrade(zipFile);
				version = RawExportVersion.V375.VersionAsString; // V375 is 3.7.5
			}
			if (version == RawExportVersion.V375.VersionAsString)  // V375 is for 3.7.5
			{
				UpgradeTo3Point7Point06.Upgrade(zipFile);
				version = RawExportVersion.V376.VersionAsString; // V376 is 3.7.6
			}
			if (version == RawExportVersion.V376.VersionAsString)  // V376 is for 3.7.6
			{
				UpgradeTo3Point7Point07.Upgrade(zipFile);
				version = RawExportVersion.V377.VersionAsString; // V377 is 3.7.7
			}
			if (version == RawExportVersion.V377.VersionAsString)  // V377 is for 3.7.7
			{
				UpgradeTo3Point7Point08.Upgrade(zipFile);
				version = RawExportVersion.V378.VersionAsString; // V378 is 3.7.8
			}
			if (version == RawExportVersion.V378.VersionAsString)  // V378 is for 3.7.8
			{
				UpgradeTo3Point7Point09.Upgrade(zipFile);
				version = RawExportVersion.V379.VersionAsString; // V379 is 3.7.9
			}
			if (version == RawExportVersion.V379.VersionAsString)  // V379 is for 3.7.9
			{
				UpgradeTo3Point7Point10.Upgrade(zipFile);
				version = RawExportVersion.V3710.VersionAsString; // V3710 is 3.7.10
			}
			if (version == RawExportVersion.V3710.VersionAsString)  // V3710 is for 3.7.10
			{
				UpgradeTo3Point7Point11.Upgrade(zipFile);
				version = RawExportVersion.V3711.VersionAsString; // V3711 is 3.7.11
			}
			if (version == RawExportVersion.V3711.VersionAsString)  // V3711 is for 3.7.11
			{
				UpgradeTo3Point7Point12.Upgrade(zipFile);
				version = RawExportVersion.V3712.VersionAsString; // V3712 is 3.7.12
			}
			if (version == RawExportVersion.V3712.VersionAsString)  // V3712 is for 3.7.12
			{
				UpgradeTo3Point7Point13.Upgrade(zipFile);
				version = RawExportVersion.V3713.VersionAsString; // V3713 is 3.7.13
			}
			if (version == RawExportVersion.V3713.VersionAsString)  // V3713 is for 3.7.13
			{
				UpgradeTo3Point7Point14.Upgrade(zipFile);
				version = RawExportVersion.V3714.VersionAsString; // V3714 is 3.7.14
			}
			if (version == RawExportVersion.V3714.VersionAsString)  // V3714 is for 3.7.14
			{
				UpgradeTo3Point7Point15.Upgrade(zipFile);
				version = RawExportVersion.V3715.VersionAsString; // V3715 is 3.7.15
			}
			if (version == RawExportVersion.V3715.VersionAsString)  // V3715 is for 3.7.15
			{
				UpgradeTo3Point7Point16.Upgrade(zipFile);
				version = RawExportVersion.V3716.VersionAsString; // V3716 is 3.7.16
			}
			if (version == RawExportVersion.V3716.VersionAsString)  // V3716 is for 3.7.16
			{
				UpgradeTo3Point7Point17.Upgrade(zipFile);
				version = RawExportVersion.V3717.VersionAsString; // V3717 is 3.7.17
			}
			if (version == RawExportVersion.V3717.VersionAsString)  // V3717 is for 3.7.17
			{
				UpgradeTo3Point7Point18.Upgrade(zipFile);
				version = RawExportVersion.V3718.VersionAsString; // V3718 is 3.7.18
			}
			if (version == RawExportVersion.V3718.VersionAsString)  // V3718 is for 3.7.18
			{
				UpgradeTo3Point7Point19.Upgrade(zipFile);
				version = RawExportVersion.V3719.VersionAsString; // V3719 is 3.7.19
			}
			if (version == RawExportVersion.V3719.VersionAsString)  // V3719 is for 3.7.19
			{
				UpgradeTo3Point7Point20.Upgrade(zipFile);
				version = RawExportVersion.V3720.VersionAsString; // V3720 is 3.7.20
			}
			if (version == RawExportVersion.V3720.VersionAsString)  // V3720 is for 3.7.20
			{
				UpgradeTo3Point7Point21.Upgrade(zipFile);
				version = RawExportVersion.V3721.VersionAsString; // V3721 is 3.7.21
			}
			
			return version;
		}

		/// <summary>
		/// Get the manifest of a raw export
		/// </summary>
		/// <param name="zipFile"></param>
		/// <returns>A RawManifest object</returns>
		private static RawManifest GetManifest(ZipFile zipFile)
		{
			// Every archive is expected to contain _manifest.xml at the root.
			using (Stream manifestStream = ZipUtils.ExtractFile(zipFile, "_manifest.xml"))
			{
				return RawManifest.FromXml(FileUtils.GetStreamText(manifestStream).ToString());
			}
		}

		/// <summary>
		/// Replaces the current _manifest.xml with the manifest provided
		/// </summary>
		/// <param name="zipFile"></param>
		/// <param name="manifest"></param>
		private static void ReplaceManifest(ZipFile zipFile, RawManifest manifest)
		{
			// AddFile overwrites the existing manifest entry with the new version.
			RawUpgradeUtils.AddFile(zipFile, "_manifest.xml", manifest.ToXml());
		}
	}
}

/*
 * Brings a raw export zip up to the current format version. It returns either the input stream as
 * it is or a temporary file holding an upgraded copy. The version string in the manifest entry
 * decides which. IsAtCurrentVersion reads it first. Otherwise the archive is copied to a temp
 * file, opened as a zip, run through the chained steps in PerformUpgrade, and given a rewritten
 * manifest. A zip password is used only when the file path has the production suffix; otherwise
 * null is passed.
 */
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using CymeVik.Business.Config;
using CymeVik.Common.Core.Utils;
using CymeVik.Business.ImportExport.Raw.Upgrades;

namespace CymeVik.Business.ImportExport.Raw
{
	public static class RawExportUpgrader
	{
		public static Stream Upgrade(Stream stream, string filePath)
		{
			string zipFilePassword = RawImportExportUtils.HasProductionSuffix(filePath) ? RawImportExportUtils.GetProductionZipFilePassword() : null;

			bool isAtCurrentVersion = IsAtCurrentVersion(stream, zipFilePassword);

			// Reading the manifest moved the stream position. Rewinding lets a caller read the
			// archive from its start when it is returned unchanged, and makes CopyTo copy the
			// whole file.
			stream.Seek(0, SeekOrigin.Begin);

			if (isAtCurrentVersion)
				return stream;

			FileStream tempFileStream = FileUtils.GetTemporaryFileStream(ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory);

			// CopyTo leaves the temp stream positioned at its end, which is why it is rewound
			// before being returned.
			stream.CopyTo(tempFileStream);

			using (ZipFile zipFile = ZipUtils.GetZipFile(tempFileStream, zipFilePassword))
			{
				RawManifest manifest = GetManifest(zipFile);

				string oldVersion = manifest.Version;

				// ------------------------------------------------------------ ADD UPGRADES ALONG THIS PATH . . . ---------------------------------------------------------

				string newVersion = PerformUpgrade(zipFile, oldVersion);

				// ----------------------------------------------------- HANG ON - THIS IS THE LAST ONE FOR RIGHT NOW! -----------------------------------------------------


				if (newVersion != oldVersion)
				{
					// The manifest is rewritten only when at least one step ran. An unrecognized
					// version passes through with its manifest untouched, yet the temp copy is
					// still returned.
					manifest.Version = newVersion;

					ReplaceManifest(zipFile, manifest);
				}
			}

			tempFileStream.Seek(0, SeekOrigin.Begin);

			return tempFileStream;
		}

		static bool IsAtCurrentVersion(Stream stream, string zipFilePassword)
		{
			using (ZipFile zipFile = ZipUtils.GetZipFile(stream, zipFilePassword))
			{
				RawManifest manifest = GetManifest(zipFile);

				return manifest.Version == RawExportVersion.CurrentVersion.VersionAsString;
			}
		}

		/// <summary>
		/// The checks are sequential ifs rather than else-ifs, so one call carries a file through
		/// every later step. Example: a file at V345 skips the first four blocks, then runs the
		/// 3.4.06, 3.4.07, 3.4.08, 3.4.09, 3.5.01 and 3.5.02 steps and returns V352. A version that
		/// matches no block is returned as it was given.
		/// </summary>
		static string PerformUpgrade(ZipFile zipFile, string version)
		{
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

			return version;
		}

		/// <summary>
		/// The manifest lives in the archive as the "_manifest.xml" entry. It is read as text and
		/// parsed; ReplaceManifest writes the serialized form back under the same name.
		/// </summary>
		static RawManifest GetManifest(ZipFile zipFile)
		{
			using (Stream manifestStream = ZipUtils.ExtractFile(zipFile, "_manifest.xml"))
			{
				string manifestContent = FileUtils.GetStreamText(manifestStream).ToString();

				return RawManifest.FromXml(manifestContent);
			}
		}

		static void ReplaceManifest(ZipFile zipFile, RawManifest manifest)
		{
			RawUpgradeUtils.AddFile(zipFile, "_manifest.xml", manifest.ToXml());
		}
	}
}

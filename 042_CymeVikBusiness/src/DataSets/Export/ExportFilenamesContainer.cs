/*
 * Decides where a data set export file lives and whether it still has to be produced.
 * PublicExportFilenamesContainer carries the answer: a full path under the DataSetExport resource
 * directory, a semaphore key, and a ProcessData flag. The parameterless Create asks the
 * ExportCreator whether export data already exists; if it does, it reuses the selection's stored
 * path with a null key. Otherwise it issues a new key, makes sure the directory exists, and
 * obtains a filename from the DAO while holding LogAccessSemaphore. The second Create takes the
 * filename and key from the caller and produces data only when no filename is given.
 */
#region Using Directives
using System.IO;
using CymeVik.Business.Core;
using CymeVik.Business.Data.Dao.DataSets;
using CymeVik.Business.Data.Dao.Exports;
using CymeVik.Business.Data.Dao.Files;
using CymeVik.Business.Security;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Semaphore;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Business.Data;
#endregion

namespace CymeVik.Business.DataSets.Export
{
	public sealed class PublicExportFilenamesContainer
	{
		public bool ProcessData { get; set; }
		public string SemaphoreKey { get; set; }
		public string Filename { get; set; }
	}

	public sealed class ExportFilenamesContainer
	{
		private readonly DataSetFilePathDAO _filePathDAO = new DataSetFilePathDAO();

		private readonly ExportCreator _exportCreator;
		private readonly BinarySemaphoreManager _semaphore;

		public ExportFilenamesContainer(ExportCreator exporter)
		{
			_exportCreator = exporter;
			_semaphore = BinarySemaphoreManager.GetInstance(BinarySemaphoreHistoryType.DataSets);
		}

		public PublicExportFilenamesContainer Create()
		{
			string directoryPath = BinaryFileAccess.GetFullPathForResourceType(BinaryResourceType.DataSetExport);

			var container = new PublicExportFilenamesContainer();

			// When export data already exists, nothing is processed and no semaphore key is
			// issued.
			if (!_exportCreator.ExportDataDoesNotExist())
			{
				container.SemaphoreKey = null;
				container.Filename = Path.Combine(directoryPath, _exportCreator.Selection.FilePath);
                container.ProcessData = false;
				return container;
			}

			// export will be about to start
			container.SemaphoreKey = BinarySemaphoreManager.GetNextKey(BinarySemaphoreHistoryType.DataSets);
			container.ProcessData = true;

			MakeSureDataSetDirectoryExists(directoryPath);

			// The DAO filename lookup runs inside LogAccessSemaphore, and the finally block
			// releases it even if the lookup throws.
			LogAccessSemaphore.Enter();
			try
			{
				string filePath = _filePathDAO.GetFilenameForSelection(_exportCreator);
				container.Filename = Path.Combine(directoryPath, filePath);
			}
			finally
			{
				LogAccessSemaphore.Release();
			}

			return container;
		}

		public PublicExportFilenamesContainer Create(string semaphoreKey, string filename)
		{
			bool processData;
			string directoryPath = BinaryFileAccess.GetFullPathForResourceType(BinaryResourceType.DataSetExport);

			var container = new PublicExportFilenamesContainer();

			// Any non-null filename, even an empty one, means the file is reused. Unlike the
			// parameterless Create, this path still gets a semaphore key below.
			if (filename != null)
			{
				processData = false;
				container.Filename = Path.Combine(directoryPath, filename);
			}
			else
			{
				// export will be about to start
				processData = true;

				MakeSureDataSetDirectoryExists(directoryPath);

				LogAccessSemaphore.Enter();
				try
				{
					string filePath = _filePathDAO.GetFilenameForSelection(_exportCreator);
					container.Filename = Path.Combine(directoryPath, filePath);
				}
				finally
				{
					LogAccessSemaphore.Release();
				}
			}

			container.SemaphoreKey = semaphoreKey;
			// A caller that passes no key receives a freshly issued one.
			if (semaphoreKey == null) container.SemaphoreKey = BinarySemaphoreManager.GetNextKey(BinarySemaphoreHistoryType.DataSets);
			container.ProcessData = processData;

			return container;
		}

		private static void MakeSureDataSetDirectoryExists(string directoryPath)
		{
			if (!Directory.Exists(directoryPath))
			{
				Directory.CreateDirectory(directoryPath);
			}
		}
	}
}

/*
 * Builds a data set export file when the resource is constructed. Output type, optional filter and
 * zip flag come from the request parameters; export metadata comes from the session data cache. An
 * Exporter is created for the current project and user and, when zipping is requested, wrapped in
 * a ZipExporter that also receives the session password. The exported stream and the outermost
 * exporter's file name are stored in _stream and _fileName. Any export failure is rethrown with
 * the data set name in the message.
 */
using System;
using CymeVik.Business.DataSets.Export;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Exporters;

namespace CymeVik.Web.UI.BinaryResources
{
	public class DataSetExportResource : BinaryResource
	{
		public DataSetExportResource(ParameterCollection parameters)
			: base(parameters)
		{
			// The export settings come from request parameters, the zip password from the session.
			// FilterId may be null, meaning no filter is passed to the exporter.
			OutputFileTypeEnum outputType = OutputFileTypeEnum.GetById(Parameters.Get<int>("OutputType"));

			int? filterId = Parameters.Get<int?>("FilterId");

			bool doZipOutput = Parameters.Get<bool>("DoZipOutput");

			string password = ContextManager.Current.SessionManager.DataCache.GetCachedObject<string>("DataSetExportPassword");

			SessionManager SessionManager = ContextManager.Current.SessionManager;

			DataSetExportMetaData metaData = 
				SessionManager.DataCache
					.GetCachedObject<int, int, DataSetExportOptions, UserRoleEnum, DataSetExportMetaData>
						(DataSetDataLoaders.MetaData);

			var project = SessionManager.AuthorizationContext.GetProject(ProjectId.Value);
			IExporter exporter =
				new Exporter(metaData, outputType, project, filterId, UserId);

			if(doZipOutput)
			{
				// Wrapping replaces the exporter variable, so both the export and the file name
				// read later come from the zip wrapper, and the name ends in ".zip".
				exporter = new ZipExporter(exporter, password);
			}

			try
			{
				_stream = exporter.ExportToFile();
			}
			catch(Exception ex)
			{
				if(_stream != null)
				{
					_stream.Close();
				}

				throw new Exception(
					"Encountered problem while exporting data set: " + metaData.DataSet.DataSetName, ex);
			}

			// The name is read only after a successful export, from whichever exporter is
			// outermost.
			_fileName = exporter.FileName;
		}
	}
}

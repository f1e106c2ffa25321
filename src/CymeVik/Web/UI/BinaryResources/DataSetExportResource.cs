/*
 * Builds a data set export while the resource is being constructed. Request parameters and
 * session-cached values choose the output format, filter, optional zipping and password, then the
 * exporter's stream and file name are stored in _stream and _fileName.
 */
using System;
using System.Linq;
using CymeVik.Business.DataSets.Export;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Exporters;
using CymeVik.Web.UI.Security;

namespace CymeVik.Web.UI.BinaryResources
{
    public class DataSetExportResource : BinaryResource
    {
        public DataSetExportResource(ParameterCollection parameters) : base(parameters)
        {
            var outputType = OutputFileTypeEnum.GetById(Parameters.Get<int>("OutputType"));
            var filterId = Parameters.Get<int?>("FilterId");

            var doZip = Parameters.Get<bool>("DoZipOutput");
            var password = SessionManager.DataCache.GetCachedObject<string>("DataSetExportPassword");

            var sessionManager = ContextManager.Current.SessionManager;
            var projectId = ProjectId.Value;
            var roles = CymeVikPrincipal.Current.SecurityContext.GetRoleAssignments(CustomerId, projectId).ToList();

            using (var metaData = sessionManager.DataCache.GetCachedObject<int, int, DataSetExportOptions, UserRole, DataSetExportMetaData>(DataSetDataLoaders.MetaData))
            {

                IExporter exporter = new Exporter(metaData, outputType, projectId, roles, filterId, UserId);

                // Wrapping keeps the IExporter interface, so the export call and FileName below
                // work the same whether or not the output is zipped.
                if (doZip) { exporter = new ZipExporter(exporter, password); }

                try
                {
                    _stream = exporter.ExportToFile();
                }
                catch (Exception ex)
                {
                    _stream?.Close();
                    // The data set name is read here because metaData is disposed once the using
                    // block ends.
                    throw new Exception("Encountered problem while exporting data set: " + metaData.DataSet.DataSetName, ex);
                }

                _fileName = exporter.FileName;
            }
        }
    }
}

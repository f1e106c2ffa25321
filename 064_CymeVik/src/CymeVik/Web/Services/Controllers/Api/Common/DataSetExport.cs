/*
 * Serves data set exports to API callers in two steps. First GetMetaData loads the export
 * metadata, with JSON-specific options when forJson is set. The caller then passes that metadata
 * to one of two export methods. ExportAsJson wraps the cross-tab data in a DataSetExportModel and
 * returns it in a 200 response. ExportStandardFormat has an exporter write a file into a memory
 * stream and streams it back. Both export methods read role assignments from the current
 * principal's security context. The two GetOutputType overloads turn a format string into an
 * output type, and that type into a media type.
 */
using System.Net;
using System.Net.Http;
using CymeVik.Business.DataSets.Export;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Security;
using CymeVik.Common.Http;
using CymeVik.Web.Services.Controllers.Api.Models;
using CymeVik.Web.UI.Exporters;
using CymeVik.Web.UI.Security;

namespace CymeVik.Web.Services.Controllers.Api.Common
{
    public static class DataSetExport
    {
        public static DataSetExportMetaData GetMetaData(int userId, int dataSetId, bool forJson)
        {
            // When forJson is false, options stays null and goes to GetExportMetaData unchanged.
            DataSetExportOptions options = null;

            if (forJson)
            {
                options = new DataSetExportOptions(true, true, false)
                {
                    AlwaysIncludeMissingValues = true
                };
            }

            return ServiceLocator<IDataSetServices>.Instance.GetExportMetaData(userId, dataSetId, options, UserRole.DatasetManagement);
        }

        public static HttpResponseMessage ExportAsJson(int userId, DataSetExportMetaData metaData, HttpRequestMessage request)
        {
            var roleAssignments = CymeVikPrincipal.Current.SecurityContext.RoleAssignments;

            // The flag is set on the caller's metadata object, not a copy, so it stays set if that
            // instance is reused.
            metaData.DoesIncludeEncounterInformation = true;

            // DataSetExportModel's constructor copies subjects and data values into lists, so the
            // model can still be returned after the using block disposes the cross-tab data.
            using (var exportCrossTabData = ServiceLocator<IDataSetServices>.Instance.GetExportCrossTabData(userId, metaData, metaData.DataSet.ProjectId, roleAssignments, metaData.DataSet.FilterId, UserRole.DatasetManagement))
            {
                var exportModel = new DataSetExportModel(exportCrossTabData);
                return request.CreateResponse(HttpStatusCode.OK, exportModel);
            }
        }

        public static HttpResponseMessage ExportStandardFormat(int userId, DataSetExportMetaData metaData, string format, string password)
        {
            var roleAssignments = CymeVikPrincipal.Current.SecurityContext.RoleAssignments;

            var outputType = GetOutputType(format);

            IExporter exporter = new Exporter(metaData, outputType, metaData.DataSet.ProjectId, roleAssignments, metaData.DataSet.FilterId, userId);

            // Only the SasZip type is wrapped in a ZipExporter, and only that type uses the
            // password; other formats ignore it.
            if (outputType == OutputFileTypeEnum.SasZip)
            {
                exporter = new ZipExporter(exporter, password);
            }

            var memoryStream = exporter.ExportToFile();

            // StreamContent sends from the stream's current position, so rewinding makes the whole
            // file go out.
            memoryStream.Seek(0, System.IO.SeekOrigin.Begin);

            // The stream is not disposed here; the response content holds it and sends it.
            var response = new HttpResponseMessage(HttpStatusCode.OK) {Content = new StreamContent(memoryStream)};

            HttpUtils.AddMediaTypeHeader(response, GetOutputType(outputType));

            return response;
        }

        /// <summary>
        /// Matching is exact and case sensitive, so "Excel", an unknown name or null all fall to
        /// the default and produce Csv.
        /// </summary>
        static OutputFileTypeEnum GetOutputType(string format)
        {
            switch (format)
            {
                case "excel":
                    return OutputFileTypeEnum.Excel;
                case "csv":
                    return OutputFileTypeEnum.Csv;
                case "sas":
                    return OutputFileTypeEnum.Sas;
                case "saszip":
                    return OutputFileTypeEnum.SasZip;
                case "spss":
                    return OutputFileTypeEnum.Spss;
                default:
                    return OutputFileTypeEnum.Csv;
            }
        }

        /// <summary>
        /// Csv and Sas both map to text/plain, and any type without a branch gets
        /// application/octet-stream.
        /// </summary>
        static string GetOutputType(OutputFileTypeEnum outputType)
        {
            if (outputType == OutputFileTypeEnum.Excel)
            {
                return "application/vnd.ms-excel";
            }

            if(outputType == OutputFileTypeEnum.Csv || outputType == OutputFileTypeEnum.Sas)
            {
                return "text/plain";
            }

            if (outputType == OutputFileTypeEnum.SasZip)
            {
                return "application/zip";
            }

            if (outputType == OutputFileTypeEnum.Spss)
            {
                return "application/x-spss-sav";
            }

            return "application/octet-stream";
        }
    }
}

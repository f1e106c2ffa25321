/*
 * Exports a project's reward transactions to an Excel file in a temporary stream. A request
 * without ProjectId is rejected before any file is made. The download name joins ProjectName,
 * "RewardTransactions" and the Excel extension, with no separator.
 */
using System;
using CymeVik.Business.Config;
using CymeVik.Business.ImportExport.Rewards;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Exporters;

namespace CymeVik.Web.UI.BinaryResources
{
    public class RewardTransactionsExportResource : BinaryResource
    {
        public RewardTransactionsExportResource(ParameterCollection parameters) : base(parameters)
        {

            if(!ProjectId.HasValue)
            {
                throw new Exception("Project Id is NULL");
            }

            var exporter = new RewardTransactionsExporter(ProjectId.Value);

            var stream = FileUtils.GetTemporaryFileStream(ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory);

            // The name and stream are set before Export runs, and the exporter then writes into
            // that same stream.
            _fileName = Parameters.Get("ProjectName") + "RewardTransactions" + OutputFileTypeEnum.Excel.Extension;
            _stream = stream;

            exporter.Export(stream);
		}

  
    }
}

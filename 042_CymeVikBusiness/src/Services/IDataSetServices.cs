/*
 * Declares data-set retrieval and export. GetExportCrossTabData takes the DataSetExportMetaData
 * that GetExportMetaData returns, so callers fetch the metadata first and then pass it to the
 * cross-tab call.
 */
using CymeVik.Business.DataSets;
using CymeVik.Business.DataSets.Export;
using CymeVik.Business.ProjectsNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Core.Value;
using CymeVik.Data.Core;

namespace CymeVik.Business.Services
{
	public interface IDataSetServices
	{
		DataSet GetDataSet(int dataSetId, ProjectValue projectValue);

		/// <summary>
		/// This overload takes four flags for which identifying columns may be exported, instead of
		/// a ProjectValue.
		/// </summary>
		DataSet GetDataSet(int dataSetId, bool isReferenceIdExportable, bool isNameExportable, bool isProjectSpecificIdExportable, bool isScreenAndEnrollDateExportable);

		DataSetExportMetaData GetExportMetaData(int userId, int dataSetId, DataSetExportOptions dataSetExportOptions, SystemRole role);

		DataSetCrossTabData GetExportCrossTabData(int userId, DataSetExportMetaData metaData, ProjectRoles projectRoles, int? filterId, SystemRole role);
	}
}

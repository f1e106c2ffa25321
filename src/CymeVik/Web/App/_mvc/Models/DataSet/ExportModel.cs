/*
 * Holds the form state for exporting a data set. It covers which data set and filter are chosen,
 * formatting switches such as code or value output and collapsing, zip packaging with an optional
 * password, and preview rows. It inherits from `FormModelBase`, and the constructor sets only the
 * preview row limit.
 */
using System.Collections.Generic;
using System.Web;
using CymeVik;
using CymeVik.Web.App._mvc.Models.Entities;
using CymeVik.Web.UI.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core;
using CymeVik.Web.UI.Core.Mvc.Model;

namespace CymeVik.Web.App._mvc.Models.DataSet
{
  public class ExportModel : FormModelBase
  {
    #region Constructors

    public ExportModel()
    {
      // `MaxRows` starts at 10 on every new instance, unless a caller or model binding assigns
      // another value afterwards.
      this.MaxRows = 10;
    }

    #endregion

    #region Public Properties
    
    public string Command { get; set; }
    public bool CanCollapse { get; set; }
    public bool Collapse { get; set; }
    public int DataSetId { get; set; }
    public string DataSetName { get; set; }
    public string FileDownloadToken { get; set; }
    public string FilterId { get; set; }
    /// <summary>
    /// This is computed from the string `FilterId` on each read and has no setter, so it holds no
    /// state of its own.
    /// </summary>
    public int? FilterIdInt { get { return TypeConvert.ChangeType<int?>(this.FilterId); } }
    public IEnumerable<EntityModel> Filters { get; set; }
    public int MaxRows { get; set; }
    /// <summary>
    /// Each inner list is one row of string cells.
    /// </summary>
    public List<List<string>> PreviewData { get; set; }
    public int ProjectId { get; set; }
    public ProjectValue ProjectValue { get; set; }
    public bool SeparateCodeAndData { get; set; }
    public bool ShowCategoricalValue { get; set; }
    public bool UseCode { get; set; }
    public bool ValidatedDataOnly { get; set; }
    public bool ZipFile { get; set; }
    public string ZipPassword { get; set; }

    #endregion
  }
}

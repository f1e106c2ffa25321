using System.Runtime.Serialization.Json;
using System.Web;
using CymeVik.Business.Accounting;
using CymeVik.Business.Agreements;
using CymeVik.Core;
using CymeVik.Core.Dates;
using CymeVik.Data;
using CymeVik.Data.Search;
using CymeVik.Data.Xsd;

namespace CymeVik.Web.App._mvc.Models
{
  public class SystemSetupModel
  {
    /// <summary>
    /// Typed table from the user list dataset that fills the user list for setup.
    /// </summary>
    public CymeVik.Data.Xsd.UserListDataSet.UsersDataTable Users { get; set; }
  }
}

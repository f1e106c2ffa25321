/*
 * Holds the user table from the typed user list dataset for the system setup view.
 */
using System.Runtime.Serialization.Json;
using System.Web;
using CymeVik.Core;
using CymeVik.Data;
using CymeVik.Data.Xsd;

namespace CymeVik.Web.App._mvc.Models
{
  public class SystemSetupModel
  {
    public CymeVik.Data.Xsd.UserListDataSet.UsersDataTable Users { get; set; }
  }
}

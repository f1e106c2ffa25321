using CymeVik.Data.Xsd;

namespace CymeVik.Web.App._mvc.Models
{
    /// <summary>
    /// SystemSetupModel.
    /// </summary>
    public class SystemSetupModel
    {
        /// <summary>
        /// Gets or sets the users.
        /// </summary>
        /// <value>The users.</value>
        public UserListDataSet.UsersDataTable Users { get; set; }
    }
}

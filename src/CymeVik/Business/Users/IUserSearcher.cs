using System.Collections.Generic;
using CymeVik.Business.Security;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;

namespace CymeVik.Business.Users
{
    /// <summary>
    /// Retrieves user information.
    /// </summary>
    public interface IUserSearcher
    {
        /// <summary>
        /// Finds User with corresponding <paramref name="userId"/>.
        /// </summary>
        DisplayUser FindUser(int userId);
        
        /// <summary>
        /// Enumerates <see cref="DisplayUser"/>s.
        /// </summary>
        List<DisplayUser> FindUsers();

        /// <summary>
        /// Enumerates <see cref="DisplayUser"/>s filtered by <paramref name="filter"/>.
        /// </summary>
        List<DisplayUser> FindUsers(string filter, bool isAndFilter);

    }
}

/*
 * Lookup contract for users as DisplayUser: one by id, all of them, or those matching a filter
 * string with an isAndFilter flag.
 */
using System.Collections.Generic;
using System.Data.Linq;
using CymeVik.Common.Data.Linq;
using CymeVik.Business.Security;

namespace CymeVik.Business.User
{
    public interface IUserSearcher
    {
        DisplayUser FindUser(int userId);
        List<DisplayUser> FindUsers();
        List<DisplayUser> FindUsers(string filter, bool isAndFilter);
    }
}

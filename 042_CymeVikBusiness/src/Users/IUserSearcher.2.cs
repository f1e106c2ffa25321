/*
 * Declares lookups returning DisplayUser records: one by id, all users, or those matching a text
 * filter.
 */
using System.Collections.Generic;
using CymeVik.Business.Security;

namespace CymeVik.Business.Users
{
    public interface IUserSearcher
    {
        DisplayUser FindUser(int userId);

        List<DisplayUser> FindUsers();

        List<DisplayUser> FindUsers(string filter, bool isAndFilter);
    }
}

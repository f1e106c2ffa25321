/*
 * Contract for finding display users by id, listing all of them, or filtering them by text, with
 * the matching mode chosen by a flag.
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

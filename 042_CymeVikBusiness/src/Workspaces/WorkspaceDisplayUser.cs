/*
 * Extends DisplayUser with two string lists, unassigned data set projects and unassigned projects,
 * set once through the constructor and read-only outside the class; the constructor stores the
 * given references without copying or null checks.
 */
using System.Collections.Generic;
using CymeVik.Business.Security;

namespace CymeVik.Business.Workspaces
{
    public class WorkspaceDisplayUser : DisplayUser
    {
        public IList<string> UnassignedDataSetProjects { get; private set; }

        public IList<string> UnassignedProjects { get; private set; }

        public WorkspaceDisplayUser(int? userId, string loginName, string firstName, string middleInitial,
                                    string lastName, IList<string> unassignedDataSetProjects, IList<string> unassignedProjects)
            : base(userId, loginName, firstName, middleInitial, lastName)
        {
            UnassignedDataSetProjects = unassignedDataSetProjects;
            UnassignedProjects = unassignedProjects;
        }
    }
}

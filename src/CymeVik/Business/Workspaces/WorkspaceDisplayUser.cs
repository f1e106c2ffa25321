using System.Collections.Generic;
using CymeVik.Business.Security;

namespace CymeVik.Business.Workspaces
{
    /// <summary>
    /// Placeholder for the <see cref="DisplayUser"/> class.
    /// </summary>
    public class WorkspaceDisplayUser : DisplayUser
    {
        #region Public Properties


        /// <summary>
        /// The list of unassigned data set projects.
        /// </summary>
        public IList<string> UnassignedDataSetProjects { get; }

        #endregion

        #region CTOR

        /// <summary>
        /// Constructs a new instance.
        /// </summary>
        public WorkspaceDisplayUser(int userId, string username, string firstName, string middleInitial, string lastName, string emailAddress, IList<string> unassignedDataSetProjects) : base(userId, username, firstName, middleInitial, lastName, emailAddress)
        {
            // The list reference is kept as given, so later changes by the caller show through and
            // a null stays null.
            UnassignedDataSetProjects = unassignedDataSetProjects;
        }

        #endregion
    }
}

/*
 * Holds the saved data-entry state of one variable group, copied from a
 * DataEntryVariableGroupStatus. It carries the group's id and revision, a flag for whether any
 * data was entered, signing details, the last update time and one VariableModel per stored value.
 */
namespace CymeVik.Web.Services.Models.DataEntry
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using CymeVik.Business.VariableGroups;
    using CymeVik.Common.Core.Enums;

    public class VariableGroupModel
    {
        #region Public Properties

        public int Id { get; set; }

        public int Revision { get; set; }

        public bool Collected { get; set; }

        public string SigningChangeReason { get; set; }

        public int? SignedByUserId { get; set; }

        public DateTime? SignedDate { get; set; }

        public IList<VariableModel> Variables { get; set; }

        public DateTime? LastUpdateDate { get; set; }

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// This constructor sets nothing, so Variables stays null and the two date fields stay
        /// empty.
        /// </summary>
        public VariableGroupModel()
        {
        }

        public VariableGroupModel(DataEntryVariableGroupStatus variableGroupStatus)
        {
            this.Id = variableGroupStatus.VariableGroupId;
            this.Revision = variableGroupStatus.Revision;
            // Collected is true for every completion status except NotEntered.
            this.Collected = variableGroupStatus.DataCompletionStatus != DataCompletionStatus.NotEntered;
          
            this.SignedByUserId = variableGroupStatus.SignedBy;
            this.SignedDate = variableGroupStatus.SignedDate;

            // ToList copies the mapped values into a new list. SigningChangeReason is never set by
            // this constructor, so it stays null.
            this.Variables = variableGroupStatus.VariableValues.Select(v => new VariableModel(v)).ToList();
            this.LastUpdateDate = variableGroupStatus.LastUpdateDate;
        }

		#endregion
	}
}

/*
 * Presents a variable group through the referenceable-group contract. The constructor passes the
 * shared group fields to the base class and keeps revision, published and has-data flags here,
 * while EntityId and Name simply forward to the base group's id and name.
 */
using System;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Variables
{
    public class ReferenceableVariableGroup : VariableGroupImpl, IReferenceableVariableGroup
    {
        public ReferenceableVariableGroup(int variableGroupId, Identity variableGroupIdentity, string variableGroupName, string description, VariableGroupCategory category, int displayOrder,
                                          bool isActive, int revision, bool isPublished, bool allowOtherProjectsToCopy, bool hasData)
            : base(variableGroupId, variableGroupIdentity, variableGroupName, description, category, displayOrder, isActive, allowOtherProjectsToCopy)
        {
            Revision = revision;
            IsPublished = isPublished;
            HasData = hasData;
        }

        #region IReferenceableVariableGroup Members

        public int EntityId => VariableGroupId;

        public string Name => VariableGroupName;

        /// <summary>
        /// Set once by the constructor; unlike IsPublished and HasData, callers cannot change it
        /// afterwards.
        /// </summary>
        public int Revision { get; private set; }

        public bool IsPublished { get; set; }

        public bool HasData { get; set; }

        /// <summary>
        /// A variable group has no code here, so reading Code through the interface always throws
        /// NotSupportedException.
        /// </summary>
        public string Code => throw new NotSupportedException();

        #endregion
    }
}

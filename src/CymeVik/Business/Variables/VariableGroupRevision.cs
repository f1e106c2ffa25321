/*
 * Pairs a variable group's identity with a revision number. Both values are set once by the
 * constructor, since the setters are private.
 */
using CymeVik.Common.Core.DataTypes;

namespace CymeVik.Business.Variables
{
    public class VariableGroupRevision
    {
        public int Revision { get; private set; }

        public Identity VariableGroupIdentity { get; private set; }

        public VariableGroupRevision(Identity variableGroupIdentity, int revision)
        {
            VariableGroupIdentity = variableGroupIdentity;
            Revision = revision;
        }
    }
}

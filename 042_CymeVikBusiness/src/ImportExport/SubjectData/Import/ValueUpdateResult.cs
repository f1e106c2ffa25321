/*
 * Records whether an imported value was added, updated or deleted. Updates and deletions need a
 * change reason but additions do not, and any one of the three flags counts as a change; the
 * default struct has all three false.
 */
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.ImportExport.SubjectData.Import
{
    internal struct ValueUpdateResult
    {
        public bool ValueAdded;
        public bool ValueUpdated;
        public bool ValueDeleted;

        public bool RequiresChangeReason
        {
            get
            {
                return ValueUpdated || ValueDeleted;
            }
        }

        public bool DidValueChange
        {
            get
            {
                return ValueAdded || ValueUpdated || ValueDeleted;
            }
        }

        public ValueUpdateResult(bool valueAdded, bool valueUpdated, bool valueDeleted)
        {
            ValueAdded = valueAdded;
            ValueUpdated = valueUpdated;
            ValueDeleted = valueDeleted;
        }
    }
}

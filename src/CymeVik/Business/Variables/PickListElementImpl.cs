/*
 * Holds one pick list entry as plain properties. Three constructors fill different subsets: by
 * Identity, by integer id, or by variable id with display order, data entry override and
 * missing-value flag. DisplayOrder and VariableId are read-only and set only by the third
 * constructor, so the first two leave them at 0.
 */
using CymeVik.Common.Core.DataTypes;

namespace CymeVik.Business.Variables
{
    /// <summary>
    /// Concrete implementation of IPickListElement copied from CymeVik.Data.Entities.VariablePickListElement minus the nhibernate
    /// specific stuff.
    /// </summary>
    public class PickListElementImpl : IPickListElement
    {
        private readonly int _displayOrder;
        private readonly int _variableId;

        public string DataEntryOverride {get; set;}
        public string DisplayName { get; set; }
        public int DisplayOrder
        {
            get { return _displayOrder; }
        }
        public double? DisplayOrderNew { get; set; }
        public bool IsMissingValue { get; set; }
        public int PickListElementId { get; set; }
        public Identity PickListElementIdentity { get; set; }
        public double PickListElementValue { get; set; }
        public int VariableId
        {
            get { return _variableId; }
        }
        public PickListElementImpl(Identity pickListElementIdentity, double pickListElementValue, string displayName)
        {
            PickListElementIdentity = pickListElementIdentity;
            PickListElementValue = pickListElementValue;
            DisplayName = displayName;
        }

        public PickListElementImpl(int pickListElementId, double pickListElementValue, string displayName)
        {
            PickListElementId = pickListElementId;
            PickListElementValue = pickListElementValue;
            DisplayName = displayName;
        }

        public PickListElementImpl(int variableId, int displayOrder, double pickListElementValue, string displayName, string dataEntryOverride,
                                   bool isMissingValue)
        {
            _variableId = variableId;
            DataEntryOverride = dataEntryOverride;
            _displayOrder = displayOrder;
            DisplayName = displayName;
            IsMissingValue = isMissingValue;
            PickListElementValue = pickListElementValue;
        }

        /// <summary>
        /// Identity, display name and value, e.g. name Yes with value 1 gives '&lt;identity&gt; -
        /// Yes(1)'; string.Format writes nothing for the identity when a constructor other than the
        /// first was used.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} - {1}({2})", PickListElementIdentity, DisplayName, PickListElementValue);
        }
    }
}

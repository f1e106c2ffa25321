/*
 * Adds an optional interval to an export entity. With a non-null interval id the entity displays
 * the interval name; otherwise it displays its own name. It reports non-fixed interval data
 * whenever it is not fixed. The first constructor leaves the interval null and fixed. The wrapping
 * constructor also puts the interval id into the node key, so one entity gets a distinct key for
 * each interval.
 */
using System.Data.SqlTypes;

namespace CymeVik.Business.ExportEntity
{
    public class IntervalExportEntity : ExportEntityBase
    {
        /// <summary>
        /// Starts as SqlInt32.Null and stays so under the first constructor, so DisplayName then
        /// falls back to Name.
        /// </summary>
        private readonly SqlInt32 _intervalId = SqlInt32.Null;
        /// <summary>
        /// Starts as true, so an entity built without interval details never reports non-fixed
        /// interval data.
        /// </summary>
        private bool _isFixed = true;
        private readonly string _intervalName;

        public override string DisplayName
        {
            get
            {
                // Example: with IntervalId 5 and IntervalName "Week 1" the display is "Week 1";
                // with a null IntervalId it is Name.
                if (!IntervalId.IsNull)
                    return IntervalName;
                return Name;
            }
        }

        public override bool HasNonFixedIntervalData
        {
            get { return !IsFixed; } // this IntervalExportEntity will have 0..n in the IntervalExportEntity under it.
        }

        public SqlInt32 IntervalId
        {
            get { return _intervalId; }
        }

        public string IntervalName
        {
            get { return _intervalName; }
        }

        public bool IsFixed
        {
            get { return _isFixed; }
        }

        public IntervalExportEntity(ExportEntityNodeKey nodeKey, string name, string dataExportName, short displayOrder, bool isActive, bool canBeRecoded, bool isSelectable)
            : base(nodeKey, name, dataExportName, displayOrder, isActive, canBeRecoded, isSelectable)
        {
        }

        /// <summary>
        /// The caller's node key is used as given; intervalId is stored but not added to the key.
        /// </summary>
        public IntervalExportEntity(SqlInt32 intervalId, bool isFixed, string intervalName, ExportEntityNodeKey nodeKey, string name, string dataExportName, short displayOrder, bool isActive, bool canBeRecoded, bool isSelectable)
            : base(nodeKey, name, dataExportName, displayOrder, isActive, canBeRecoded, isSelectable)
        {
            _isFixed = isFixed;
            _intervalId = intervalId;
            _intervalName = intervalName;
        }

        public IntervalExportEntity(ExportEntityBase entity, SqlInt32 intervalId, bool isFixed, string intervalName, short displayOrder, bool isSelectable)
            : base(entity, new ExportEntityNodeKey(entity.EntityId, entity.EntityType, entity.Category, intervalId), displayOrder, isSelectable)
        {
            _isFixed = isFixed;
            _intervalId = intervalId;
            _intervalName = intervalName;
        }
    }
}

/*
 * An immutable pair linking an entity id to its HasData flag, used by EntityUtils.AddHasData to
 * set flags on reference entities.
 */
namespace CymeVik.Common.Core.Entities
{
    public struct HasDataMappingElement
    {
        private readonly int _entityId;
        private readonly bool _hasData;

        public HasDataMappingElement(int entityId, bool hasData)
        {
            _entityId = entityId;
            _hasData = hasData;
        }

        public int EntityId
        {
            get { return _entityId; }
        }

        public bool HasData
        {
            get { return _hasData; }
        }
    }
}

/*
 * Holds a reference id and an encounter id as an immutable pair set only by the constructor; a
 * default instance has a null reference id and encounter id zero.
 */
namespace CymeVik.Business.Imports.SubjectData
{
    public struct ReferenceIdEncounterId
    {
        private readonly string _referenceId;
        private readonly int _encounterId;

        public string ReferenceId { get { return _referenceId; } }

        public int EncounterId { get { return _encounterId; } }

        public ReferenceIdEncounterId(string referenceId, int encounterId)
        {
            _referenceId = referenceId;
            _encounterId = encounterId;
        }
    }
}

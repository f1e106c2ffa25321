/*
 * Immutable pair of a subject ID and an encounter ID, set only by the constructor; a default
 * instance holds zero for both.
 */
namespace CymeVik.Business.Imports.SubjectData {
	public struct SubjectIdEncounterId {
		private readonly int _subjectId;
		private readonly int _encounterId;

		public int SubjectId {
			get { return _subjectId; }
		}

		public int EncounterId {
			get { return _encounterId; }
		}

		public SubjectIdEncounterId(int subjectId, int encounterId) {
			_subjectId = subjectId;
			_encounterId = encounterId;
		}
	}
}

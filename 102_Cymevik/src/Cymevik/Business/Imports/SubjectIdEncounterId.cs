namespace CymeVik.Business.Imports
{
	/// <summary>
	/// Represents a subject and input encounter Ids (both ids could be less than 1 when adding new entities)
	/// This is used when adding/updating subjectsLabs
	/// </summary>
	/// <seealso cref="DataImportManager"/>
	public class SubjectIdEncounterId
	{
		/// <summary>
		/// Ids below one stand for subjects or encounters not yet saved.
		/// </summary>
		private readonly int _subjectId;
		private readonly int _encounterId;

		/// <summary>
		/// Will be less than one when this is for a newly added subject
		/// </summary>
		public int SubjectId
		{
			get { return _subjectId; }
		}

		/// <summary>
		/// Will be less than one when this is for a newly added encounter
		/// </summary>
		public int EncounterId
		{
			get { return _encounterId; }
		}

		public SubjectIdEncounterId(int subjectId, int encounterId)
		{
			_subjectId = subjectId;
			_encounterId = encounterId;
		}
	}
}

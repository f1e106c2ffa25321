/*
 * Holds added, updated and deleted counters for a subject data import, plus per-value outcome
 * flags.
 */
namespace CymeVik.Business.ImportExport.SubjectData.Import
{
	public sealed  class VariableImportStatistics
	{
		public int Added { get; set; }
		public int Updated { get; set; }
		public int Deleted { get; set; }
	}

	internal struct ValueUpdateResult
	{
		public bool ValueAdded;
		public bool ValueUpdated;
		public bool ValueDeleted;
		/// <summary>
		/// Adding a value needs no change reason, while updating or deleting one does.
		/// </summary>
		public bool RequiresChangeReason => ValueUpdated || ValueDeleted;
		public bool DidValueChange => ValueAdded || ValueUpdated || ValueDeleted;

		public ValueUpdateResult(bool valueAdded, bool valueUpdated, bool valueDeleted)
		{
			ValueAdded = valueAdded;
			ValueUpdated = valueUpdated;
			ValueDeleted = valueDeleted;
		}
	}
}

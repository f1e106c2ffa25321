/*
 * Records one batch run: its type, start and end times, records processed and failures. Equality
 * and hashing use BatchLogId alone.
 */
using System;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Batch {

	public class BatchLog {
		public int BatchLogId { get; set; }
		public int BatchLogTypeId { get; set; }
		public DateTime StartTime { get; set; }
		public DateTime EndTime { get; set; }
		public int RecordsProcessed { get; set; }
		public int Failures { get; set; }

		public BatchLog( int batchLogId, int batchLogTypeId, DateTime startTime, DateTime endTime, int recordsProcessed, int failures ) {
			BatchLogId = batchLogId;
			BatchLogTypeId = batchLogTypeId;
			StartTime = startTime;
			EndTime = endTime;
			RecordsProcessed = recordsProcessed;
			Failures = failures;
		}

		/// <summary>
		/// Leaves BatchLogId at 0, so under Equals every log built with this constructor equals
		/// every other log built the same way.
		/// </summary>
		public BatchLog( BatchLogType type, DateTime startTime, DateTime endTime, int requestCount, int failures ) {
			BatchLogTypeId = ( int )type;
			StartTime = startTime;
			EndTime = endTime;
			RecordsProcessed = requestCount;
			Failures = failures;
		}

		public override bool Equals( object obj ) {
			var o = obj as BatchLog;
			return o != null && BatchLogId == o.BatchLogId;
		}

		/// <summary>
		/// Matches Equals: logs that compare equal share a BatchLogId and therefore share a hash.
		/// </summary>
		public override int GetHashCode() => BatchLogId;
	}
}

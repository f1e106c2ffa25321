/*
 * Extends DescriptiveStatistics with an output variable id, a display order and an optional
 * interval record. The variable name and values are passed on to the base constructor.
 */
using System.Collections.Generic;
using CymeVik.Business.DataSets;
using CymeVik.Business.DataSets.Export;
using CymeVik.Business.Workspaces.Utils;

namespace CymeVik.Business.Workspaces {
	public class VariableDescriptiveStatistics : DescriptiveStatistics {

		public int DisplayOrder { get; private set; }
		/// <summary>
		/// When no interval is held, IntervalId and SecondsFromBaseline return null, but
		/// IntervalName returns "" instead of null.
		/// </summary>
		public int? IntervalId { get { return _interval != null ? (int?)_interval.IntervalId : null; } }
		public string IntervalName { get { return _interval != null ? _interval.IntervalName : ""; } }
		public long? SecondsFromBaseline { get { return _interval != null ? (long?)_interval.SecondsFromBaseline : null; } }
		public int OutputVariableId { get { return _outputVariableId; } }
		public string VariableName { get { return _variableName; } }

		private readonly ExportMetaDataIntervalRecord _interval;
		private readonly int _outputVariableId;
		private readonly string _variableName;

		/// <summary>
		/// Leaves _interval null, which makes the interval properties return their empty results.
		/// </summary>
		public VariableDescriptiveStatistics (int outputVariableId, int displayOrder, string variableName, IList<string> values) : base(variableName, values) {
		  _outputVariableId = outputVariableId;
		  DisplayOrder = displayOrder;
		  _variableName = variableName;
		}

		public VariableDescriptiveStatistics (int outputVariableId, int displayOrder, string variableName, ExportMetaDataIntervalRecord interval, IList<string> values)
		  : base(variableName, values) {
		  _outputVariableId = outputVariableId;
		  DisplayOrder = displayOrder;
		  _variableName = variableName;
		  _interval = interval;
		}
	}
}

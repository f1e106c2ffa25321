/*
 * Flattens one encounter row from a typed data set into a summary model. It also attaches the
 * display variable values that belong to that encounter, taken from a list covering the whole
 * subject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using CymeVik.Data.Xsd;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models {
	public class EncounterSummaryModel {
		public CymeVikDateTime CreateDate { get; set; }
		public DataCompletionStatus DataCompletionStatus { get; set; }
		public CymeVikDate Date { get; set; }
		public bool DoubleDataEntry { get; set; }
		public int Id { get; set; }
		public int IntervalId { get; set; }
		public string IntervalName { get; set; }
		public CymeVikDate SecondaryDate { get; set; }
		public int SequenceNumber { get; set; }

		public IEnumerable<DisplayVariableValueModel> DisplayVariableValues { get; set; }

		public EncounterSummaryModel() {
		}

		public EncounterSummaryModel(EncounterDataSet.EncounterRow encounter, IEnumerable<DisplayVariableValue> allDisplayVariableValuesForSubject) {
			CreateDate = encounter.CreateDate;
			Date = encounter.EncounterDate;
			DataCompletionStatus = (DataCompletionStatus)encounter.DataCompletionStatusId;
			DoubleDataEntry = encounter.HasDoubleDataEnteredVariableGroup;
			// The null check has to come first because reading a typed data-set column that holds
			// DBNull throws. A missing secondary date therefore becomes null.
			SecondaryDate = encounter.IsEncounterDateDoubleNull() ? (DateTime?)null : encounter.EncounterDateDouble;
			SequenceNumber = encounter.SequenceNumber;
			Id = encounter.EncounterId;
			IntervalId = encounter.IntervalId;
			IntervalName = encounter.IntervalName;
			// This is a deferred query, so the subject-wide list is filtered again on every
			// enumeration. Each value is keyed by VariableId, then SystemVariableId, then 0 when
			// both are null.
			DisplayVariableValues = allDisplayVariableValuesForSubject.Where(v => v.EncounterId == encounter.EncounterId).Select(v => new DisplayVariableValueModel(v.VariableId ?? v.SystemVariableId.GetValueOrDefault(), v.VariableType, v.Value));
		}
	}
}

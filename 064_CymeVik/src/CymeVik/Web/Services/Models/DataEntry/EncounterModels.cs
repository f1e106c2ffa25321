/*
 * Data-entry models that copy a domain encounter and its variable values into serializable
 * objects. FormDataModel converts an encounter's external variable values and variable groups into
 * model lists. VariableModel copies one variable value, reducing any attached document to its file
 * id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Intervals;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Core;
using System.ComponentModel.DataAnnotations;

namespace CymeVik.Web.Services.Models.DataEntry
{
	public class FormDataModel
	{
		public FormDataModel()
		{
		}

		public FormDataModel(DataEntryEncounter encounter)
		{
			// Both lists are copied at once with ToList, so the model does not depend on the
			// encounter afterwards.
			this.ExternalVariableValues = encounter.ExternalVariableValues.Select(v => new ExternalVariableValueModel(v)).ToList();
			this.VariableGroups = encounter.VariableGroups.Select(v => new VariableGroupModel(v)).ToList();
		}

		public IList<ExternalVariableValueModel> ExternalVariableValues { get; set; }
		public IList<VariableGroupModel> VariableGroups { get; set; }
	}


	public class VariableModel
	{
		public VariableModel()
		{
		}

		public VariableModel(DataEntryVariableValue variableValue)
		{
			Id = variableValue.VariableId;
			Value = variableValue.Value;
			// A value with no attached document gets a null FileId.
			FileId = variableValue.Document != null ? variableValue.Document.FileId : null;
			Collected = variableValue.Collected;
			LastUpdateDate = variableValue.LastUpdateDate;
		}


		public int Id
		{
			get;
			set;
		}


		public object Value
		{
			get;
			set;
		}

		public string FileId
		{
			get;
			set;
		}


		/// <summary>
		/// The domain constructor does not set this, so models built from a variable value leave it
		/// null.
		/// </summary>
		public string ChangeReason
		{
			get;
			set;
		}


		public bool Collected
		{
			get;
			set;
		}


		public DateTime? LastUpdateDate
		{
			get;
			set;
		}
	}
}

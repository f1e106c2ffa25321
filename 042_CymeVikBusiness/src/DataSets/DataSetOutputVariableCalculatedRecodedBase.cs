/*
 * Keeps the RecodedVariableValueList of a calculated or recoded output variable and exposes it as
 * a pick list. Creating or deleting a value calls the subclass's AdjustCalculatedVariableType, so
 * the variable type follows the list. Reading PickListElements or GetSortedRecodedVariableValues
 * re-sorts the live list and renumbers DisplayOrder from 0, so even these reads change the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using CymeVik.Business.ExpressionEvaluation;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Business.DataSets
{
	public abstract class DataSetOutputVariableCalculatedRecodedBase : DataSetOutputVariableBase, IPickListElementEntity
	{
		protected DataSetOutputVariableCalculatedRecodedBase(DataSetOutputVariable outputVariable, int projectId, bool usesOutputIntervals)
			: base(outputVariable, projectId, usesOutputIntervals)
		{
		}

		protected DataSetOutputVariableCalculatedRecodedBase(int projectId, int displayOrder, bool usesOutputIntervals, OutputVariableType outputVariableType)
			: base(projectId, displayOrder, usesOutputIntervals, outputVariableType)
		{
		}

		#region Implementation of IPickListElementEntity

		/// <summary>
		/// When elements already exist, the passed value is ignored and the new one is the current
		/// maximum plus one; values 1, 2 and 5 give 6. With no elements, a non-null passed value is
		/// used, and a null one leaves the new value's default.
		/// </summary>
		public IPickListElement CreateNewPickListElement(SqlDecimal picklistValue, string displayName)
		{
			if (PickListElements.Count > 0)
			{
				picklistValue = PickListElements.Max(e => e.PickListElementValue) + 1;
			}
			var recodedVariableValue = CreateNewRecodedVariableValue();
			if (!picklistValue.IsNull)
			{
				recodedVariableValue.PickListElementValue = picklistValue;
			}
			recodedVariableValue.DisplayName = displayName;
			return recodedVariableValue;
		}

		public void DeletePickListElement(int pickListElementIdentity)
		{
			DeleteRecodedVariableValue(pickListElementIdentity);
		}

		public IPickListElement FindPickListElement(int pickListElementIdentity)
		{
			return GetRecodedVariableValue(pickListElementIdentity);
		}

		public void ResetAllPickListsDisplayOrder()
		{
			ResetAllRecodedVariablesDisplayOrder();
		}

		public IList<IPickListElement> PickListElements
		{
			get { return GetSortedRecodedVariableValues().Cast<IPickListElement>().ToList(); }
		}

		public bool HasData { get { return false; } }
		#endregion

		#region RecodedVariableValue Methods

		public RecodedVariableValue CreateNewRecodedVariableValue()
		{
			var recodedVariableValue = new RecodedVariableValue();
			recodedVariableValue.RecodedVariableValueId = EntityIdManager.GetNextIdIfNecessary(recodedVariableValue.RecodedVariableValueId);
			// Appends at the end: with three values present, the new one gets DisplayOrder 3.
			recodedVariableValue.DisplayOrder = OutputVariable.RecodedVariableValueList.Count;
			OutputVariable.RecodedVariableValueList.Add(recodedVariableValue);
			AdjustCalculatedVariableType();

			return recodedVariableValue;
		}

		public void DeleteRecodedVariableValue(int recodedVariableValueId)
		{
			// GetRecodedVariableValue returns null for an unknown id, and the type is re-evaluated
			// either way.
			RecodedVariableValue recodedVariableValue = GetRecodedVariableValue(recodedVariableValueId);
			OutputVariable.RecodedVariableValueList.Remove(recodedVariableValue);
			AdjustCalculatedVariableType();
		}

		public RecodedVariableValue GetRecodedVariableValue(int recodedVariableValueId)
		{
			return OutputVariable.RecodedVariableValueList.FirstOrDefault(r => r.RecodedVariableValueId == recodedVariableValueId);
		}

		/// <summary>
		/// Returns the variable's own list, not a copy, after re-sorting it in place.
		/// </summary>
		public IList GetSortedRecodedVariableValues()
		{
			ResetAllRecodedVariablesDisplayOrder();
			return OutputVariable.RecodedVariableValueList;
		}

		#endregion

		#region Public Methods - Abstract

		protected abstract void AdjustCalculatedVariableType();

		#endregion

		/// <summary>
		/// Whatever the first Clear does to the deleted list, that list ends up holding exactly the
		/// entries it had before, so only the live list is emptied.
		/// </summary>
		private void ClearRecodedVariablesWithoutDeletingEntities()
		{
			var recodedVariablesPreviouslyDeleted = new List<RecodedVariableValue>(OutputVariable.DeletedRecodedVariableValueList);

			OutputVariable.RecodedVariableValueList.Clear();
			OutputVariable.DeletedRecodedVariableValueList.Clear();					

			OutputVariable.DeletedRecodedVariableValueList.AddRange(recodedVariablesPreviouslyDeleted);
		}

		/// <summary>
		/// Sorts a copy with RecodedVariableValue's default comparison, empties the live list, then
		/// re-adds the values in order with DisplayOrder 0, 1, 2 and so on. Gapped orders such as
		/// 0, 2, 5 therefore become contiguous.
		/// </summary>
		private void ResetAllRecodedVariablesDisplayOrder()
		{
			var sortedRecodedVariables = new List<RecodedVariableValue>(OutputVariable.RecodedVariableValueList);
			sortedRecodedVariables.Sort();

			ClearRecodedVariablesWithoutDeletingEntities();

			for (int i = 0; i < sortedRecodedVariables.Count; i++)
			{
				RecodedVariableValue recodedVariableValue = sortedRecodedVariables[i];
				recodedVariableValue.DisplayOrder = i;
				OutputVariable.RecodedVariableValueList.Add(recodedVariableValue);
			}
		}
	}
}

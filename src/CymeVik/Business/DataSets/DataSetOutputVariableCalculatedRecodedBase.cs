/*
 * Exposes the recoded values in OutputVariable.RecodedVariableValueList as pick-list elements, so
 * a calculated or recoded output variable can be edited like a pick list. Creating and deleting go
 * through the recoded-value methods, and each such change then calls the subclass hook
 * AdjustCalculatedVariableType. Reading PickListElements or the sorted list rewrites every
 * DisplayOrder to a dense 0..n-1 sequence, keeping a large offset on values created with
 * avoidDisplayOrderCollision.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Variables;
using CymeVik.Common.Core;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.DataSets
{
	public abstract class DataSetOutputVariableCalculatedRecodedBase : DataSetOutputVariableBase, IPickListElementEntity
	{
		/// <summary>
		/// Offset added to DisplayOrder for values created with avoidDisplayOrderCollision;
		/// ResetAllRecodedVariablesDisplayOrder treats any order at or above it as flagged and
		/// keeps the offset when renumbering.
		/// </summary>
		private const int DisplayOrderCollisionAddOn = 100000;

		protected DataSetOutputVariableCalculatedRecodedBase(DataSetOutputVariable outputVariable, int projectId, bool usesOutputIntervals)
			: base(outputVariable, projectId, usesOutputIntervals)
		{
		}

		protected DataSetOutputVariableCalculatedRecodedBase(int projectId, int displayOrder, bool usesOutputIntervals, OutputVariableType outputVariableType)
			: base(projectId, displayOrder, usesOutputIntervals, outputVariableType)
		{
		}

		#region IPickListElement implementations

		public IPickListElement CreateNewPickListElement(double? picklistValue, string displayName)
		{
			// Reading PickListElements renumbers display orders as a side effect. When elements
			// exist, the caller's picklistValue is ignored and replaced by the highest existing
			// value plus one, e.g. existing 1, 2 and 5 give 6; only an empty list keeps the passed
			// value.
			if (PickListElements.Count > 0)
			{
				picklistValue = PickListElements.Max(e => e.PickListElementValue) + 1;
			}
			RecodedVariableValue recodedVariableValue = CreateNewRecodedVariableValue(false);
			// With an empty list and a null picklistValue, the new element keeps whatever
			// PickListElementValue a new RecodedVariableValue starts with.
			if (picklistValue.HasValue)
			{
				recodedVariableValue.PickListElementValue = picklistValue.Value;
			}
			recodedVariableValue.DisplayName = displayName;
			return recodedVariableValue;
		}


		public void DeletePickListElement(Identity pickListElementIdentity)
		{
			DeleteRecodedVariableValue((int)pickListElementIdentity);
		}


		public IPickListElement FindPickListElement(Identity pickListElementIdentity)
		{
			return GetRecodedVariableValue((int)pickListElementIdentity);
		}

		public void ResetAllPickListsDisplayOrder()
		{
			ResetAllRecodedVariablesDisplayOrder();
		}

		public IList<IPickListElement> PickListElements
		{
			get
			{
				return GetSortedRecodedVariableValues().Cast<IPickListElement>().ToList();
			}
		}

		public bool HasData
		{
			get { return false; }
		}
		#endregion

		protected abstract void AdjustCalculatedVariableType();


		public RecodedVariableValue CreateNewRecodedVariableValue(bool avoidDisplayOrderCollision)
		{
			RecodedVariableValue recodedVariableValue = new RecodedVariableValue();
			recodedVariableValue.RecodedVariableValueId = EntityIdManager.GetNextIdIfNecessary(recodedVariableValue.RecodedVariableValueId);
			// The new value goes last: with 3 existing values it gets order 3, or 100003 when
			// avoiding collisions.
			recodedVariableValue.DisplayOrder = avoidDisplayOrderCollision ? OutputVariable.RecodedVariableValueList.Count + DisplayOrderCollisionAddOn : OutputVariable.RecodedVariableValueList.Count;
			OutputVariable.RecodedVariableValueList.Add(recodedVariableValue);
			AdjustCalculatedVariableType();
			return recodedVariableValue;
		}

		public void DeleteRecodedVariableValue(int recodedVariableValueId)
		{
			RecodedVariableValue recodedVariableValue = GetRecodedVariableValue(recodedVariableValueId);
			OutputVariable.RecodedVariableValueList.Remove(recodedVariableValue);
			// The type hook runs even when no value had the given id.
			AdjustCalculatedVariableType();
		}


		public RecodedVariableValue GetRecodedVariableValue(int recodedVariableValueId)
		{
			return OutputVariable.RecodedVariableValueList.FirstOrDefault(r => r.RecodedVariableValueId == recodedVariableValueId);
		}

		public IList GetSortedRecodedVariableValues()
		{
			// Returns the live list after renumbering, so callers that modify it change the output
			// variable directly.
			ResetAllRecodedVariablesDisplayOrder();
			return OutputVariable.RecodedVariableValueList;
		}


		private void ClearRecodedVariablesWithoutDeletingEntities()
		{
			// Snapshot restored after clearing, so the deleted list ends up exactly as it was
			// before, whatever clearing RecodedVariableValueList does to it.
			var oldDeleteRecodedVariables = new List<RecodedVariableValue>(OutputVariable.DeletedRecodedVariableValueList);
			OutputVariable.RecodedVariableValueList.Clear();
			OutputVariable.DeletedRecodedVariableValueList.Clear();
			OutputVariable.DeletedRecodedVariableValueList.AddRange(oldDeleteRecodedVariables);
		}


		private void ResetAllRecodedVariablesDisplayOrder()
		{
			List<RecodedVariableValue> recodedVariableValueCollection = new List<RecodedVariableValue>(OutputVariable.RecodedVariableValueList);
			// Sorted by RecodedVariableValue's own comparison; the list is then rebuilt in that
			// order.
			recodedVariableValueCollection.Sort();

			ClearRecodedVariablesWithoutDeletingEntities();

			for (int i = 0; i < recodedVariableValueCollection.Count; i++)
			{
				RecodedVariableValue recodedVariableValue = recodedVariableValueCollection[i];
				// Renumbered by position, keeping the offset for flagged values: a flagged value
				// at index 2 becomes 100002, an unflagged one at index 0 becomes 0.
				if (recodedVariableValue.DisplayOrder >= DisplayOrderCollisionAddOn)
				{
					recodedVariableValue.DisplayOrder = i + DisplayOrderCollisionAddOn;
				}
				else
				{
					recodedVariableValue.DisplayOrder = i;
				}
				OutputVariable.RecodedVariableValueList.Add(recodedVariableValue);
			}
		}
	}
}

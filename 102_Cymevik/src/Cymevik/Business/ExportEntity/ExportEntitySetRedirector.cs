using System.Collections;
using System.Data.SqlTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Business.Variables;

namespace CymeVik.Business.ExportEntity
{
	/*
	 *	Created to extend front-end ExportEntity with back-end ExportEntities.
	 *	This class solves the merging of front-end ExportEntites with back-end ExportEntities.
	 *
	 */

	public class ExportEntitySetRedirector : IExportEntitySet
	{
		/// <summary>
		/// Each public Add or Remove first raises its event, then updates the local set. With no
		/// subscriber attached, the event call throws before the local set is touched.
		/// </summary>
		public event AddVariableDelegate            AddVariableEvent;
		public event AddVariableDelegate            AddSystemVariableEvent;
		public event AddMedicationDelegate          AddMedicationEvent;
		public event AddMedicationDoseDelegate      AddMedicationDoseEvent;
		public event AddMedicationGroupDelegate     AddMedicationGroupEvent;
		public event AddMedicationGroupDoseDelegate AddMedicationGroupDoseEvent;
		public event RemoveVariableDelegate         RemoveVariableEvent;
		public event RemoveVariableDelegate         RemoveSystemVariableEvent;
		public event RemoveMedicationDelegate       RemoveMedicationEvent;
		public event RemoveMedicationDoseDelegate   RemoveMedicationDoseEvent;
		public event RemoveMedicationGroupDelegate  RemoveMedicationGroupEvent;
		public event RemoveMedicationGroupDoseDelegate RemoveMedicationGroupDoseEvent;

		/// <summary>
		/// Key and value are the same variable object. Lookups build a fresh probe object, so
		/// matching depends on that type's equality over id, entity type and category.
		/// </summary>
		private IDictionary _normalVariables = new Hashtable();

		public void AddVariable(IVariable variable, SqlInt32 intervalId, string intervalName, VariableGroupCategory category)
		{
			AddVariableEvent(variable, intervalId, intervalName, category);

			// the front-end will add its own back-end model, so our internal information doesn't need to have
			// the back-end for variable values (VariableValue), but for other things (select list)
			AddNewVariable(variable.VariableId, EntityType.VARIABLE, variable.VariableType, category,
						   variable.VariableName, intervalId, intervalName);
		}

		public void AddSystemVariable(IVariable variable, SqlInt32 intervalId, string intervalName, VariableGroupCategory category)
		{
			AddSystemVariableEvent(variable, intervalId, intervalName, category);

			// the front-end will add its own back-end model, so our internal information doesn't need to have
			// the back-end for variable values (VariableValue), but for other things (select list)
			AddNewVariable(variable.VariableId, EntityType.SYSTEM_VARIABLE, variable.VariableType, category,
						   variable.VariableName, intervalId, intervalName);
		}

		public void AddMedication(int medicationId, string displayName)
		{
			AddMedicationEvent(medicationId, displayName);

			// the front-end will add its own back-end model, so our internal information doesn't need to have
			// the back-end for variable values (VariableValue), but for other things (select list)
			AddNewVariable(medicationId, EntityType.MEDICATION, VariableType.NUMERIC,
						   VariableGroupCategory.DEFAULT, displayName, SqlInt32.Null, string.Empty);
		}

		public void AddMedicationDose(int medicationId, string displayName, SqlInt32 intervalId, string intervalName)
		{
			AddMedicationDoseEvent(medicationId, displayName, intervalId, intervalName);

			// the front-end will add its own back-end model, so our internal information doesn't need to have
			// the back-end for variable values (VariableValue), but for other things (select list)
			AddNewVariable(medicationId, EntityType.MEDICATION, VariableType.NUMERIC,
						   VariableGroupCategory.REPEATING, displayName, intervalId, intervalName);
		}

		public void AddMedicationGroup(int medicationGroupId, string displayName)
		{
			AddMedicationGroupEvent(medicationGroupId, displayName);

			// the front-end will add its own back-end model, so our internal information doesn't need to have
			// the back-end for variable values (VariableValue), but for other things (select list)
			AddNewVariable(medicationGroupId, EntityType.MEDICATION_GROUP, VariableType.NUMERIC,
						   VariableGroupCategory.DEFAULT, displayName, SqlInt32.Null, string.Empty);
		}

		public void AddMedicationGroupDose(int medicationGroupId, string displayName, SqlInt32 intervalId, string intervalName)
		{
			AddMedicationGroupDoseEvent(medicationGroupId, displayName, intervalId, intervalName);

			// the front-end will add its own back-end model, so our internal information doesn't need to have
			// the back-end for variable values (VariableValue), but for other things (select list)
			AddNewVariable(medicationGroupId, EntityType.MEDICATION_GROUP, VariableType.NUMERIC,
						   VariableGroupCategory.REPEATING, displayName, intervalId, intervalName);
		}

		public bool ContainsVariable(int variableId, SqlInt32 intervalId, VariableGroupCategory category)
		{
			return(ContainsVariable(variableId, EntityType.VARIABLE, intervalId, category));
		}
	
		public bool ContainsSystemVariable(int variableId, SqlInt32 intervalId, VariableGroupCategory category)
		{
			return(ContainsVariable(variableId, EntityType.SYSTEM_VARIABLE, intervalId, category));
		}

		public bool ContainsMedication(int medicationId)
		{
			return(ContainsVariable(medicationId, EntityType.MEDICATION, SqlInt32.Null, VariableGroupCategory.DEFAULT));
		}

		public bool ContainsMedicationDose(int medicationId, SqlInt32 intervalId)
		{
			return(ContainsVariable(medicationId, EntityType.MEDICATION, intervalId, VariableGroupCategory.REPEATING));
		}

		public bool ContainsMedicationGroup(int medicationGroupId)
		{
			return(ContainsVariable(medicationGroupId, EntityType.MEDICATION_GROUP, SqlInt32.Null, VariableGroupCategory.DEFAULT));
		}

		public bool ContainsMedicationGroupDose(int medicationGroupId, SqlInt32 intervalId)
		{
			return(ContainsVariable(medicationGroupId, EntityType.MEDICATION_GROUP, intervalId, VariableGroupCategory.REPEATING));
		}

		public void RemoveVariable(int variableId, SqlInt32 intervalId, VariableGroupCategory category)
		{
			RemoveVariableEvent(variableId, intervalId, category);
			RemoveVariable(variableId, EntityType.VARIABLE, intervalId, category);
		}

		public void RemoveSystemVariable(int variableId, SqlInt32 intervalId, VariableGroupCategory category)
		{
			RemoveSystemVariableEvent(variableId, intervalId, category);
			RemoveVariable(variableId, EntityType.SYSTEM_VARIABLE, intervalId, category);
		}

		public void RemoveMedication(int medicationId)
		{
			RemoveMedicationEvent(medicationId);
			RemoveVariable(medicationId, EntityType.MEDICATION, SqlInt32.Null, VariableGroupCategory.DEFAULT);
		}

		public void RemoveMedicationDose(int medicationId, SqlInt32 intervalId)
		{
			RemoveMedicationDoseEvent(medicationId, intervalId);
			RemoveVariable(medicationId, EntityType.MEDICATION, intervalId, VariableGroupCategory.REPEATING);
		}

		public void RemoveMedicationGroup(int medicationGroupId)
		{
			RemoveMedicationGroupEvent(medicationGroupId);
			RemoveVariable(medicationGroupId, EntityType.MEDICATION_GROUP, SqlInt32.Null, VariableGroupCategory.DEFAULT);
		}

		public void RemoveMedicationGroupDose(int medicationGroupId, SqlInt32 intervalId)
		{
			RemoveMedicationGroupDoseEvent(medicationGroupId, intervalId);
			RemoveVariable(medicationGroupId, EntityType.MEDICATION_GROUP, intervalId, VariableGroupCategory.REPEATING);
		}

		// Shared methods with front-end ===========
		public void AddNewVariable(int entityId, EntityType entityType, VariableType variableType, VariableGroupCategory category, 
			string displayName, SqlInt32 intervalId, string intervalName)
		{
			// A repeating entity is tracked per interval, so it cannot be added without one.
			if (intervalId.IsNull && category == VariableGroupCategory.REPEATING)
				throw new CodeException("Must provide an interval to add interval variables");

			ExportEntitySetRedirectorVariable ee =
				new ExportEntitySetRedirectorVariable(entityId, entityType, category);

			ExportEntitySetRedirectorVariable existingExportEntity =
				(ExportEntitySetRedirectorVariable) _normalVariables[ee];

			if (existingExportEntity != null)
			{
				// An entry that already exists is only extended when it is repeating and the
				// interval is new; every other duplicate is ignored.
				if (category != VariableGroupCategory.REPEATING)
					return;

				if (existingExportEntity.DoesIntervalExist((int) intervalId.Value))
					return;
			}

			// add to the normal view
			if (existingExportEntity == null)
			{
				// A new entry goes after the current largest display order. For example, with
				// orders 1 and 4 present it gets 5.
				short displayOrder = (short) (MaxDisplayOrder() + 1);

				// Numeric calculations keep the default display order of their variable object and
				// are not placed at the end.
				if (variableType == VariableType.NUMERIC_CALCULATION)
				{
					existingExportEntity = new ExportEntitySetRedirectorVariable(entityId, entityType, category);
				}
				else
				{
					existingExportEntity = new ExportEntitySetRedirectorVariable(entityId, entityType, category);
					existingExportEntity.DisplayOrder = displayOrder;
				}

				_normalVariables.Add(existingExportEntity, existingExportEntity);
			}

			if (!intervalId.IsNull)
				existingExportEntity.AddInterval((int) intervalId.Value, intervalName);
		}

		private bool ContainsVariable(int entityId, EntityType entityType, SqlInt32 intervalId, VariableGroupCategory category)
		{
			if (intervalId.IsNull && category == VariableGroupCategory.REPEATING)
				throw new CodeException("Must provide an interval when looking for interval variables");

			ExportEntitySetRedirectorVariable ee = new ExportEntitySetRedirectorVariable(entityId, entityType, category);

			ExportEntitySetRedirectorVariable existingExportEntity =
				(ExportEntitySetRedirectorVariable) _normalVariables[ee];

			if (existingExportEntity == null)
				return(false);

			// Non-repeating entries match on key alone, and the interval is ignored.
			if (category != VariableGroupCategory.REPEATING)
				return(true);

			if (existingExportEntity.DoesIntervalExist((int) intervalId.Value))
				return(true);

			return(false);
		}

		internal int MaxDisplayOrder()
		{
			int maxDisplayOrder = 0;

			foreach (DictionaryEntry de in _normalVariables) 
			{
				ExportEntitySetRedirectorVariable ee = (ExportEntitySetRedirectorVariable) de.Value;

				// Starting from 0 means an empty set gives 0, so the first entry added gets
				// display order 1.
				maxDisplayOrder = maxDisplayOrder < ee.DisplayOrder ? ee.DisplayOrder : maxDisplayOrder;
			}

			return(maxDisplayOrder);
		}

		private void RemoveVariable(int entityId, EntityType entityType, SqlInt32 intervalId, VariableGroupCategory category)
		{
			if (intervalId.IsNull && category == VariableGroupCategory.REPEATING)
				throw new CodeException("Must provide an interval when removing interval variables");

			ExportEntitySetRedirectorVariable ee = new ExportEntitySetRedirectorVariable(entityId, entityType, category);

			ExportEntitySetRedirectorVariable existingExportEntity =
				(ExportEntitySetRedirectorVariable) _normalVariables[ee];

			if (existingExportEntity == null)
				return;

			// If the entry has one interval or none, the whole entry is removed, whichever
			// interval was passed. Otherwise only the given interval is dropped.
			if (existingExportEntity.IntervalCount() <= 1)
				_normalVariables.Remove(existingExportEntity);
			else
				existingExportEntity.RemoveInterval((int) intervalId.Value);

		}
	}
}

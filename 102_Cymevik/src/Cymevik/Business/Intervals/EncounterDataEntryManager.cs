using System.Collections;
using System.Data.SqlTypes;

using CymeVik.Data.Dao;
using CymeVik.Data.Facade;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Intervals
{
	/// <summary>
	/// Static entry points for loading and saving encounter data entry; the private constructor
	/// keeps it from being instantiated.
	/// </summary>
	public sealed class EncounterDataEntryManager
	{
		#region Public Methods

		/// <summary>
		/// Selects data for add for the EncounterDataEntry.aspx investigator page or
		/// the EncounterDataEntrySupervisor.aspx page
		/// </summary>
		/// <param name="customerId"></param>
		/// <param name="intervalId"></param>
		/// <param name="variableGroupId"></param>
		/// <param name="isForDoubleEntry"></param>
		/// <returns></returns>
		public static EncounterHolder SelectDataForAdd(
			int customerId,
			int intervalId,
			SqlInt32 variableGroupId,
			bool isForDoubleEntry)
		{
			EncounterHolder holder =
				EncounterFacade.SelectDataForAdd(intervalId, variableGroupId, isForDoubleEntry);

			// The expression is rebuilt only when the first expression row is flagged
			// NeedToRecreate, so a holder with no expression rows is returned untouched.
			RecreateIntervalExpressionIfNeeded(customerId, intervalId, holder);

			return holder;
		}

		/// <summary>
		/// Selects data for update for the EncounterDataEntry.aspx investigator page or
		/// the EncounterDataEntrySupervisor.aspx page
		/// </summary>
		/// <param name="customerId"></param>
		/// <param name="encounterId"></param>
		/// <param name="variableGroupId"></param>
		/// <param name="isForDoubleEntry"></param>
		/// <returns></returns>
		public static EncounterHolder SelectDataForUpdate(
			int customerId,
			int encounterId,
			SqlInt32 variableGroupId,
			bool isForDoubleEntry)
		{
			EncounterHolder holder =
				EncounterFacade.SelectDataForUpdate(encounterId, variableGroupId, isForDoubleEntry);

			// The interval comes from the loaded encounter, so IntervalId must be non-null here or
			// the cast throws.
			RecreateIntervalExpressionIfNeeded(customerId, (int)holder.IntervalId, holder);

			return holder;
		}

		public static bool SignEncounterVariableGroup(
			int encounterId,
			int variableGroupId,
			int userId,
			bool unSign,
			string changeReason)
		{
			return EncounterVariableGroupDAO.SignEncounterVariableGroup(encounterId, variableGroupId, userId, unSign, changeReason);
		}

		/// <summary>
		/// Updates the encounter. the EncounterDataEntry.aspx investigator page or
		/// the EncounterDataEntrySupervisor.aspx page
		/// </summary>
		/// <param name="encounter"></param>
		/// <param name="variableGroupsToIgnore">IList of int variableGroupIds that should not be updated</param>
		/// <returns></returns>
		public static int UpdateData(EncounterHolder encounter, IList variableGroupsToIgnore)
		{
			return EncounterFacade.UpdateData(encounter, variableGroupsToIgnore);
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Creates a on the fly interval expression if there is one and there isn't one
		/// for the encounter (this can happen when new ports are added to a tree after the encounter
		/// has been created.
		/// 
		/// If not add one and set the output variable manually.
		/// </summary>
		/// <param name="customerId"></param>
		/// <param name="intervalId"></param>
		/// <param name="holder"></param>
		/// <seealso cref="VariableExpression"/>
		private static void RecreateIntervalExpressionIfNeeded(
			int customerId,
			int intervalId,
			EncounterHolder holder)
		{
			// The Count check must come first, since reading row 0 of an empty table throws.
			if (
				holder.DataEntryDataSet.VariableGroupSetExpression.Count != 0 &&
				holder.DataEntryDataSet.VariableGroupSetExpression[0].NeedToRecreate)
			{
				// The rebuilt expression is copied into the holder's data set so the page sees it
				// as if it had been stored with the encounter.
				VariableExpression variableExpression =
					IntervalManager.RecreateIntervalExpression(customerId, intervalId);

				DataEntryEntity.PopulateVariableGroupSetExpressionFromVariableExpression(
					variableExpression, holder.DataEntryDataSet);
			}
		}

		#endregion

		private EncounterDataEntryManager()
		{}
	}
}

/*
 * Exposes one TreatmentGroup row of a RandomizationDataSet as an ITreatmentGroup. Getters read the
 * row's columns through DataSetUtils. Every setter writes through DataSetUtils together with the
 * LastUpdateUserId column and the user id given at construction, so each edit is tagged with that
 * user. An instance either wraps an existing row of a loaded data set or creates its own data set
 * and a new row. A nested singleton holds the property metadata shared by all instances.
 */
using System;
using CymeVik.Data.Xsd;
using CymeVik.Core;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.Randomizers
{
   public sealed class TreatmentGroupImpl : ITreatmentGroup
   {
      private readonly int _userId;

      private readonly RandomizationDataSet _dataSet;
      private readonly RandomizationDataSet.TreatmentGroupRow _thisRow;

      public string TreatmentCode
      {
         get
         {
            return DataSetUtils.GetStringValue(_thisRow, _dataSet.TreatmentGroup.TreatmentCodeColumn);
         }
         set
         {
            DataSetUtils.SetStringValue(_thisRow, _dataSet.TreatmentGroup.TreatmentCodeColumn, value,
               _dataSet.TreatmentGroup.LastUpdateUserIdColumn, _userId);
         }
      }

      public string TreatmentCodeOriginal
      {
         get
         {
            // Reads the row's original TreatmentCode; when the helper returns null, falls back to
            // the current value.
            return DataSetUtils.GetOriginalStringValue(_thisRow, "TreatmentCode") ?? TreatmentCode;
         }
      }

      public string DisplayName
      {
         get
         {
            return DataSetUtils.GetStringValue(_thisRow, _dataSet.TreatmentGroup.DisplayNameColumn);
         }
         set
         {
            DataSetUtils.SetStringValue(_thisRow, _dataSet.TreatmentGroup.DisplayNameColumn, value,
               _dataSet.TreatmentGroup.LastUpdateUserIdColumn, _userId);
         }
      }

      public int TreatmentGroupId
      {
         get { return _thisRow.TreatmentGroupId; }
      }

      public string TreatmentName
      {
         get
         {
            return DataSetUtils.GetStringValue(_thisRow, _dataSet.TreatmentGroup.TreatmentNameColumn);
         }
         set
         {
            DataSetUtils.SetStringValue(_thisRow, _dataSet.TreatmentGroup.TreatmentNameColumn, value,
               _dataSet.TreatmentGroup.LastUpdateUserIdColumn, _userId);
         }
      }

      public int TreatmentWeight
      {
         get
         {
            // A null weight counts as 1, the same default the new-row constructor writes.
            return _thisRow.IsTreatmentWeightNull() ? 1 : _thisRow.TreatmentWeight;
         }
         set
         {
            DataSetUtils.SetIntValue(_thisRow, _dataSet.TreatmentGroup.TreatmentWeightColumn, value,
               _dataSet.TreatmentGroup.LastUpdateUserIdColumn, _userId);
         }
      }

      #region Initialization and Metadata
      static TreatmentGroupImpl()
      {
         // Runs once for the type; since Instance is a single shared object, allowing a minimum
         // weight of 0 applies to every user of this metadata.
         ClassMetadata.Instance.TreatmentWeight.MinValue = 0;
      }

      public TreatmentGroupImpl(int userId)
      {
         _userId = userId;

         var dataSet = new RandomizationDataSet();
         _dataSet = dataSet;
         // NewTreatmentGroupRow creates a row with the table's schema but does not add it to the
         // table, and this constructor does not add it either.
         _thisRow = dataSet.TreatmentGroup.NewTreatmentGroupRow();

         // Goes through the setter, so the user id is also recorded on the new row.
         TreatmentWeight = 1;
      }

      /// <summary>
      /// Wraps a row the caller already holds; edits go straight into that data set.
      /// </summary>
      public TreatmentGroupImpl(int userId, RandomizationDataSet dataSet, RandomizationDataSet.TreatmentGroupRow row)
      {
         _userId = userId;
         _dataSet = dataSet;
         _thisRow = row;
      }

      /// <summary>
      /// Chains to the new-row constructor, so the weight is first set to 1 and then overwritten by
      /// weight.
      /// </summary>
      public TreatmentGroupImpl(int userId, string treatmentCode, string treatmentName, string displayName, int weight) : this(userId)
      {
         TreatmentCode = treatmentCode;
         TreatmentName = treatmentName;
         DisplayName = displayName;
         TreatmentWeight = weight;
      }

      public ClassMetadata Metadata { get { return ClassMetadata.Instance; } }

      public class ClassMetadata
      {
         private ClassMetadata() { }
         public static ClassMetadata Instance { get { return _instance; } }
         public PropertyMetadata TreatmentGroupId = new PropertyMetadata("TreatmentGroupId", true, null, typeof(int), false);
         public PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", true, null, typeof(int), false);
         public PropertyMetadata TreatmentCode = new PropertyMetadata("TreatmentCode", true, 32, typeof(string), false);
         public PropertyMetadata DisplayName = new PropertyMetadata("DisplayName", true, 120, typeof(string), false);
         public PropertyMetadata TreatmentName = new PropertyMetadata("TreatmentName", true, 80, typeof(string), false);
         public PropertyMetadata TreatmentWeight = new PropertyMetadata("TreatmentWeight", true, null, typeof(int), false);
         public PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof(int), false);
         public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(DateTime), false);

         /// <summary>
         /// Static, so it is set before Instance first returns it, even though it is declared after
         /// the instance fields.
         /// </summary>
         private static readonly ClassMetadata _instance = new ClassMetadata();
      }
      #endregion
   }
}

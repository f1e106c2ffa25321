/*
 * Holds one project's randomization settings in an in-memory data set and edits them through typed
 * properties and helper methods. The scalar settings sit in a single Randomization row, while
 * treatment groups and stratification factors are rows of other tables in the same data set.
 * Treatment groups are handed out as TreatmentGroupImpl wrappers over those rows, so edits made
 * through a wrapper land in this data set. GetValidationErrors checks group count and block sizes
 * against the summed group weights. CleanData drops block and factor settings for any method other
 * than permuted block, and RandomizationManager.UpdateData calls it before the data set is saved.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CymeVik.Core;
using CymeVik.Data.Xsd;

using CymeVik.Common.Core.Entities;
using CymeVik.Business.SubjectsNS;

namespace CymeVik.Business.Randomizers
{
   /// <summary>
   /// Wraps one RandomizationDataSet whose first Randomization row holds the study settings;
   /// treatment groups and stratification factors live in sibling tables of the same data set.
   /// </summary>
   public sealed class RandomizationConfiguration 
   {
      #region Fields
      public const string DefaultRandomizationIdTemplate = "RI-{SiteCode}-{Seq:0000}";

      /// <summary>
      /// Stamped into LastUpdateUserId by every setter and by every row this class creates, and
      /// passed on to each TreatmentGroupImpl it builds.
      /// </summary>
      private readonly int _userId;
      /// <summary>
      /// Used only for newly created rows. The ProjectId property reads the row's own column, so
      /// after loading an existing data set the two values can differ.
      /// </summary>
      private readonly int _projectId;
      /// <summary>
      /// Every property setter writes through to this row and also stamps LastUpdateUserId with
      /// _userId.
      /// </summary>
      private readonly RandomizationDataSet.RandomizationRow _thisRow;
      /// <summary>
      /// Shared by reference with the TreatmentGroupImpl wrappers and exposed through DataSet, so
      /// changes through any of them are seen by all.
      /// </summary>
      private readonly RandomizationDataSet _dataSet;
      #endregion

      #region Properties
      /// <summary>
      /// Stored as the integer id of the enum in BlindingMethodId. The getter casts that id back to
      /// the enum without checking it.
      /// </summary>
      public BlindingMethod BlindingMethod
      {
         get
         {
            return (BlindingMethod)DataSetUtils.GetIntValue(_thisRow, _dataSet.Randomization.BlindingMethodIdColumn);
         }
         set
         {
            DataSetUtils.SetIntValue(_thisRow, _dataSet.Randomization.BlindingMethodIdColumn, (int)value,
               _dataSet.Randomization.LastUpdateUserIdColumn, _userId);
         }
      }

      /// <summary>
      /// A comma-separated list of integers that GetValidationErrors parses, such as "4,6". The
      /// getter never returns null, even after CleanData has set the column to null.
      /// </summary>
      public string BlockSizeList
      {
         get
         {
            return DataSetUtils.GetStringValueNeverNull(_thisRow, _dataSet.Randomization.BlockSizeListColumn);
         }
         set
         {
            DataSetUtils.SetStringValue(_thisRow, _dataSet.Randomization.BlockSizeListColumn, value,
               _dataSet.Randomization.LastUpdateUserIdColumn, _userId);
         }
      }

      /// <summary>
      /// The copy keeps this instance's user and project ids. Its settings row is the copied data
      /// set's first Randomization row, which the three-argument constructor picks.
      /// </summary>
      public RandomizationConfiguration Copy()
      {
         // Deep copy of the data set, so edits to the copy leave this configuration's rows
         // untouched.
         RandomizationDataSet newDataSet = (RandomizationDataSet)_dataSet.Copy();
         return new RandomizationConfiguration(_userId, _projectId, newDataSet);
      }

      /// <summary>
      /// The live data set rather than a copy. RandomizationManager.UpdateData passes it to the
      /// facade for saving.
      /// </summary>
      public RandomizationDataSet DataSet
      {
         get { return _dataSet; }
      }

      public bool IsSiteSpecific
      {
         get
         {
            return DataSetUtils.GetBooleanValue(_thisRow, _dataSet.Randomization.IsSiteSpecificColumn);
         }
         set
         {
            DataSetUtils.SetBooleanValue(_thisRow, _dataSet.Randomization.IsSiteSpecificColumn, value,
               _dataSet.Randomization.LastUpdateUserIdColumn, _userId);
         }
      }

      /// <summary>
      /// Backed by the RandomizationCount column.
      /// </summary>
      public int NumberOfSubjectsRandomized
      {
         get
         {
            return DataSetUtils.GetIntValue(_thisRow, _dataSet.Randomization.RandomizationCountColumn);
         }
         set
         {
            DataSetUtils.SetIntValue(_thisRow, _dataSet.Randomization.RandomizationCountColumn, value,
               _dataSet.Randomization.LastUpdateUserIdColumn, _userId);
         }
      }

      public int RandomizationSequence
      {
         get
         {
            return DataSetUtils.GetIntValue(_thisRow, _dataSet.Randomization.RandomizationSequenceColumn);
         }
         set
         {
            DataSetUtils.SetIntValue(_thisRow, _dataSet.Randomization.RandomizationSequenceColumn, value,
               _dataSet.Randomization.LastUpdateUserIdColumn, _userId);
         }
      }

      public RandomizationMethod RandomizationMethod
      {
         get
         {
            // A null method column reads back as NotSet rather than throwing on the cast.
            var randomizationId = DataSetUtils.GetNullableIntValue(_thisRow, _dataSet.Randomization.RandomizationMethodIdColumn);
            return randomizationId == null ? RandomizationMethod.NotSet : (RandomizationMethod) randomizationId.Value;
         }
         set
         {
            DataSetUtils.SetIntValue(_thisRow, _dataSet.Randomization.RandomizationMethodIdColumn, (int)value,
               _dataSet.Randomization.LastUpdateUserIdColumn, _userId);
         }
      }

      /// <summary>
      /// The setter passes the nullable value straight through, so assigning null stores a null
      /// seed.
      /// </summary>
      public int? RandomizationSeed
      {
         get
         {
            return DataSetUtils.GetNullableIntValue(_thisRow, _dataSet.Randomization.RandomizationSeedColumn);
         }
         set
         {
            DataSetUtils.SetIntValue(_thisRow, _dataSet.Randomization.RandomizationSeedColumn, value,
               _dataSet.Randomization.LastUpdateUserIdColumn, _userId);
         }
      }

      public IList<DataRow> StratificationFactors
      {
         get
         {
            // Sorted by VariableName; rows marked deleted are excluded by CurrentRows.
            return _dataSet.StratificationFactor.Select("", "VariableName", DataViewRowState.CurrentRows);
         }
      }

      public int ProjectId
      {
         get
         {
            return DataSetUtils.GetIntValue(_thisRow, _dataSet.Randomization.ProjectIdColumn);
         }
         set
         {
            DataSetUtils.SetIntValue(_thisRow, _dataSet.Randomization.ProjectIdColumn, value,
               _dataSet.Randomization.LastUpdateUserIdColumn, _userId);
         }
      }

      /// <summary>
      /// Validate candidate templates with GetRandomizationIdErrors, since this setter stores any
      /// string it is given.
      /// </summary>
      public string RandomizationIdTemplate
      {
         get
         {
            return DataSetUtils.GetStringValue(_thisRow, _dataSet.Randomization.RandomizationIdTemplateColumn);
         }
         set
         {
            DataSetUtils.SetStringValue(_thisRow, _dataSet.Randomization.RandomizationIdTemplateColumn, value,
               _dataSet.Randomization.LastUpdateUserIdColumn, _userId);
         }
      }

      /// <summary>
      /// Validate candidates with GetTemplatePrefixErrors before they are assigned here.
      /// </summary>
      public string TemplatePrefixList
      {
         get
         {
            return DataSetUtils.GetStringValue(_thisRow, _dataSet.Randomization.TemplatePrefixListColumn);
         }
         set
         {
            DataSetUtils.SetStringValue(_thisRow, _dataSet.Randomization.TemplatePrefixListColumn, value,
               _dataSet.Randomization.LastUpdateUserIdColumn, _userId);
         }
      }

      public IList<ITreatmentGroup> TreatmentGroups
      {
         get
         {
            // A new list is built on each call. Its wrappers write through to the rows, but adding
            // to or removing from the list does not change the table.
            IList<ITreatmentGroup> results = new List<ITreatmentGroup>();
            foreach (var row in _dataSet.TreatmentGroup)
            {
               // Deleted rows are skipped because reading their columns would throw.
               if (row.RowState != DataRowState.Deleted)
               {
                  results.Add(new TreatmentGroupImpl(_userId, _dataSet, row));
               }
            }
            return results;
         }
      }

      public DataView TreatmentGroupDataView
      {
         get
         {
            // A new view on each call, sorted by DisplayName and showing only current rows.
            return new DataView(_dataSet.TreatmentGroup, "", "DisplayName", DataViewRowState.CurrentRows);
         }
      }
      #endregion

      #region Methods
      #region Factors
      /// <summary>
      /// The new row takes this instance's _projectId, and the enum category is stored as its
      /// integer id. FindByVariableId shows VariableId is the table key, so adding an id that is
      /// already a current row fails with a constraint error.
      /// </summary>
      public void AddStratificationFactor(int variableId, string variableName, Common.Core.Enums.VariableGroupCategory category)
      {
         RandomizationDataSet.StratificationFactorRow r = _dataSet.StratificationFactor.NewStratificationFactorRow();
         r.ProjectId = this._projectId;
         r.CategoryId = (int)category;
         r.VariableId = variableId;
         r.VariableName = variableName;
         r.LastUpdateUserId = _userId;
         _dataSet.StratificationFactor.AddStratificationFactorRow(r);
      }

      /// <summary>
      /// An id that is not in the table is ignored.
      /// </summary>
      public void RemoveStratificationFactor(int variableId)
      {
         // Deleting an already deleted row would throw, hence the row state check.
         RandomizationDataSet.StratificationFactorRow r = _dataSet.StratificationFactor.FindByVariableId(variableId);
         if (r != null && r.RowState != DataRowState.Deleted)
         {
            r.Delete();
         }
      }

      public bool HasStratificationFactor(int variableId)
      {
         // A row marked deleted is still found here, so this returns true for a factor removed but
         // not yet saved.
         var r = _dataSet.StratificationFactor.FindByVariableId(variableId);
         return r != null;
      }
      #endregion Factors

      #region Treatment Group
      /// <summary>
      /// Only the code, names and weight are copied from the argument, so a detached
      /// TreatmentGroupImpl passed in stays unlinked. Callers should use the returned wrapper,
      /// which sits over the row now in this data set.
      /// </summary>
      public TreatmentGroupImpl AddTreatmentGroup(ITreatmentGroup treatmentGroup)
      {
         RandomizationDataSet.TreatmentGroupRow r = _dataSet.TreatmentGroup.NewTreatmentGroupRow();
         r.TreatmentCode = treatmentGroup.TreatmentCode;
         r.DisplayName = treatmentGroup.DisplayName;
         r.TreatmentName = treatmentGroup.TreatmentName;
         r.TreatmentWeight = treatmentGroup.TreatmentWeight;
         r.ProjectId = this._projectId;
         r.LastUpdateUserId = _userId;
         _dataSet.TreatmentGroup.AddTreatmentGroupRow(r);

         return new TreatmentGroupImpl(_userId, _dataSet, r);
      }

      /// <summary>
      /// Deleting an Added row removes it outright. Deleting a loaded row only marks it, and the
      /// delete is applied on save.
      /// </summary>
      public void DeleteTreatmentGroup(int treatmentGroupId)
      {
         // Throws NullReferenceException when the id is not in the table.
         RandomizationDataSet.TreatmentGroupRow r = _dataSet.TreatmentGroup.FindByTreatmentGroupId(treatmentGroupId);
         r.Delete();
      }

      /// <summary>
      /// For example, current groups of weight 2 and 1 plus a deleted group of weight 3 give a sum
      /// of 3.
      /// </summary>
      public int GetSumOfTreatmentGroupWeights()
      {
         int sum = 0;
         foreach (var row in _dataSet.TreatmentGroup)
         {
            // Detached rows are also skipped, unlike the TreatmentGroups property which checks
            // only Deleted.
            if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
            {
               // Reads the raw column, so a null weight is not mapped to 1 as TreatmentGroupImpl
               // does.
               sum += row.TreatmentWeight;
            }
         }
         return sum;
      }

      /// <summary>
      /// Returns null for an unknown id. As with HasStratificationFactor, the lookup can find a row
      /// marked deleted, and reading that wrapper's values would then throw.
      /// </summary>
      public TreatmentGroupImpl GetTreatmentGroup(int treatmentGroupId)
      {
         RandomizationDataSet.TreatmentGroupRow row = _dataSet.TreatmentGroup.FindByTreatmentGroupId(treatmentGroupId);
         if (row == null)
         {
            return null;
         }
         return new TreatmentGroupImpl(_userId, _dataSet, row);
      }
      #endregion Treatment Group

      #region Validation
      /// <summary>
      /// Tags allowed inside a randomization id template, passed to the shared subject id template
      /// check.
      /// </summary>
      private static readonly string[] ValidRandomizationIdTemplateTags = new string[] { "seq:[0]+", "seq", "Prefix", "SiteCode" };

      /// <summary>
      /// The template is checked against ValidRandomizationIdTemplateTags through the shared
      /// subject id template checker.
      /// </summary>
      public List<CymeVik.Common.Core.Validation.ValidationMessage> GetRandomizationIdErrors(string randomizationIdTemplate)
      {
         return IdGenerationUtils.GetSubjectIdTemplateErrors(randomizationIdTemplate, ValidRandomizationIdTemplateTags, null);
      }

      public List<CymeVik.Common.Core.Validation.ValidationMessage> GetTemplatePrefixErrors(string prefixList)
      {
         return IdGenerationUtils.GetTemplatePrefixErrors(prefixList);
      }

      public List<CymeVik.Common.Core.Validation.ValidationMessage> GetValidationErrors()
      {
         // The messages carry error codes plus arguments, not display text.
         var validationMessages = new List<Common.Core.Validation.ValidationMessage>();
         // must be at least two groups
         if (TreatmentGroups.Count < 2)
         {
            validationMessages.Add(new CymeVik.Common.Core.Validation.ValidationMessage("TreatmentGroupMustHaveAtLeastTwo"));
         }

         // Block size validations require permute block randomization
         if (RandomizationMethod == RandomizationMethod.Simple || string.IsNullOrEmpty(BlockSizeList))
         {
            // A NotSet method with a non-empty list does not take this early return, so its block
            // sizes are still checked.
            return validationMessages;
         }

         // blocks weights are sum of treatment weights
         int weightSum = 0;
         // The weights are summed through the wrappers, so a null weight counts as 1 here, unlike
         // in GetSumOfTreatmentGroupWeights.
         foreach (var group in TreatmentGroups)
         {
            weightSum += group.TreatmentWeight;
         }

         try
         {
            // For example, with group weights 1 and 2 the sum is 3. For the list "1,2,3,4", 1
            // gives BlockSizeMustBeGreaterThanOne, 2 gives BlockSizeTooSmall, 3 passes and 4 gives
            // BlockSizeWrongMultiple.
            var blockSizes = CymeVik.Common.Core.Utils.ArrayUtils.Split<int>(BlockSizeList, ',');
            foreach (int blockSize in blockSizes)
            {
               // Size 1 gets its own message even when it would also be smaller than the weight
               // sum.
               if (blockSize == 1)
               {
                  validationMessages.Add(new CymeVik.Common.Core.Validation.ValidationMessage(Common.Core.Constants.ErrorCode.BlockSizeMustBeGreaterThanOne));
               }
               else if (blockSize < weightSum)
               {
                  validationMessages.Add(new CymeVik.Common.Core.Validation.ValidationMessage(Common.Core.Constants.ErrorCode.BlockSizeTooSmall, blockSize, weightSum));
               }
               else if (weightSum != 0 && blockSize % weightSum != 0)
               {
                  // The zero check avoids dividing by zero. With no groups, or only zero-weight
                  // groups, every non-negative size other than 1 passes.
                  validationMessages.Add(new CymeVik.Common.Core.Validation.ValidationMessage(Common.Core.Constants.ErrorCode.BlockSizeWrongMultiple, blockSize, weightSum));
               }
            }
         }
         catch
         {
            // Reached when the list does not parse as integers. The non-integer entries are
            // reported together in a single BlockSizeWrongType message.
            var failures = CymeVik.Common.Core.Utils.ArrayUtils.GetInvalidValues<int>(BlockSizeList, ',');
            string escaped = CymeVik.Common.Core.Utils.StringUtils.CreateEscapedDelimitedString(',', failures);
            validationMessages.Add(new CymeVik.Common.Core.Validation.ValidationMessage(Common.Core.Constants.ErrorCode.BlockSizeWrongType, escaped));
         }
         return validationMessages;
      }

      /// <summary>
      /// The treatmentCodeId argument is compared against TreatmentGroupId, so it excludes the
      /// group being edited. For example, with group 5 holding code "A", (5, "A") returns true and
      /// (7, "A") returns false.
      /// </summary>
      public bool IsTreatmentCodeUnique(int treatmentCodeId, string code)
      {
         // Rows marked deleted are not filtered out, so a deleted group's code still counts as
         // taken.
         var other = _dataSet.TreatmentGroup.Where(tg =>
         {
            // A deleted row has no current version, so its original values are read. Reading
            // Default on it would throw.
            var version = tg.RowState == DataRowState.Deleted ? DataRowVersion.Original : DataRowVersion.Default;
            return Equals(tg[_dataSet.TreatmentGroup.TreatmentCodeColumn, version], code)
               && !Equals(tg[_dataSet.TreatmentGroup.TreatmentGroupIdColumn, version], treatmentCodeId);
         }).FirstOrDefault();
         return other == null;
      }
      #endregion Validation

      /// <summary>
      /// Called before saving, so settings that only apply to permuted blocks are not stored for
      /// other methods.
      /// </summary>
      internal void CleanData()
      {
         // Unless permuted block randomization is used, clear out the block
         // and stratification settings before saving
         if (RandomizationMethod != RandomizationMethod.PermutedBlock)
         {
            // Each setter also stamps LastUpdateUserId. Treatment groups are left untouched.
            BlockSizeList = null;
            IsSiteSpecific = false;
            // Select returns an array rather than a live view, so deleting rows inside the loop
            // does not disturb the iteration.
            DataRow[] rows = _dataSet.StratificationFactor.Select("", "", DataViewRowState.CurrentRows);
            foreach (DataRow row in rows)
            {
               row.Delete();
            }
         }
      }

      #endregion Methods

      #region Initialization
      /// <summary>
      /// Starts a new configuration with no blinding and simple randomization.
      /// </summary>
      public RandomizationConfiguration(int userId, int projectId)
      {
         _userId = userId;
         _projectId = projectId;
         _dataSet = new RandomizationDataSet();
         // The row is added to the table, so it is in the Added state and is inserted on the first
         // save.
         RandomizationDataSet.RandomizationRow r = _dataSet.Randomization.NewRandomizationRow();
         r.LastUpdateUserId = _userId;
         r.ProjectId = projectId;
         r.BlindingMethodId = (int)BlindingMethod.None;
         r.RandomizationMethodId = (int)RandomizationMethod.Simple;
         _dataSet.Randomization.AddRandomizationRow(r);
         _thisRow = r;
      }

      public RandomizationConfiguration(int userId, int projectId, RandomizationDataSet randomizationDs)
      {
         _userId = userId;
         _projectId = projectId;
         // The passed data set is used directly, not copied, so the caller and this instance see
         // the same rows.
         _dataSet = randomizationDs;
         // Only the first Randomization row is used; any further rows are ignored.
         if (randomizationDs.Randomization.Count > 0)
         {
            _thisRow = randomizationDs.Randomization[0];
         }
         else
         {
            // An empty data set gets the same default row as the two-argument constructor: no
            // blinding and simple randomization.
            RandomizationDataSet.RandomizationRow r = _dataSet.Randomization.NewRandomizationRow();
            r.LastUpdateUserId = _userId;
            r.ProjectId = projectId;
            r.BlindingMethodId = (int)BlindingMethod.None;
            r.RandomizationMethodId = (int)RandomizationMethod.Simple;
            _dataSet.Randomization.AddRandomizationRow(r);
            _thisRow = r;
         }
      }
      #endregion
      #region Class Metadata
      /// <summary>
      /// The same shared instance is returned for every configuration.
      /// </summary>
      public ClassMetadata Metadata { get { return ClassMetadata.Instance; } }

      /// <summary>
      /// Per-property required flag, maximum length and type used when editing these settings;
      /// string columns are capped at 256 characters.
      /// </summary>
      public class ClassMetadata
      {
         /// <summary>
         /// The private constructor keeps _instance as the only instance.
         /// </summary>
         private ClassMetadata() { }
         public static ClassMetadata Instance { get { return _instance; } }
         /// <summary>
         /// The arguments are the property name, a required flag, a maximum length (null where none
         /// applies), the value type and a further flag.
         /// </summary>
         public PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", true, null, typeof(int), false);
         public PropertyMetadata BlindingMethodId = new PropertyMetadata("BlindingMethodId", true, null, typeof(int), false);
         public PropertyMetadata RandomizationMethodId = new PropertyMetadata("RandomizationMethodId", true, null, typeof(int), false);
         public PropertyMetadata RandomizationCount = new PropertyMetadata("RandomizationCount", true, null, typeof(int), false);
         public PropertyMetadata RandomizationSequence = new PropertyMetadata("RandomizationSequence", true, null, typeof(int), false);
         public PropertyMetadata IsSiteSpecific = new PropertyMetadata("IsSiteSpecific", true, null, typeof(bool), false);
         /// <summary>
         /// The seed is the only integer setting here that is not required, which matches its
         /// nullable property.
         /// </summary>
         public PropertyMetadata RandomizationSeed = new PropertyMetadata("RandomizationSeed", false, null, typeof(int), false);
         public PropertyMetadata RandomizationIdTemplate = new PropertyMetadata("RandomizationIdTemplate", false, 256, typeof(string), false);
         public PropertyMetadata TemplatePrefixList = new PropertyMetadata("TemplatePrefixList", false, 256, typeof(string), false);
         public PropertyMetadata BlockSizeList = new PropertyMetadata("BlockSizeList", false, 256, typeof(string), false);
         public PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof(int), false);
         public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(DateTime), false);

         /// <summary>
         /// Declared last, but as a static field it is set when the class is initialized, before
         /// Instance can first be read.
         /// </summary>
         private static readonly ClassMetadata _instance = new ClassMetadata();
      }
      #endregion
   }
}

/*
 * Tests data-entry validation. Field builds definitions and Value converts entered text the way
 * the service does. Each test then checks which errors ValidateVariableValues or a value's own
 * Validate reports, in what order, and when it throws instead of collecting them. The last test
 * covers the script adapter that writes group completion status back to the wrapped list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Services.Utils;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using Xunit;

namespace CymeVik.Tests.Business
{
    public class DataEntryValidationTests
    {
        /// <summary>
        /// This is the group of every entered value; a test passes a group list without it to mark
        /// that group as not being edited.
        /// </summary>
        private const int GroupId = 7;

        /// <summary>
        /// Every field is active; bounds are given as strings, the date bound as digits.
        /// </summary>
        private static DataEntryVariableDefinition Field(int id, string code, VariableType type, string min = null, string max = null, int? size = null)
        {
            return new DataEntryVariableDefinition { VariableId = id, Code = code, VariableType = type, IsActive = true, MinValue = min, MaxValue = max, FieldSize = size };
        }

        private static DataEntryVariableValue Value(DataEntryVariableDefinition field, object value)
        {
            // Entered text is turned into the field's data type the way the data-entry service does.
            var entered = new DataEntryVariableValue(field.VariableId, GroupId, field.VariableType, RequiredType.No);
            // Only strings for non-text fields are converted; null passes unchanged, so
            // Value(weight, null) stays null.
            entered.Value = value is string text && field.VariableType != VariableType.Text ? field.VariableType.ConvertToDataType(text) : value;
            return entered;
        }

        [Fact]
        public void EnteredValuesAreCheckedAgainstEachFieldsRules()
        {
            var weight = Field(1, "WEIGHT", VariableType.Numeric, "0", "200");
            var age = Field(2, "AGE", VariableType.Numeric, "18", "99");
            age.MissingValues.Add(new DataEntryVariableMissingValueDefinition { MissingValueBegin = -99, MissingValueEnd = -97 });
            var sex = Field(3, "SEX", VariableType.RadioButtonHorizontal);
            sex.PickLists.Add(new DataEntryVariablePickListDefinition { VariablePickListElementValue = 1 });
            sex.PickLists.Add(new DataEntryVariablePickListDefinition { VariablePickListElementValue = 2 });
            var notes = Field(4, "NOTES", VariableType.Text, size: 5);
            var visit = Field(5, "VISITDT", VariableType.Date, min: "20200101");
            var fields = new[] { weight, age, sex, notes, visit }.ToDictionary(f => f.VariableId);

            // Expected results: weight 250 is above 200. Age -98 lies in the missing range -99 to
            // -97, so its minimum of 18 is not applied. Sex 2 is on the pick list. Notes has 8
            // characters against a size of 5. The visit date falls before its minimum. The null
            // weight raises nothing.
            var values = new List<DataEntryVariableValue>
            {
                Value(weight, "250"), Value(age, "-98"), Value(sex, "2"), Value(notes, "too long"), Value(visit, "20191231"),
                Value(weight, null)
            };
            var errors = new List<CymeVikError>();
            DataEntryServiceUtils.ValidateVariableValues(fields, values, new[] { GroupId }, errors);

            // Errors follow the order of the values that caused them, and each names its field
            // through the FieldName parameter.
            Assert.Equal(new object[] { ErrorDefinition.Entity.ValueGreaterThanMax, ErrorDefinition.Entity.MaxLengthExceeded, ErrorDefinition.Entity.ValueLessThanMin },
                errors.Select(e => (object)e.ErrorDefinition));
            Assert.Equal("WEIGHT", errors[0].GetParameterValue(ErrorParameterKey.FieldName));
        }

        [Fact]
        public void AValueOfTheWrongTypeOrOffThePickListIsRejected()
        {
            var height = Field(1, "HEIGHT", VariableType.Numeric);
            var sex = Field(2, "SEX", VariableType.DropDownList);
            sex.PickLists.Add(new DataEntryVariablePickListDefinition { VariablePickListElementValue = 1 });

            // The string is assigned directly, skipping conversion, so the numeric field sees text
            // and reports a data type error.
            var typedAsText = new DataEntryVariableValue(1, GroupId, VariableType.Numeric, RequiredType.No) { Value = "12" };
            Assert.Same(ErrorDefinition.Entity.InvalidDataType, typedAsText.Validate(height).ErrorDefinition);
            Assert.Same(ErrorDefinition.Entity.NoMatchingPicklistValue, Value(sex, "3").Validate(sex).ErrorDefinition);
        }

        [Fact]
        public void ACheckboxTakesNoFractionalValue()
        {
            var consent = Field(1, "CONSENT", VariableType.Checkbox);

            // Conversion itself throws before any validation runs; Assert.Throws needs the exact
            // type Exception.
            var error = Assert.Throws<Exception>(() => Value(consent, "0.5"));
            Assert.Contains("valid checkbox value", error.Message);
        }

        [Fact]
        public void AnErrorInAGroupNotBeingEditedStopsTheSave()
        {
            var weight = Field(1, "WEIGHT", VariableType.Numeric, max: "200");
            var fields = new Dictionary<int, DataEntryVariableDefinition> { { 1, weight } };

            var error = Assert.Throws<Exception>(() =>
                DataEntryServiceUtils.ValidateVariableValues(fields, new[] { Value(weight, "250") }, new[] { GroupId + 1 }, new List<CymeVikError>()));
            Assert.Contains("(WEIGHT) is greater than Max Value allowed (200)", error.Message);

            // Variable 9 has no definition in fields, which also throws.
            var unknown = new DataEntryVariableValue(9, GroupId, VariableType.Numeric, RequiredType.No);
            Assert.Throws<Exception>(() => DataEntryServiceUtils.ValidateVariableValues(fields, new[] { unknown }, new[] { GroupId }, new List<CymeVikError>()));
        }

        [Fact]
        public void ScriptStatusChangesAreAppliedToTheGroupStatuses()
        {
            var statuses = new List<DataEntryVariableGroupStatus> { new DataEntryVariableGroupStatus { VariableGroupId = GroupId } };
            var adapter = new CymeVik.Business.JSAdapters.JSCollectionAdapter<CymeVik.Business.DataEntry.JSVariableGroupStatus, DataEntryVariableGroupStatus>(statuses);

            ((CymeVik.Business.DataEntry.JSVariableGroupStatus)adapter[0]).collected = false;
            // apply copies the script-side change, collected set to false, onto the wrapped status
            // object.
            adapter.apply();
            Assert.Equal(DataCompletionStatus.NotCollected, statuses[0].DataCompletionStatus);
        }
    }
}

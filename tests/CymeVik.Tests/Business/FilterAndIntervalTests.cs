/*
 * Tests that filter variable aliases are kept apart by interval, and that an interval whose saved
 * expression alias no longer resolves still answers the required-variable question.
 */
using CymeVik.Business.DataSetNS.Filters;
using CymeVik.Common.Core.Enums;
using Xunit;

namespace CymeVik.Tests.Business
{
    public class FilterAndIntervalTests
    {
        [Fact]
        public void AVariableAliasWithoutAnIntervalIsKeptApartFromOneWithAnInterval()
        {
            var filter = new Filter(1, 2);
            // Creates the alias for variable 10 at interval 5; lookups match on both the variable
            // and the interval.
            filter.CreateVariableAlias(10, VariableType.Numeric, VariableGroupCategory.Interval, "Weight", 5, "Month 1");

            Assert.False(filter.DoesVariableAliasExist(10, null));
            filter.CreateVariableAlias(10, VariableType.Numeric, VariableGroupCategory.Interval, "Weight", null, null);
            // The alias without an interval is added alongside the first, not merged with it,
            // giving two filter variables.
            Assert.Equal(2, filter.FilterDataSet.FilterVariable.Count);

            // Deleting with a null interval removes only the alias that has no interval.
            filter.DeleteAlias(10, DataSetExportableEntityType.Variable, null);
            Assert.True(filter.DoesVariableAliasExist(10, 5));
            Assert.False(filter.DoesVariableAliasExist(10, null));
        }

        [Fact]
        public void AnIntervalExpressionAliasThatNoLongerResolvesDoesNotStopTheRequiredVariableCheck()
        {
            // A saved visit with data whose expression is cleared, and whose old alias row names a
            // code the alias provider no longer resolves.
            var interval = new CymeVik.Business.IntervalsNS.Interval(1, 1, 1);
            var row = interval.DataSet.Tables["Interval"].Rows[0];
            row["Expression"] = "gvv('DDE') > 1";
            row["HasData"] = true;
            var aliases = interval.DataSet.Tables["IntervalExpressionAlias"];
            var alias = aliases.NewRow();
            alias["IsExternalToInterval"] = false;
            alias["IsIntermediateVariable"] = false;
            alias["VariableAlias"] = "DDE";
            aliases.Rows.Add(alias);
            // AcceptChanges makes the expression, the HasData flag and the alias row the saved
            // state, so clearing the expression is a pending change against them.
            interval.DataSet.AcceptChanges();

            interval.IntervalExpression = null;

            Assert.False(interval.ShouldAskToSetVariableGroupsToUnknown());
        }
    }
}

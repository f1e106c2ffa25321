/*
 * Checks that the data view component selector's aggregation method filter, when called first for
 * a numeric variable and then for a categorical one on the same export metadata, still offers
 * Percent and Count and Percent for the categorical one.
 */
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.DataSets.Export;
using CymeVik.Business.Workspaces.Aggregations.AggregationMethods;
using CymeVik.Common.Core.Enums;
using Xunit;

namespace CymeVik.Tests.Site
{
    public class DataViewTests
    {
        [Fact]
        public void ComponentSelectorStillOffersPercentForACategoricalVariableAfterANumericOne()
        {
            var initialization = new ExportMetaDataInitializationData
            {
                ColumnMetaData = new List<ExportMetaDataColumnDataRecord>
                {
                    new ExportMetaDataColumnDataRecord { DataSetOutputVariableId = 5, VariableTypeId = VariableType.Numeric.Id, CategoryId = (int)VariableGroupCategory.Subject, EntityTypeId = (int)DataSetExportableEntityType.Variable, DisplayName = "Weight" },
                    new ExportMetaDataColumnDataRecord { DataSetOutputVariableId = 6, VariableTypeId = VariableType.DropDownList.Id, CategoryId = (int)VariableGroupCategory.Subject, EntityTypeId = (int)DataSetExportableEntityType.Variable, DisplayName = "Sex" }
                },
                IntervalsToExecuteFor = new List<ExportMetaDataIntervalRecord>(),
                Sites = new List<CymeVik.Business.Security.Site>()
            };
            // The initializer above does not set DataSet, so it is set by reflection;
            // CreateInstance then receives an empty data set.
            typeof(ExportMetaDataInitializationData).GetProperty("DataSet").SetValue(initialization, new CymeVik.Business.DataSets.DataSet());
            var metaData = DataSetExportMetaData.CreateInstance(1, new DataSetExportOptions(false, false, false), initialization);
            // Keys are the method ids as text and values their names, the same shape the
            // assertions read back through offered.Keys.
            var methods = new[] { AggregationMethodType.Count, AggregationMethodType.Mean, AggregationMethodType.Percent, AggregationMethodType.CountAndPercent }
                .ToDictionary(m => m.Id.ToString(), m => m.ToString());

            // The numeric call's result is discarded; it runs first so that any state it leaves
            // behind would show up in the categorical call that follows.
            DataViews_Controls_ComponentSelector.FilterAggregationMethods(5, metaData, methods, new List<int>());
            var offered = DataViews_Controls_ComponentSelector.FilterAggregationMethods(6, metaData, methods, new List<int>());

            // Variable 6 is the drop-down list column Sex, so both percentage methods must remain
            // among the offered keys.
            Assert.Contains(AggregationMethodType.Percent.Id.ToString(), offered.Keys);
            Assert.Contains(AggregationMethodType.CountAndPercent.Id.ToString(), offered.Keys);
        }
    }
}

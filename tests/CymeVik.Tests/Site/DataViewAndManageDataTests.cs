using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CymeVik.Business.DataSets.Export;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Subjects;
using CymeVik.Business.UserNS;
using CymeVik.Business.Workspaces.Aggregations.AggregationMethods;
using CymeVik.Common.Core.Enums;
using CymeVik.Tests.WebUI;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;
using Xunit;

namespace CymeVik.Tests.Site
{
    public class DataViewAndManageDataTests
    {
        // A user with no saved preferences: the list views read their page size from these.
        private class NoPreferences : IUserPreferenceServices
        {
            public UserPreferenceValue Get(int customerId, int userId, string component, string name) => null;
            public IList<UserPreferenceValue> Get(int customerId, int userId, string[] components) => throw new NotSupportedException();
            public IDictionary<string, UserPreferenceValue> GetDictionary(int customerId, int userId, string name) => throw new NotSupportedException();
            public IList<UserPreferenceValue> GetList(int customerId, int userId, string component, string name) => throw new NotSupportedException();
            public SubjectSearchParameters GetSubjectFilter(int? projectId) => throw new NotSupportedException();
            public void Save(IEnumerable<UserPreferenceValue> userPreferences) => throw new NotSupportedException();
            public void SetSubjectFilter(SubjectSearchParameters parameters) => throw new NotSupportedException();
            public void Update(int customerId, int userId, string component, string name, string value) => throw new NotSupportedException();
            public void Update(ICollection<UserPreferenceValue> userPreferences) => throw new NotSupportedException();
        }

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
            typeof(ExportMetaDataInitializationData).GetProperty("DataSet").SetValue(initialization, new CymeVik.Business.DataSets.DataSet());
            var metaData = DataSetExportMetaData.CreateInstance(1, new DataSetExportOptions(false, false, false), initialization);
            var methods = new[] { AggregationMethodType.Count, AggregationMethodType.Mean, AggregationMethodType.Percent, AggregationMethodType.CountAndPercent }
                .ToDictionary(m => m.Id.ToString(), m => m.ToString());

            DataViews_Controls_ComponentSelector.FilterAggregationMethods(5, metaData, methods, new List<int>());
            var offered = DataViews_Controls_ComponentSelector.FilterAggregationMethods(6, metaData, methods, new List<int>());

            Assert.Contains(AggregationMethodType.Percent.Id.ToString(), offered.Keys);
            Assert.Contains(AggregationMethodType.CountAndPercent.Id.ToString(), offered.Keys);
        }
    }
}

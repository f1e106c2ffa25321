/*
 * Type-safe enum of aggregation methods, each with an id, a display name and the
 * IAggregationMethod that carries it out. Every instance adds itself to a static id registry while
 * it is constructed, and GetById and EnumObjects read that registry. All entries except NotSet
 * wrap an AggregationMethodCustom whose template names the statistic; NotSet has no method.
 */
using System.Collections.Generic;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Workspaces.Aggregations.AggregationMethods
{
    public class AggregationMethodType : ITypeSafeEnum
    {
        /// <summary>
        /// Must stay declared above the instances. Static fields initialize in textual order, so
        /// the registry has to exist before the first constructor adds to it.
        /// </summary>
        private static readonly IDictionary<int, AggregationMethodType> Types = new Dictionary<int, AggregationMethodType>();
        /// <summary>
        /// Ids are not contiguous: they run from 0 to 13, plus 99 for Custom.
        /// </summary>
        public static readonly AggregationMethodType NotSet = new AggregationMethodType(0, "NotSet", null);
        public static readonly AggregationMethodType Count = new AggregationMethodType(1, "Count", new AggregationMethodCustom("n"));
        public static readonly AggregationMethodType CountAndPercent = new AggregationMethodType(11, "Count And Percent", new AggregationMethodCustom("n (%)"));
        /// <summary>
        /// Its template is empty, so with an empty item template ShouldGroupByCategories returns
        /// false and ProcessTemplate receives an empty template.
        /// </summary>
        public static readonly AggregationMethodType Custom = new AggregationMethodType(99, "Custom", new AggregationMethodCustom(""));
        public static readonly AggregationMethodType Kurtosis = new AggregationMethodType(2, "Kurtosis", new AggregationMethodCustom("Kurtosis"));
        public static readonly AggregationMethodType Mean = new AggregationMethodType(3, "Mean", new AggregationMethodCustom("M"));
        public static readonly AggregationMethodType MeanAndStandardDeviation = new AggregationMethodType(13, "Mean And Standard Deviation", new AggregationMethodCustom("M (SD)"));
        public static readonly AggregationMethodType Median = new AggregationMethodType(12, "Median", new AggregationMethodCustom("Med"));
        public static readonly AggregationMethodType Max = new AggregationMethodType(5, "Max", new AggregationMethodCustom("Max"));
        public static readonly AggregationMethodType Min = new AggregationMethodType(4, "Min", new AggregationMethodCustom("Min"));
        public static readonly AggregationMethodType Percent = new AggregationMethodType(10, "Percent", new AggregationMethodCustom("%"));
        public static readonly AggregationMethodType Skewness = new AggregationMethodType(6, "Skewness", new AggregationMethodCustom("Skewness"));
        public static readonly AggregationMethodType StandardDeviation = new AggregationMethodType(7, "Standard Deviation", new AggregationMethodCustom("SD"));
        public static readonly AggregationMethodType Sum = new AggregationMethodType(8, "Sum", new AggregationMethodCustom("Sum"));
        public static readonly AggregationMethodType Variance = new AggregationMethodType(9, "Variance", new AggregationMethodCustom("Var"));

        private readonly IAggregationMethod _aggregationMethod;
        private readonly int _id;
        private readonly string _name;

        /// <summary>
        /// The constructor is public, so new types can be added. A repeated id makes the Dictionary
        /// Add throw ArgumentException before any field is set.
        /// </summary>
        public AggregationMethodType(int id, string name, IAggregationMethod aggregationMethod)
        {
            Types.Add(id, this);
            _id = id;
            _name = name;
            _aggregationMethod = aggregationMethod;
        }

        public int Id
        {
            get { return _id; }
        }

        public string Name
        {
            get { return _name; }
        }

        public IAggregationMethod AggregationMethod
        {
            get { return _aggregationMethod; }
        }

        /// <summary>
        /// Builds a fresh list on each read from the registry's values. Its order is the
        /// dictionary's enumeration order, which is not guaranteed to follow id.
        /// </summary>
        public static IList<ITypeSafeEnum> EnumObjects
        {
            get
            {
                IList<ITypeSafeEnum> list = new List<ITypeSafeEnum>();
                foreach (AggregationMethodType eachType in Types.Values)
                {
                    list.Add(eachType);
                }
                return list;
            }
        }

        /// <summary>
        /// Equality is by Id alone; the argument is cast directly, so it must be an
        /// AggregationMethodType.
        /// </summary>
        public override bool Equals(object obj)
        {
            var type = (AggregationMethodType)obj;
            return Id == type.Id;
        }

        /// <summary>
        /// An unknown id makes the indexer throw KeyNotFoundException.
        /// </summary>
        public static AggregationMethodType GetById(int id)
        {
            return Types[id];
        }

        /// <summary>
        /// Returning Id keeps the hash consistent with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return Id;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}

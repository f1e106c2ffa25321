/*
 * Maps the RecodedVariableValue entity onto the dbo.RecodedVariableValue table and adapts it to
 * the ordered-entity and pick-list interfaces by forwarding to its column properties. It declares
 * two partial hooks whose bodies live in the companion partial class, and a singleton
 * ClassMetadata that describes each mapped column.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data.SqlTypes;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.DataSets
{
    [Table(Name="dbo.RecodedVariableValue")]
    public partial class RecodedVariableValue : PersistenceBase, IComparable<RecodedVariableValue>, IOrderedEntity, CymeVik.Business.Variables.IPickListElement
    {
        #region Extensibility Method Definitions

        partial void OnDataSetOutputVariableIdChanged();
        partial void OnRecodedVariableValueElementAdded(RecodedVariableValueElement entity);

        #endregion

        /// <summary>
        /// Delegates the ordering to EntityUtils.CompareOrderedEntities, which receives both
        /// instances through the IOrderedEntity interface.
        /// </summary>
        public int CompareTo(RecodedVariableValue y)
        {
            return EntityUtils.CompareOrderedEntities(
                this
                , y
            );
        }

        /// <summary>
        /// Has no Column attribute, unlike column-backed properties such as DisplayOrder, so
        /// attribute mapping does not load or save it.
        /// </summary>
        public string DataEntryOverride { get; set; }



        public decimal? DisplayOrderNew { get; set; }



        /// <summary>
        /// The int key converts implicitly to SqlInt32, so the pick-list id always equals
        /// RecodedVariableValueId.
        /// </summary>
        public SqlInt32 PickListElementId
        {
            get { return RecodedVariableValueId; }
        }

        public SqlDecimal PickListElementValue
        {
            get { return RecodedVariableValueMember; }
            // The setter reads value.Value, so assigning SqlDecimal.Null throws
            // SqlNullValueException instead of storing anything.
            set { RecodedVariableValueMember = value.Value; }
        }

        public int VariableId
        {
            get { throw new NotImplementedException(); }
        }

        public ClassMetadata Metadata
        {
            // Every entity returns the same ClassMetadata object, so the descriptors are shared,
            // not per row.
            get { return ClassMetadata.Instance; }
        }

        #region Nested type: ClassMetadata

        public class ClassMetadata
        {
            /// <summary>
            /// Created eagerly when the type initializes, and the private constructor allows no
            /// other instance.
            /// </summary>
            private static readonly ClassMetadata _instance = new ClassMetadata();

            public PropertyMetadata DataSetOutputVariableId = new PropertyMetadata(
                "DataSetOutputVariableId",
                true,
                null,
                typeof(int)
            );

            /// <summary>
            /// The 120 here matches the varchar(120) DbType on the DisplayName column.
            /// </summary>
            public PropertyMetadata DisplayName = new PropertyMetadata(
                "DisplayName",
                true,
                120,
                typeof(string)
            );

            public PropertyMetadata DisplayOrder = new PropertyMetadata(
                "DisplayOrder",
                true,
                null,
                typeof(int)
            );

            public PropertyMetadata IsMissingValue = new PropertyMetadata(
                "IsMissingValue",
                true,
                null,
                typeof(bool)
            );

            public PropertyMetadata RecodedVariableValueId = new PropertyMetadata(
                "RecodedVariableValueId",
                true,
                null,
                typeof(int)
            );

            public PropertyMetadata RecodedVariableValueMember = new PropertyMetadata(
                "RecodedVariableValueMember",
                true,
                null,
                typeof(decimal)
            );

            public PropertyMetadata RowVersion = new PropertyMetadata(
                "RowVersion",
                true,
                null,
                typeof(byte[])
            );

            private ClassMetadata()
            {
            }

            public static ClassMetadata Instance
            {
                get { return _instance; }
            }
        }

        #endregion

        /// <summary>
        /// Returns the static typeof(RecodedVariableValue) held in _type rather than calling
        /// GetType() on each call.
        /// </summary>
        public override Type GetEntityType()
        {
            return _type;
        }
    }
}

using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Entities;
using System;
using CymeVik.Common.Core;

namespace CymeVik.Business.Projects {
	/// <summary>
	/// Identifies a tree node by entity id, entity type, category and an optional interval, and
	/// converts it to and from a semicolon-separated string. CreateDataKey writes the enums as
	/// integers and adds the interval only when present; FromString reads the same layout back.
	/// Equals and GetHashCode use all four parts.
	/// </summary>
	public class ProjectSearcherTreeNodeKey
	{

		private readonly VariableGroupCategory _category;
		private readonly int _entityId;
		private readonly DataSetExportableEntityType _entityType; 
		private readonly int? _intervalId;

		public VariableGroupCategory Category
		{
			get { return _category; }
		}

		public int EntityId
		{
			get { return _entityId; }
		}

		public DataSetExportableEntityType EntityType
		{
			get { return _entityType; }
		}

     	public int? IntervalId
		{
			get { return _intervalId; }
		}

      /// <summary>
      /// With entity 12, an entity type whose value is 2, a category whose value is 5 and interval
      /// 7, the result is "12;2;5;7". With no interval it is "12;2;5".
      /// </summary>
      public static string CreateDataKey(int entityId, DataSetExportableEntityType entitType, VariableGroupCategory category, int? intervalId)
      {
        string stringId = entityId + ";" + (int)entitType + ";" + (int)category;

        if (intervalId != null)
        {
           stringId += ";" + intervalId;
        }

        return stringId;
      }

      /// <summary>
      /// Fewer than three parts throws an Exception that quotes the input. Int32.Parse throws on a
      /// non-numeric part. The enum casts accept any integer, including undefined values. A fourth
      /// part becomes the interval, and any parts after it are ignored.
      /// </summary>
      public static ProjectSearcherTreeNodeKey FromString(string stringId)
      {

        String[] buf = stringId.Split(";".ToCharArray());

        if (buf.Length < 3)
        {
           throw new Exception("Invalid ExportEntityNodeId: " + stringId);
        }

        int id = Int32.Parse(buf[0]);
        DataSetExportableEntityType entityType = (DataSetExportableEntityType)Int32.Parse(buf[1]);
        VariableGroupCategory variableCategory = (VariableGroupCategory)Int32.Parse(buf[2]);

        int? intervalId = null;
        if (buf.Length >= 4)
           intervalId = TypeConvert.ChangeType<int>(buf[3]);

        return new ProjectSearcherTreeNodeKey(id, entityType, variableCategory, intervalId);
      }

		public ProjectSearcherTreeNodeKey(int entityId, DataSetExportableEntityType entityType, VariableGroupCategory category, int? intervalId)
		{
			_entityId = entityId;
			_entityType = entityType;
			_category = category;
			_intervalId = intervalId;
		}

      public override string ToString()
      {
         return CreateDataKey(EntityId, EntityType, Category, _intervalId);
      }

      /// <summary>
      /// obj must be a ProjectSearcherTreeNodeKey, because it is cast unchecked. A null interval
      /// matches only another null interval.
      /// </summary>
      public override bool Equals(object obj)
      {
         ProjectSearcherTreeNodeKey otherRecordKey = (ProjectSearcherTreeNodeKey) obj;
         if (EntityId == otherRecordKey.EntityId && EntityType == otherRecordKey.EntityType && Category == otherRecordKey.Category && IntervalId == otherRecordKey.IntervalId)
         {
            return true;
         }

         return false;
      }

      /// <summary>
      /// XORs the four parts' hashes, so keys that are equal also hash equally.
      /// </summary>
      public override int GetHashCode()
      {
         return EntityId.GetHashCode() ^ EntityType.GetHashCode() ^ Category.GetHashCode() ^ IntervalId.GetHashCode();
      }
   }
}

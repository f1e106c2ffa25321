/*
 * Turns a flat array of alternating entity and access-level enum values into Permission objects,
 * checking each value's exact enum type and that the value is defined before casting it. Each flag
 * property is true only when AccessLevel equals that one level.
 */
namespace CymeVik.Business.Security
{
	using System;
	using System.Collections.Generic;
	using Common.Core.Enums;

	public class Permission
	{
		public EntityType Entity { get; set; }

		public AccessLevel AccessLevel { get; set; }

		public bool Create => AccessLevel == AccessLevel.Create;

		public bool Delete => AccessLevel == AccessLevel.Delete;

		public bool Execute => AccessLevel == AccessLevel.Execute;

		public bool Read => AccessLevel == AccessLevel.Read;

		public bool Update => AccessLevel == AccessLevel.Update;

		/// <summary>
		/// Even indexes start a new Permission and odd indexes complete it and add it, so {Project,
		/// Read, Site, Update} yields two permissions. A null, empty or odd-length array throws
		/// before any value is checked.
		/// </summary>
		public static IList<Permission> CreateFromObjectPairs(object[] data)
		{
			if (data == null || data.Length == 0 || data.Length % 2 != 0)
			{
				throw new Exception("Parameters to CymeVikAuthorize must come in pairs of EntityType and AccessLevel");
			}

			var permissions = new List<Permission>();

			var permission = new Permission();
			for (var i = 0; i < data.Length; i++)
			{
				if (i % 2 == 0)
				{
					ThrowIfInvalidEnum(typeof(EntityType), data[i]);
					permission = new Permission
					{
						Entity = (EntityType)data[i],
					};
				}
				else
				{
					ThrowIfInvalidEnum(typeof(AccessLevel), data[i]);
					permission.AccessLevel = (AccessLevel)data[i];
					permissions.Add(permission);
				}
			}

			return permissions;
		}

		private static void ThrowIfInvalidEnum(Type enumType, Object data)
		{
			if (data.GetType() != enumType)
			{
				throw new Exception($"Parameter {data} to CymeVikAuthorize must be an enum of type {enumType}");
			}

			if (!Enum.IsDefined(enumType, data))
			{
				throw new Exception($"Parameter {data} to CymeVikAuthorize has data not defined in enum {enumType}");
			}
		}
	}
}
